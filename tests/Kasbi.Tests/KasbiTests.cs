using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JalreTia;
using Tests.Shared;
using Xunit;

namespace Kasbi.Tests
{
	/// <summary>
	/// The KASBI plug-ins in the program: a section of each type with one register (number 12, of the
	/// sample's "Main shop" and "Retail customer"), started as the main window starts it, with the
	/// stand-in register or the test itself on the far end of its serial line.
	/// </summary>
	public class KasbiTests : IClassFixture<Host>
	{
		const string Online = "Касби-02К Online", Offline = "Касби-03М Offline";
		readonly Host host;

		public KasbiTests(Host host)
		{
			this.host = host;
		}

		static string[] Rows(string sql, params object[] args)
		{
			return GlobalData.WHPro.dbApp.ExecuteDataset(sql, args).Tables[0].Rows.Cast<DataRow>()
				.Select(row => String.Join(" ", row.ItemArray.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture)))).ToArray();
		}

		/// <summary>The register's receipts (number, total) and sale lines (good, quantity, price).</summary>
		static string[] Receipts(string register)
		{
			return Rows("SELECT e.ReceiptID, e.Total, o.GoodID, o.Qtty, o.PriceOut FROM ecrreceipts e "
				+ "JOIN Operations o ON o.OperType = e.OperType AND o.Acct = e.Acct WHERE e.ECRID = ? AND e.OperType = 2 ORDER BY o.ID", register);
		}

		[Fact]
		public void Online_register_gets_goods_by_code_and_barcode_and_its_receipt_is_booked_as_a_sale()
		{
			using (Line line = new Line("24", "02k", "12", "2"))
			{
				DeviceServer server = host.Start(host.Section(Online, "24"), line);
				Assert.True(Host.Pump(server, () => line.Has("<- 20 poll"), 20));
				line.Type("code 2 3");
				line.Type("barcode 3800001000035");
				line.Type("close");
				Assert.True(Host.Pump(server, () => line.Has("accepted: C8"), 60), String.Join("\n", line.Printed));

				Assert.True(line.Has("<- 21 item: PLU 2, barcode 3800001000028, name 'Mineral water 0', price 1.00"));
				Assert.True(line.Has("<- 21 item: PLU 3, barcode 3800001000035, name 'Orange juice 1 ', price 2.80"));
				Assert.Equal(new[] { "1 5.8 2 3 1", "1 5.8 3 1 2.8" }, Receipts("12"));
			}
		}

		[Fact]
		public void Online_free_sale_is_booked_on_the_good_whose_code_is_the_section_else_on_good_1_in_VAT_group_1()
		{
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET TaxGroup = 3 WHERE ID = 1");
			using (Line line = new Line("25", "02k", "13", "2"))
			{
				DeviceServer server = host.Start(host.Section(Online, "25", "13"), line);
				line.Type("free 2 4.50");
				line.Type("free 6 7.25");
				line.Type("close");
				Assert.True(Host.Pump(server, () => line.Has("accepted: C8"), 60), String.Join("\n", line.Printed));

				Assert.Equal(new[] { "1 11.75 2 1 4.5", "1 11.75 1 1 7.25" }, Receipts("13"));
				Assert.Equal(new[] { "1" }, Rows("SELECT TaxGroup FROM Goods WHERE ID = 1"));
			}
		}

		[Fact]
		public void Online_receipt_cancelled_on_the_register_is_not_booked_and_one_that_cannot_be_saved_is_cancelled_on_it()
		{
			using (Line line = new Line("41", "02k", "14", "2"))
			{
				DeviceServer server = host.Start(host.Section(Online, "41", "14"), line);
				line.Type("code 2");
				line.Type("cancel");
				line.Type("code 3");
				line.Type("close");
				Assert.True(Host.Pump(server, () => line.Has("accepted: C8"), 60), String.Join("\n", line.Printed));
				Assert.Equal(new[] { "1 2.8 3 1 2.8" }, Receipts("14"));

				// The good of the open receipt is deleted before the close, so the sale can't be saved.
				line.Type("code 2");
				Assert.True(Host.Pump(server, () => line.Printed.Count(p => p.Contains("accepted: A2 line: PLU 2")) == 2, 30));
				GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET Deleted = 1 WHERE ID = 2");
				line.Type("close");
				bool cancelled = Host.Pump(server, () => line.Has("<- 03 cancel all: C8"), 30);
				GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET Deleted = 0 WHERE ID = 2");
				Assert.True(cancelled, String.Join("\n", line.Printed));
				Assert.Equal(new[] { "1 2.8 3 1 2.8" }, Receipts("14"));
			}
		}

		[Fact]
		public void Online_register_gets_a_good_by_a_barcode_with_a_leading_zero_and_a_name_with_two_lam_alef_ligatures_in_utf_8()
		{
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET Name = ?, BarCode1 = ? WHERE ID = 5", "حلاوة بلا سكر", "0380000100005");
			using (Line line = new Line("42", "02k", "15", "2"))
			{
				ServerSectionConfig section = host.Section(Online, "42", "15");
				section.ServerEncoding = GlobalData.EncodingDictionary.First(e => e.Value == 65001).Key;
				DeviceServer server = host.Start(section, line);
				line.Type("barcode 0380000100005");
				line.Type("close");
				bool closed = Host.Pump(server, () => line.Has("accepted: C8"), 60);
				GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET Name = 'Dish soap 750 ml', BarCode1 = '3800001000059' WHERE ID = 5");
				Assert.True(closed, String.Join("\n", line.Printed));
				Assert.Equal(new[] { "1 3.5 5 1 3.5" }, Receipts("15"));
			}
		}

		[Fact]
		public void Offline_register_gets_the_goods_of_the_chosen_groups_and_its_journal_becomes_sales_and_refunds()
		{
			// Good 5's code stored with a leading zero, as the register's PLU 5; two receipts in one minute; a return (1).
			GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE Goods SET Code = '05' WHERE ID = 5");
			string journal = Path.Combine(Host.Bin, "journal.txt");
			File.WriteAllLines(journal, new[] { "date 14.03.2025", "receipt 10:15", "2 3 1.00", "4 1 1.20", "receipt 16:40", "3 2 2.80",
				"receipt 16:40", "5 1 3.50", "receipt 16:52 1", "2 1 1.00" });
			using (Line line = new Line("23", "03m", "12", "2", journal))
			{
				ServerSectionConfig section = host.Section(Offline, "23");
				section.GoodsGroupList = "Drinks,Bakery";
				section.StartTypeSendData = StartTypes.WithServerStart;
				section.StartTypeGetData = StartTypes.WithServerStart;
				DeviceServer server = host.Start(section, line);
				// Once both schedules have run, the server stops itself.
				Assert.True(Host.Pump(server, () => !server.Started, 60), String.Join("\n", line.Printed));

				Assert.Equal(new[]
				{
					"<- 0B good: PLU 2, barcode 3800001000028, name 'Mineral water 0', price 1.00, stock 1000, unit 0, VAT 1",
					"<- 0B good: PLU 3, barcode 3800001000035, name 'Orange juice 1 ', price 2.80, stock 1000, unit 0, VAT 1",
					"<- 0B good: PLU 4, barcode 3800001000042, name 'White bread 500', price 1.20, stock 1000, unit 0, VAT 2",
				}, line.Printed.Where(p => p.StartsWith("<- 0B")));
				// Three sales and a refund (34), noted with the register, the operation, the receipt's time and number.
				Assert.Equal(new[] { "2 12/00_14032025_1015_1 2 3 1", "2 12/00_14032025_1015_1 4 1 1.2", "2 12/00_14032025_1640_2 3 2 2.8",
					"2 12/00_14032025_1640_3 5 1 3.5", "34 12/27_14032025_1652_4 2 1 1" },
					Rows("SELECT OperType, Note, GoodID, Qtty, PriceOut FROM Operations WHERE Note LIKE ? ORDER BY ID", "12/%"));
				Assert.Equal(new[] { "2 3", "34 1" }, Rows("SELECT OperType, COUNT(DISTINCT Acct) FROM Operations WHERE Note LIKE ? GROUP BY OperType", "12/%"));
			}
		}

		[Fact]
		public void Offline_schedules_at_a_date_and_time_tick_till_their_minute()
		{
			string journal = Path.Combine(Host.Bin, "journal.txt");
			File.WriteAllLines(journal, new[] { "date 14.03.2025" });
			using (Line line = new Line("31", "03m", "12", "2", journal))
			{
				ServerSectionConfig section = host.Section(Offline, "31");
				section.GoodsGroupList = "Bakery";
				section.StartTypeSendData = StartTypes.ExactDateTime;
				section.StartTypeGetData = StartTypes.ExactDateTime;
				// The next minute, 10 s ahead or more; both timers tick each second instead of each minute, so
				// that their first ticks come before it.
				Line.Wait(() => DateTime.Now.Second < 50, 15);
				section.TimeToSendData = section.TimeToGetData = DateTime.Now.AddMinutes(1);
				DeviceServer server = host.Start(section, line);
				foreach (string timer in new[] { "SendDataTimer", "GetDataTimer" })
					((System.Windows.Forms.Timer)server.GetType().GetField(timer, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).Interval = 1000;
				Assert.True(Host.Pump(server, () => !server.Started, 80), String.Join("\n", line.Printed));
				Assert.True(line.Has("<- 0B good: PLU 4"));
				Assert.True(line.Has("<- 0D journal core"));
			}
		}

		[Fact]
		public void Offline_start_on_a_missing_port_stops_its_schedules()
		{
			// No line: COM32 does not exist. The message box that tells so is closed.
			ServerSectionConfig section = host.Section(Offline, "32");
			GlobalData.SectionManager.Save();
			using (System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 100 })
			{
				boxes.Tick += delegate
				{
					foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
						box.Controls.OfType<Button>().First().PerformClick();
				};
				boxes.Start();
				GlobalData.ServerManager.StartServer(section.ServerId);
				DeviceServer server = GlobalData.ServerManager.GetServer(section.ServerId);
				Host.Pump(server, () => false, 4);
				Assert.Equal(ServerActiveState.Stop, server.ServerActiveState);
			}
		}

		[Fact]
		public void Online_frames_carry_length_BCD_register_number_and_checksum_and_a_request_cut_short_waits_for_its_end()
		{
			using (Line line = new Line("22"))
			{
				DeviceServer server = host.Start(host.Section(Online, "22", "112"), line);
				// A poll: start, LEN 3 (the bytes after the start but the checksum), register 112's lowest two digits in BCD, 20,
				// checksum of 12 and 20.
				byte[] poll = { 0x00, 0x03, 0x12, 0x20, 0x32 };
				// A look-up of code 2, cut short until the program polls no more; its item record begins so.
				byte[] lookup = { 0x00, 0x0A, 0x12, 0xA1, 0x00, 0x02, 0x00, 0x00, 0x00, 0x03, 0x00, 0xB8 };
				byte[] record = { 0x00, 0x2C, 0x12, 0x21 };
				bool early = true;
				Thread register = new Thread(() =>
				{
					Line.Wait(() => line.Count(poll) > 0, 10);
					line.Write(new byte[] { 0x00, 0x03, 0x12, 0x0A, 0x1C });
					Line.Wait(() => line.Count(poll) > 3, 20);
					line.Write(lookup.Take(6));
					Thread.Sleep(1000);
					early = line.Frame(record, 46) != null;
					line.Write(lookup.Skip(6));
				});
				register.Start();
				Assert.True(Host.Pump(server, () => line.Frame(record, 46) != null, 40));
				register.Join();
				Assert.False(early);
				byte[] item = line.Frame(record, 46);
				Assert.Equal(item[45], (byte)item.Skip(2).Take(43).Sum(b => b));
				Assert.Equal("Mineral water 03800001000028", Encoding.ASCII.GetString(item, 4, 28));
			}
		}

		[Fact]
		public void Online_poll_waits_for_the_registers_reply_without_holding_up_the_window()
		{
			using (Line line = new Line("43"))
			{
				DeviceServer server = host.Start(host.Section(Online, "43"), line);
				byte[] poll = { 0x00, 0x03, 0x12, 0x20, 0x32 };
				// While the register keeps silent, the window's messages go on and the poll is not sent again.
				DateTime start = DateTime.Now;
				Host.Pump(server, () => false, 1);
				Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(2));
				Assert.Equal(1, line.Count(poll));
				// Its reply lets the next poll go, which again waits for a reply.
				line.Write(new byte[] { 0x00, 0x03, 0x12, 0x0A, 0x1C });
				Host.Pump(server, () => false, 1);
				Assert.Equal(2, line.Count(poll));
			}
		}

		[Fact]
		public void Offline_frames_carry_data_length_BCD_register_number_and_checksum_and_each_waits_for_the_whole_reply_to_the_one_before()
		{
			using (Line line = new Line("21"))
			{
				ServerSectionConfig section = host.Section(Offline, "21");
				section.GoodsGroupList = "Drinks";
				section.StartTypeSendData = StartTypes.WithServerStart;
				section.StartTypeGetData = StartTypes.DoNotStart;
				DeviceServer server = host.Start(section, line);
				// Clearing the goods: STX, LEN 0 (the data bytes), register 12 in BCD, 13, checksum of all before it;
				// the register's reply, the same, cut short; each of the group's two goods begins so.
				byte[] clear = { 0x02, 0x00, 0x12, 0x13, 0x27 };
				byte[] good = { 0x02, 0x27, 0x12, 0x0B };
				bool early = true, second = true;
				Thread register = new Thread(() =>
				{
					Line.Wait(() => line.Frame(clear, 5) != null, 10);
					line.Write(clear.Take(3));
					Thread.Sleep(1000);
					early = line.Frame(good, 44) != null;
					line.Write(clear.Skip(3));
					Line.Wait(() => line.Frame(good, 44) != null, 10);
					Thread.Sleep(1000);
					second = line.Count(good) > 1;
					line.Write(new byte[] { 0x02, 0x00, 0x12, 0x0B, 0x1F });
					Line.Wait(() => line.Count(good) > 1, 10);
					line.Write(new byte[] { 0x02, 0x00, 0x12, 0x0B, 0x1F });
				});
				register.Start();
				// Once the goods are sent, the server stops itself.
				Assert.True(Host.Pump(server, () => !server.Started, 30));
				register.Join();
				Assert.False(early);
				Assert.False(second);
				byte[] frame = line.Frame(good, 44);
				Assert.Equal(frame[43], (byte)frame.Take(43).Sum(b => b));
				Assert.Equal("3800001000028", Encoding.ASCII.GetString(frame, 4, 13));
			}
		}
	}
}
