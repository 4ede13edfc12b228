// Stand-in for the maker's Telbebex.Operations (the original can't be had): warehouse documents built
// row by row in OperationTable and saved as Operations rows (with their Payments row and the stock
// change in Store) under the next document number of their kind, kept in nextacct.
using System;
using System.Data;
using Mono.Data.Sqlite;
using Telbebex.Common.CommonModule;
using Telbebex.Data;
using Telbebex.Setup;

namespace Telbebex.Operations
{
	/// <summary>One document row as the JalreTia operations fill it.</summary>
	public class OperationData
	{
		public int GoodID, CurrencyID;
		public string Code, Barcode1, Catalog1, Name, Measure, Currency;
		public double Ratio, Quantity, Discount, PriceIn, PriceOut, VATValue, CurrencyRate, FixedPrice;
		public bool IsRecipe, IsFixedPrice;
	}

	/// <summary>Save found its document number already taken.</summary>
	public class ConcurrencyException : Exception
	{
		public ConcurrencyException(string message) : base(message)
		{
		}
	}

	public class OperationOptions
	{
		public bool HasPayment;
	}

	public class OperationPayment
	{
		/// <summary>Columns Qtty (the sum) and Type (the payment type); one Payments row each.</summary>
		public DataTable PaymentTable;
	}

	/// <summary>
	/// A document of one kind: OperType, the Sign of its quantities in Store, and the prefix of its number in
	/// nextacct (a row such as SAL1001 says the next sale is number 1001).
	/// </summary>
	public abstract class operations
	{
		private readonly Database db;
		private readonly Configuration config;
		private readonly int operType, sign;
		private readonly string acctPrefix;
		private int paymentMode;

		public TInvalidData InvalidData;
		public int OperatorID, PartnerID, ObjectID, DocNumber;
		/// <summary>Kept as the caller sets it; the stand-in changes no prices.</summary>
		public GoodPriceGroup PriceGroupToUpdate;
		public DateTime DocDate;
		public string Note;
		/// <summary>The rows; a cleared document holds one placeholder row with GoodID 0.</summary>
		public DataTable OperationTable;
		public OperationOptions Options = new OperationOptions();
		public OperationPayment Payment = new OperationPayment();

		protected operations(Database dbApp, Configuration config, int operType, int sign, string acctPrefix, bool hasPayment)
		{
			db = dbApp;
			this.config = config;
			this.operType = operType;
			this.sign = sign;
			this.acctPrefix = acctPrefix;
			Options.HasPayment = hasPayment;
			ClearOperation();
		}

		public void ClearOperation()
		{
			OperationTable = new DataTable("operation");
			OperationTable.Columns.Add("GoodID", typeof(int)).DefaultValue = 0;
			OperationTable.Columns.Add("CurrencyID", typeof(int)).DefaultValue = 0;
			foreach (string column in new[] { "Qtty", "PriceIn", "PriceOut", "Discount", "VATValue", "CurrencyRate" })
				OperationTable.Columns.Add(column, typeof(double)).DefaultValue = 0.0;
			OperationTable.Rows.Add(OperationTable.NewRow());
			Payment.PaymentTable = null;
			InvalidData = new TInvalidData();
			DocNumber = 0;
			DocDate = DateTime.Now;
			Note = "";
		}

		public void AddOperationRow(OperationData data)
		{
			DataRow row = OperationTable.NewRow();
			ModifyRow(row, data);
			OperationTable.Rows.Add(row);
		}

		public void ModifyOperationRow(int row, OperationData data)
		{
			ModifyRow(OperationTable.Rows[row], data);
		}

		private static void ModifyRow(DataRow row, OperationData data)
		{
			row["GoodID"] = data.GoodID;
			row["Qtty"] = data.Quantity;
			row["PriceIn"] = data.PriceIn;
			row["PriceOut"] = data.IsFixedPrice ? data.FixedPrice : data.PriceOut;
			row["Discount"] = data.Discount;
			row["VATValue"] = data.VATValue;
			row["CurrencyID"] = data.CurrencyID;
			row["CurrencyRate"] = data.CurrencyRate;
		}

		/// <summary>What the rows cost after their discounts.</summary>
		public double SumToPay
		{
			get
			{
				double sum = 0;
				foreach (DataRow row in OperationTable.Rows)
					sum += (double)row["Qtty"] * (double)row["PriceOut"] * (1 - (double)row["Discount"] / 100);
				return sum;
			}
		}

		/// <summary>A document needs rows, each of a good that is not deleted; else InvalidData says why.</summary>
		public bool Validate()
		{
			InvalidData = new TInvalidData();
			int rows = 0;
			foreach (DataRow row in OperationTable.Rows)
			{
				if ((int)row["GoodID"] == 0)
					continue;
				rows++;
				if (db.ExecuteScalar("SELECT ID FROM Goods WHERE ID = ? AND Deleted = 0", row["GoodID"]) == null)
				{
					InvalidData.Message = "Unknown good " + row["GoodID"] + ".";
					return false;
				}
			}
			if (rows == 0)
				InvalidData.Message = "The document has no rows.";
			return rows > 0;
		}

		/// <summary>The number nextacct gives, or one past the highest saved if that is higher. Save finds
		/// out whether it is still free.</summary>
		public int GetSupposedNextAcct()
		{
			using (SqliteConnection connection = db.Open())
				return NextAcct(connection);
		}

		private int NextAcct(SqliteConnection connection)
		{
			return Convert.ToInt32(Database.Command(connection, "SELECT MAX(n) FROM (SELECT CAST(substr(NextAcct, 4) AS INTEGER) AS n FROM nextacct WHERE NextAcct LIKE ? "
				+ "UNION ALL SELECT IFNULL(MAX(Acct), 0) + 1 FROM Operations WHERE OperType = ?)", acctPrefix + "%", operType).ExecuteScalar());
		}

		/// <summary>One payment row of the whole sum, of type 1; paid documents get Mode 1.</summary>
		public void InitPayment(bool paid, int docNumber)
		{
			Payment.PaymentTable = new DataTable("payment");
			Payment.PaymentTable.Columns.Add("Qtty", typeof(double));
			Payment.PaymentTable.Columns.Add("Type", typeof(int));
			Payment.PaymentTable.Rows.Add(SumToPay, 1);
			paymentMode = paid ? 1 : 0;
		}

		/// <summary>Writes the rows under DocNumber and moves nextacct past it; throws ConcurrencyException
		/// when a document of this kind already has that number.</summary>
		public bool Save()
		{
			using (SqliteConnection connection = db.Open())
			using (SqliteTransaction transaction = db.UseTransactions ? connection.BeginTransaction() : null)
			{
				if (Convert.ToInt32(Database.Command(connection, "SELECT COUNT(*) FROM Operations WHERE OperType = ? AND Acct = ?", operType, DocNumber).ExecuteScalar()) > 0)
					throw new ConcurrencyException("Document " + DocNumber + " is already saved.");
				DateTime now = DateTime.Now;
				foreach (DataRow row in OperationTable.Rows)
				{
					if ((int)row["GoodID"] == 0)
						continue;
					double vat = (double)row["VATValue"] / 100;
					Database.Command(connection, "INSERT INTO Operations (OperType, Acct, GoodID, PartnerID, ObjectID, OperatorID, Qtty, Sign, PriceIn, PriceOut, VATIn, VATOut, "
						+ "Discount, CurrencyID, CurrencyRate, [Date], [Note], UserID, UserRealTime) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
						operType, DocNumber, row["GoodID"], PartnerID, ObjectID, OperatorID, row["Qtty"], sign, row["PriceIn"], row["PriceOut"],
						(double)row["PriceIn"] * vat, (double)row["PriceOut"] * vat, row["Discount"], row["CurrencyID"], row["CurrencyRate"],
						DocDate, Note, config.ActiveUserID, now).ExecuteNonQuery();
					Database.Command(connection, "INSERT OR IGNORE INTO Store (GoodID, ObjectID, Qtty) VALUES (?, ?, 0)", row["GoodID"], ObjectID).ExecuteNonQuery();
					Database.Command(connection, "UPDATE Store SET Qtty = Qtty + ? WHERE GoodID = ? AND ObjectID = ?", sign * (double)row["Qtty"], row["GoodID"], ObjectID).ExecuteNonQuery();
				}
				if (Options.HasPayment && Payment.PaymentTable != null)
					foreach (DataRow row in Payment.PaymentTable.Rows)
						Database.Command(connection, "INSERT INTO Payments (Acct, OperType, PartnerID, ObjectID, Qtty, Mode, Sign, [Type], [Date], UserID, UserRealTime) "
							+ "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", DocNumber, operType, PartnerID, ObjectID, row["Qtty"], paymentMode, -sign, row["Type"],
							DocDate, config.ActiveUserID, now).ExecuteNonQuery();
				string next = acctPrefix + NextAcct(connection);
				Database.Command(connection, "DELETE FROM nextacct WHERE NextAcct LIKE ?", acctPrefix + "%").ExecuteNonQuery();
				Database.Command(connection, "INSERT INTO nextacct (NextAcct) VALUES (?)", next).ExecuteNonQuery();
				if (transaction != null)
					transaction.Commit();
			}
			return true;
		}
	}

	// The kinds the operations and drivers use. Sale 2 and Refund 34 are the numbers Kasbi_02K_Online writes to
	// ecrreceipts; Delivery 1 and Waste 3 follow WarehouseDataExchange's list of operation kinds; WriteOff has no number in
	// the code and takes 35 here. Payments go with the kinds where money changes hands.
	public class Delivery : operations
	{
		public Delivery(Database dbApp, Database dbRepl, Configuration config) : base(dbApp, config, 1, 1, "DEL", true)
		{
		}
	}

	public class Sale : operations
	{
		public Sale(Database dbApp, Database dbRepl, Configuration config) : base(dbApp, config, 2, -1, "SAL", true)
		{
		}
	}

	public class Waste : operations
	{
		public Waste(Database dbApp, Database dbRepl, Configuration config) : base(dbApp, config, 3, -1, "WST", false)
		{
		}
	}

	public class Refund : operations
	{
		public Refund(Database dbApp, Database dbRepl, Configuration config) : base(dbApp, config, 34, 1, "RFN", true)
		{
		}
	}

	public class WriteOff : operations
	{
		public WriteOff(Database dbApp, Database dbRepl, Configuration config) : base(dbApp, config, 35, -1, "WOF", false)
		{
		}
	}

	// Only named as the types of WarehousePro's fields; nothing creates them.
	public class Order
	{
	}

	public class Transfer
	{
	}

	public class Revision
	{
	}
}
