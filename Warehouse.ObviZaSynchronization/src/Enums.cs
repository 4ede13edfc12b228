/*
 * Result codes for checking a database and for starting the stock system.
 */
namespace Warehouse.ObviZaSynchronization
{
	internal enum ValidateDB
	{
		Unknown = 0,
		DifferentVersion = 1,
		DifferentProduct = 2,
		Correct = 3
	}

	public enum WhProInitResult
	{
		Normal = 0,
		LoginFailed = 1,
		Error = 2
	}
}
