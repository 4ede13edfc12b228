using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DatecsRegister;
using JalreTia;
using Tests.Shared;
using Xunit;

namespace Tests.Shared
{
	public sealed partial class Host
	{
		static readonly string[] Plugins = { "DatecsDP500PlusOnline.dll" };
	}
}

namespace Datecs.Tests
{
	/// <summary>
	/// A section of the plug-in against the register stand-in on a free port, over a new sample warehouse,
	/// started on a thread that pumps its messages (its timer), as the program's window thread does.
	/// </summary>
	public class DatecsTests : IClassFixture<Host>, IDisposable
	{
		readonly Register register = new Register(0) { Output = TextWriter.Null };
		readonly ServerSectionConfig section;
		readonly Thread program;
		volatile bool stop;

		public DatecsTests(Host host)
		{
			// xUnit builds a new instance for each test, so every test starts on a fresh sample
			// warehouse.
			SampleWarehouse.Create();
			section = host.Section("Datecs DP 500+ Online", 65001);
			section.IPAddress = "127.0.0.1";
			section.IPPort = register.Port.ToString();

			// The server is started and stopped on this one thread, which keeps pumping messages
			// so the plug-in's timer fires.
			program = new Thread(() =>
			{
				host.Start(section);
				while (!stop)
				{
					Application.DoEvents();
					Thread.Sleep(5);
				}
				GlobalData.ServerManager.StopServer(section.ServerId);
			}) { IsBackground = true };
			program.Start();
			// Every test begins only once the plug-in has opened a sale, or fails after 20
			// seconds.
			Assert.True(register.SaleOpen.WaitOne(20000));
		}

		private void Stop()
		{
			stop = true;
			program.Join(10000);
		}

		public void Dispose()
		{
			Stop();
			// The program thread is stopped first, so the plug-in no longer talks to the register
			// when it is disposed.
			register.Dispose();
		}

		private static object[][] Rows(string sql)
		{
			return GlobalData.WHPro.dbApp.ExecuteDataset(sql).Tables[0].Rows.Cast<DataRow>().Select(row => row.ItemArray).ToArray();
		}

		[Fact]
		public void Two_goods_looked_up_by_code_and_barcode_are_sold_and_booked()
		{
			List<string[]> answers = register.Run(new[] { "2", "3800001000042:2", "pay:5" });

			Assert.Equal(new[] { "2", "Mineral water 0.5 l", "1.00" }, new[] { answers[0][0], answers[0][1].Trim(), answers[0][4] });
			Assert.Equal(new[] { "4", "White bread 500 g", "1.20" }, new[] { answers[1][0], answers[1][1].Trim(), answers[1][4] });
			// The total below is 1 × 1.00 + 2 × 1.20 = 3.40.
			Assert.Equal(new[] { new object[] { 1001, 2, 1.0, 1.0 }, new object[] { 1001, 4, 2.0, 1.2 } },
				Rows("SELECT Acct, GoodID, Qtty, PriceOut FROM Operations WHERE OperType = 2 ORDER BY ID"));
			Assert.Equal(new object[] { 1001, 1, 1, "1", 3.4 }, Assert.Single(Rows("SELECT Acct, ReceiptID, ReceiptType, ECRID, Total FROM ecrreceipts")));

			// Stopping the server is what closes the open sale.
			Stop();
			Assert.True(register.SaleClosed.WaitOne(5000));
		}

		[Fact]
		public void An_unknown_code_or_barcode_is_refused()
		{
			Assert.Null(register.LookUp("999"));
			Assert.Null(register.LookUp("3800009999999"));
		}

		[Fact]
		public void Barcodes_with_leading_zeros_or_letters_are_found()
		{
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET BarCode1 = ? WHERE ID = 3", "0012345678905");
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET BarCode1 = ? WHERE ID = 5", "CLX-750-LEMON");

			Assert.Equal("3", register.LookUp("0012345678905")[0]);
			Assert.Equal("5", register.LookUp("CLX-750-LEMON")[0]);
		}

		[Fact]
		public void A_name_with_two_lam_alef_pairs_is_answered()
		{
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET Name = ? WHERE ID = 3", "سلام سلام");

			Assert.Contains("2.80", register.LookUp("3"));
		}

		[Fact]
		public void Each_request_is_read_as_one_frame_when_its_last_byte_comes_late_or_the_next_comes_with_it()
		{
			register.LastByteApart = true;

			Assert.Equal("Mineral water 0.5 l", register.LookUp("2")[1].Trim());
			Assert.Equal("White bread 500 g", register.LookUp("4")[1].Trim());

			register.LastByteApart = false;
			// With no pause, two requests can arrive in one read, and both must still be booked as
			// separate sales.
			register.Pause = 0;
			register.Run(new[] { "2", "4" });

			Assert.Equal(2, Rows("SELECT ID FROM Operations WHERE OperType = 2").Length);
		}

		[Fact]
		public void A_free_sale_on_a_section_is_booked_on_the_good_with_that_code()
		{
			register.Run(new[] { "free:2:4.50" });

			Assert.Equal(new object[] { 2, 1.0, 4.5 }, Assert.Single(Rows("SELECT GoodID, Qtty, PriceOut FROM Operations WHERE OperType = 2")));
		}

		[Fact]
		public void A_refused_sale_set_stops_the_server()
		{
			// The running server is stopped first, so the start below is the only attempt and
			// meets the refusal.
			Stop();
			register.RefuseSale = true;
			GlobalData.ServerManager.StartServer(section.ServerId);

			Assert.False(GlobalData.ServerManager.IsServerStarted(section.ServerId));
		}

		[Fact]
		public void A_negative_line_with_no_sale_before_it_is_booked_as_a_refund()
		{
			register.Run(new[] { "5:-1" });

			Assert.Empty(Rows("SELECT ID FROM Operations WHERE OperType = 2"));
			Assert.Equal(new object[] { 201, 5, 1.0, 3.5 }, Assert.Single(Rows("SELECT Acct, GoodID, Qtty, PriceOut FROM Operations WHERE OperType = 34")));
			Assert.Equal(new object[] { 201, 3, 3.5 }, Assert.Single(Rows("SELECT Acct, ReceiptType, Total FROM ecrreceipts")));
		}

		[Fact]
		public void A_negative_line_larger_than_the_sale_before_it_books_the_rest_as_a_refund()
		{
			register.Run(new[] { "5", "5:-3" });

			Assert.Empty(Rows("SELECT ID FROM Operations WHERE OperType = 2"));
			// A sale of 1 less 3 leaves 2 refunded, and 2 × 3.50 = 7.00.
			Assert.Equal(new object[] { 5, 2.0, 3.5 }, Assert.Single(Rows("SELECT GoodID, Qtty, PriceOut FROM Operations WHERE OperType = 34")));
			Assert.Equal(new object[] { 3, 7.0 }, Assert.Single(Rows("SELECT ReceiptType, Total FROM ecrreceipts")));
		}
	}
}
