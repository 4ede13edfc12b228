using System;
using System.IO;

namespace JalreTia
{
	/// <summary>
	/// Tells whether another copy of the program is running: the first copy holds a lock on a file
	/// in the temporary folder for as long as it runs.
	/// </summary>
	public static class CheckOneInstance
	{
		private static FileStream lockFile;

		/// <param name="perUser">true: only copies started by the same user count.</param>
		public static bool IsInstanceExist(bool perUser)
		{
			string path = Path.Combine(Path.GetTempPath(), "JalreTia" + (perUser ? "." + Environment.UserName : "") + ".lock");
			FileStream file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			try
			{
				file.Lock(0, 1);
			}
			catch (IOException)
			{
				file.Close();
				return true;
			}
			lockFile = file;
			return false;
		}
	}
}
