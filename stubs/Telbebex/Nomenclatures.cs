// Stand-in for the maker's Telbebex.Nomenclatures (the original can't be had): the lists of goods,
// partners, objects, users, goods groups and VAT groups that WarehousePro loads from the database, each
// with a current entry that Find moves.
using System.Data;
using Telbebex.Common.CommonModule;
using Telbebex.Data;
using Telbebex.Setup;

namespace Telbebex.Nomenclatures
{
	public interface INomenclature
	{
		/// <summary>The callers name "found" Exact (KASBI_03M_Offline) or Found (DatecsDP500PlusOnline); NoSearch is "nothing found".</summary>
		enum SearchResultsType { NoSearch, Exact, Found = Exact }
	}

	/// <summary>A list loaded into NomenclatureDataSet (one table) with a current row.</summary>
	public abstract class Nomenclature : INomenclature
	{
		protected readonly Database db;
		protected DataRow current;

		public DataSet NomenclatureDataSet;

		protected Nomenclature(Database dbApp)
		{
			db = dbApp;
		}

		protected void Fill(string tableName, string sql, params object[] args)
		{
			NomenclatureDataSet = db.ExecuteDataset(sql, args);
			NomenclatureDataSet.Tables[0].TableName = tableName;
			current = null;
		}

		/// <summary>Makes the first row whose column holds the value current; otherwise the current row stays.</summary>
		protected INomenclature.SearchResultsType FindRow(string column, object value)
		{
			foreach (DataRow row in NomenclatureDataSet.Tables[0].Rows)
				if (row[column].Equals(value))
				{
					current = row;
					return INomenclature.SearchResultsType.Exact;
				}
			return INomenclature.SearchResultsType.NoSearch;
		}
	}

	public class Goods : Nomenclature
	{
		/// <summary>The price group whose price TGood.PriceOut gives; any other value gives PriceOut2.</summary>
		public GoodPriceGroup DisplayPriceOut = GoodPriceGroup.gpgPriceGroup2;

		public Goods(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		/// <summary>Loads the goods not deleted, with their VAT rate; the object, which the callers pass, is not needed here.</summary>
		public void Load(int objectId)
		{
			Fill("goods", "SELECT g.*, IFNULL(v.VATValue, 0.0) AS VATValue FROM Goods g LEFT JOIN VATGroups v ON v.ID = g.TaxGroup WHERE g.Deleted = 0 ORDER BY g.ID");
		}

		public INomenclature.SearchResultsType Find(long id)
		{
			return FindRow("ID", (int)id);
		}

		public INomenclature.SearchResultsType Find(string code)
		{
			return FindRow("Code", code);
		}

		public bool FindByBarcode(string barcode)
		{
			return FindRow("BarCode1", barcode) == INomenclature.SearchResultsType.Exact
				|| FindRow("BarCode2", barcode) == INomenclature.SearchResultsType.Exact
				|| FindRow("BarCode3", barcode) == INomenclature.SearchResultsType.Exact;
		}

		public TGood Good
		{
			get
			{
				TGood good = new TGood();
				if (current == null)
					return good;
				good.ID = (int)current["ID"];
				good.Code = (string)current["Code"];
				good.Name = (string)current["Name"];
				good.BarCode1 = (string)current["BarCode1"];
				good.Catalog1 = (string)current["Catalog1"];
				good.Measure1 = (string)current["Measure1"];
				good.GroupID = (int)current["GroupID"];
				good.VATGroupID = (int)current["TaxGroup"];
				good.VATValue = (double)current["VATValue"];
				good.IsRecipe = (bool)current["IsRecipe"];
				good.Type = (GoodType)(int)current["Type"];
				good.PriceIn = (double)current["PriceIn"];
				double[] prices = new double[11];
				for (int i = 1; i <= 10; i++)
					prices[i] = (double)current["PriceOut" + i];
				good.PriceOut1 = prices[1]; good.PriceOut2 = prices[2]; good.PriceOut3 = prices[3]; good.PriceOut4 = prices[4];
				good.PriceOut5 = prices[5]; good.PriceOut6 = prices[6]; good.PriceOut7 = prices[7]; good.PriceOut8 = prices[8];
				good.PriceOut9 = prices[9]; good.PriceOut10 = prices[10];
				int group = (int)DisplayPriceOut;
				good.PriceOut = group >= 1 && group <= 10 ? prices[group] : prices[2];
				return good;
			}
		}
	}

	public class Partners : Nomenclature
	{
		public Partners(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		public void Load()
		{
			Fill("partners", "SELECT * FROM Partners WHERE Deleted = 0 ORDER BY ID");
		}

		public INomenclature.SearchResultsType Find(long id)
		{
			return FindRow("ID", (int)id);
		}

		/// <summary>By company name, as the host lists the partners.</summary>
		public INomenclature.SearchResultsType Find(string company)
		{
			return FindRow("Company", company);
		}

		public TPartner Partner
		{
			get
			{
				TPartner partner = new TPartner();
				if (current != null)
				{
					partner.ID = (int)current["ID"];
					partner.Discount = (double)current["Discount"];
					partner.PriceGroup = (GoodPriceGroup)(int)current["PriceGroup"];
				}
				return partner;
			}
		}
	}

	public class Objects : Nomenclature
	{
		public Objects(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		public void Load()
		{
			Fill("objects", "SELECT * FROM Objects WHERE Deleted = 0 ORDER BY ID");
		}

		public INomenclature.SearchResultsType Find(long id)
		{
			return FindRow("ID", (int)id);
		}

		/// <summary>By name, as the host lists the objects.</summary>
		public INomenclature.SearchResultsType Find(string name)
		{
			return FindRow("Name", name);
		}

		public TObject Object
		{
			get
			{
				TObject obj = new TObject();
				if (current != null)
				{
					obj.ID = (int)current["ID"];
					obj.PriceGroup = (GoodPriceGroup)(int)current["PriceGroup"];
				}
				return obj;
			}
		}
	}

	public class Users : Nomenclature
	{
		public Users(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		/// <summary>WarehousePro passes (false, false); what the flags choose is not known, and the stand-in
		/// loads every user.</summary>
		public void Load(bool first, bool second)
		{
			Fill("users", "SELECT * FROM Users ORDER BY ID");
		}
	}

	/// <summary>The goods groups.</summary>
	public class Groups : Nomenclature
	{
		public Groups(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		public void Load()
		{
			Fill("goodsgroups", "SELECT * FROM GoodsGroups ORDER BY Code");
		}
	}

	public class VATGroups : Nomenclature
	{
		public VATGroups(Database dbApp, Database dbRepl, ref Configuration config) : base(dbApp)
		{
		}

		public void Load()
		{
			Fill("vatgroups", "SELECT * FROM VATGroups ORDER BY ID");
		}

		public INomenclature.SearchResultsType Find(long id)
		{
			return FindRow("ID", (int)id);
		}

		public TVATGroup VATGroup
		{
			get
			{
				TVATGroup group = new TVATGroup();
				if (current != null)
					group.ID = (int)current["ID"];
				return group;
			}
		}
	}
}
