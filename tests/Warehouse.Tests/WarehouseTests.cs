using System.Data;
using System.IO;
using System.Linq;
using JalreTia.Operations;
using Telbebex.Data;
using Warehouse.ObviZaSynchronization;
using Tests.Shared;
using Xunit;

namespace Warehouse.Tests
{
	/// <summary>
	/// WarehousePro and the JalreTia operations on the sample warehouse, which stubs/warehouse-db/setup.py
	/// makes anew at each run in bin/warehouse, with its registry value in a registry of its own there.
	/// </summary>
	public class WarehouseTests
	{
		static WarehouseTests()
		{
			SampleWarehouse.SettleRegistry();
			SampleWarehouse.Create();
		}

		private static WarehousePro Open()
		{
			WarehousePro whPro = new WarehousePro();
			Assert.Equal(WhProInitResult.Normal, whPro.Init());
			Assert.True(whPro.LoadNomenclatures(true));
			whPro.partners.Find(1);
			whPro.objects.Find(1);
			return whPro;
		}

		private static DataTable Rows(WarehousePro whPro, string table, int operType, int acct)
		{
			return whPro.dbApp.ExecuteDataset("SELECT * FROM " + table + " WHERE OperType = ? AND Acct = ? ORDER BY ID", operType, acct).Tables[0];
		}

		[Fact]
		public void InitAndLoadNomenclaturesReadTheSampleWarehouse()
		{
			WarehousePro whPro = Open();

			Assert.Equal(3, whPro.barcodesDictionary["3800001000035"]);
			Assert.Equal(4, whPro.barcodesDictionary["Golden Mill"]);
		}

		[Fact]
		public void InitOpensTheServerAsDbAppAndTheReplicationServerAsDbRepl()
		{
			// A database server of the stand-in is the SQLite file named as the server: here the
			// sample as the server, and a copy without goods as the replication server.
			string config = Path.Combine(SampleWarehouse.Folder, "App.config"), sample = File.ReadAllText(config);
			string server = Path.Combine(SampleWarehouse.Folder, "Warehouse.db"), replica = Path.Combine(SampleWarehouse.Folder, "Replica.db");
			File.Copy(server, replica, true);
			new Database(replica).ExecuteNonQuery("DELETE FROM Goods");
			File.WriteAllText(config, sample.Replace("\"MSAccess\"", "\"MSSQLServer\"").Replace("</appSettings>",
				"<add key=\"ServerName\" value=\"" + server + "\" /><add key=\"ReplicationServerName\" value=\"" + replica + "\" /></appSettings>"));
			try
			{
				WarehousePro whPro = Open();

				Assert.Equal(5, whPro.dbApp.ExecuteScalar("SELECT COUNT(*) FROM Goods"));
				Assert.Equal(0, whPro.dbRepl.ExecuteScalar("SELECT COUNT(*) FROM Goods"));
			}
			finally
			{
				File.WriteAllText(config, sample);
			}
		}

		[Fact]
		public void RefundIsSavedWithItsPaymentAtThePartnersDiscount()
		{
			WarehousePro whPro = Open();
			whPro.partners.Find("Sunrise Trading Ltd");
			RefundOperation refund = new RefundOperation(whPro);
			Assert.True(refund.Init(whPro.partners.Partner, whPro.objects.Object));

			Assert.True(refund.AddByID(3, 2, 2.80));
			Assert.True(refund.Save());

			// The sample's nextacct holds RFN201; the partner has 5% discount.
			Assert.Equal(201, whPro.refund.DocNumber);
			DataTable rows = Rows(whPro, "Operations", 34, 201);
			Assert.Equal(3, (int)rows.Rows.Cast<DataRow>().Single()["GoodID"]);
			Assert.Equal(2, (int)rows.Rows[0]["PartnerID"]);
			Assert.Equal(2 * 2.80 * 0.95, (double)Rows(whPro, "Payments", 34, 201).Rows[0]["Qtty"], 6);
		}

		[Fact]
		public void WriteOffIsSavedUnderTheNextWriteOffNumber()
		{
			WarehousePro whPro = Open();
			WriteOffOperation writeOff = new WriteOffOperation(whPro);
			Assert.True(writeOff.Init(whPro.partners.Partner, whPro.objects.Object));

			Assert.True(writeOff.AddByID(5, 2, 3.50, 0));
			Assert.True(writeOff.Save());

			// The sample's nextacct holds WOF11.
			Assert.Equal(11, writeOff.DocNumber);
			Assert.Equal(5, (int)Rows(whPro, "Operations", 35, 11).Rows.Cast<DataRow>().Single()["GoodID"]);
		}
	}
}
