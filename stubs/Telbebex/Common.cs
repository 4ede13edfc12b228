// Stand-in for the maker's Telbebex.Common and Telbebex.Common.CommonModule (the originals can't be had):
// the enums and value types that the built files name, written from their callers.
namespace Telbebex.Common
{
	/// <summary>The database kind in the configuration (WarehousePro.LoadBase). MSAccess is the one-file
	/// database, which the stand-in keeps in SQLite.</summary>
	public enum TDBAccessType { MSAccess, MSSQLServer, MSAzure, MySQLServer, OracleServer }
}

namespace Telbebex.Common.CommonModule
{
	/// <summary>Price groups 1-10 stand for the columns PriceOut1-PriceOut10 (the database keeps the number).</summary>
	public enum GoodPriceGroup
	{
		gpgPriceGroup1 = 1, gpgPriceGroup2, gpgPriceGroup3, gpgPriceGroup4, gpgPriceGroup5,
		gpgPriceGroup6, gpgPriceGroup7, gpgPriceGroup8, gpgPriceGroup9, gpgPriceGroup10
	}

	/// <summary>Goods.Type; 0 is an ordinary good. The operations sell these two at their fixed price (PriceOut2).</summary>
	public enum GoodType { WithFixedPrice = 1, IntercityTicket = 2 }

	/// <summary>The only payment type the code names.</summary>
	public enum TPaymentType { PART_CASH = 1 }

	/// <summary>The current good of Goods, built from its row.</summary>
	public struct TGood
	{
		public int ID, GroupID, VATGroupID;
		public string Code, Name, BarCode1, Catalog1, Measure1;
		public bool IsRecipe;
		public double PriceIn, VATValue;
		/// <summary>The price of the group that Goods.DisplayPriceOut selects.</summary>
		public double PriceOut;
		public double PriceOut1, PriceOut2, PriceOut3, PriceOut4, PriceOut5, PriceOut6, PriceOut7, PriceOut8, PriceOut9, PriceOut10;
		public GoodType Type;
	}

	public struct TPartner
	{
		public int ID;
		public double Discount;
		public GoodPriceGroup PriceGroup;
	}

	public struct TObject
	{
		public int ID;
		public GoodPriceGroup PriceGroup;
	}

	public struct TUser
	{
		public int ID;
	}

	/// <summary>The current VAT group of VATGroups.</summary>
	public struct TVATGroup
	{
		public int ID;
	}

	/// <summary>Why an operation's Validate refused the document.</summary>
	public struct TInvalidData
	{
		public string Message;
	}
}
