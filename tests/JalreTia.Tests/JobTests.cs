using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalreTia.Tests
{
	/// <summary>
	/// The jobs of the program, as Program.Main and MainForm run them.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void Start_offers_the_server_types_of_DeviceDrivers_and_a_second_copy_exits()
		{
			Host.Fresh();
			// The dictionary holds one key per server type found in DeviceDrivers, so only the
			// reader's type is expected.
			Assert.Equal(new[] { Host.Scanner }, GlobalData.ServerDictionary.Keys);

			// A copy of the plug-in repeats its server type: the copy is skipped and the start goes on.
			string copy = Path.Combine(Application.StartupPath, "DeviceDrivers", "Copy of SerialReader.dll");
			// Overwriting lets a copy left by an earlier failed run be replaced instead of making
			// the copy throw.
			File.Copy(Path.Combine(Host.Repo, "build/JalreTia/DeviceDrivers/SerialReader.dll"), copy, true);
			ServerManager before = GlobalData.ServerManager;
			try
			{
				Host.Restart();
			}
			finally
			{
				// Deleted in finally so the repeated plug-in never reaches the starts of later
				// tests, even when the restart throws.
				File.Delete(copy);
			}
			// A restart builds a new ServerManager, so a different instance shows the start went
			// on past the repeated type.
			Assert.NotSame(before, GlobalData.ServerManager);
			Assert.Equal(new[] { Host.Scanner }, GlobalData.ServerDictionary.Keys);

			Assert.False(CheckOneInstance.IsInstanceExist(false));
			// The program assembly is run under mono with its path quoted, so a path with spaces
			// stays one argument.
			using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(GlobalData).Assembly.Location + "\"") { UseShellExecute = false }))
			{
				// Bounded at 20 seconds; a copy that hangs is killed so it cannot outlive the
				// test, and the assertion still reports it.
				bool exited = second.WaitForExit(20000);
				if (!exited)
					second.Kill();
				Assert.True(exited);
				// Exit code 0 means the second copy left quietly rather than failing.
				Assert.Equal(0, second.ExitCode);
			}
		}

		[Fact]
		public void A_section_is_kept_in_the_configuration_until_deleted()
		{
			Host.Fresh();
			ServerSectionConfig section = Host.NewScanner("Scanner 1");
			section.Interface = Interfaces.WinHook;
			// The restart reloads from the file, so a change that is not saved is lost.
			GlobalData.SectionManager.Save();

			Host.Restart();
			ServerSectionConfig kept = Assert.Single(GlobalData.SectionManager.ServerSections());
			Assert.Equal("Scanner 1", kept.ServerName);
			Assert.Equal(Host.Scanner, kept.ServerType);
			Assert.Equal(Interfaces.WinHook, kept.Interface);

			// Removal alone; the restart shows it reached the file.
			GlobalData.SectionManager.RemoveSection(kept.ServerId);
			Host.Restart();
			Assert.Empty(GlobalData.SectionManager.ServerSections());

			// A section and its device, both added in this run: gone at once, and from the file.
			string serverId = Host.NewScanner("Line").ServerId;
			GlobalData.SectionManager.SaveClients(serverId, new List<Client> { new Client { ECRSerialNumber = "12" } });
			GlobalData.SectionManager.RemoveSection(serverId);
			Assert.Empty(GlobalData.SectionManager.ServerSections());
			Host.Restart();
			// The raw configuration is searched so that the device entries saved for the section
			// are shown gone too, not just the section.
			Assert.DoesNotContain(GlobalData.Config.Sections.OfType<ClientConf>(), c => c.ServerId == serverId);
		}

		[Fact]
		public void The_devices_of_a_server_are_kept_and_reach_the_server()
		{
			Host.Fresh();
			string serverId = Host.NewScanner("Line").ServerId;
			GlobalData.SectionManager.SaveClients(serverId, new List<Client> { new Client { ECRSerialNumber = "12", Liter = "A" }, new Client { ECRSerialNumber = "34" } });

			Host.Restart();
			List<Client> clients = GlobalData.SectionManager.GetSection(serverId).Clients;
			Assert.Equal(new[] { "12", "34" }, clients.Select(c => c.ECRSerialNumber));
			clients[0].Liter = "B";
			clients.RemoveAt(1);
			// The list is edited in place and saved whole: one device changed, one dropped.
			GlobalData.SectionManager.SaveClients(serverId, clients);

			Host.Restart();
			Client kept = Assert.Single(GlobalData.SectionManager.GetSection(serverId).Clients);
			Assert.Equal("B", kept.Liter);
			// After the restart the running server holds the saved devices, not only the
			// configuration.
			Assert.Equal("12", Assert.Single(GlobalData.ServerManager.GetServer(serverId).Clients).ECRSerialNumber);
		}

		[Fact]
		public void Servers_start_and_stop_one_or_all_and_AutoStart_ones_start_at_launch()
		{
			Host.Fresh();
			ServerSectionConfig section = Host.NewScanner("Scanner");
			section.Interface = Interfaces.WinHook;
			section.RequestInterval = 100;
			GlobalData.SectionManager.Save();

			GlobalData.ServerManager.StartServer(section.ServerId);
			Assert.True(section.Started);
			DeviceServer server = GlobalData.ServerManager.GetServer(section.ServerId);
			Assert.Equal(100, server.RequestInterval);
			GlobalData.ServerManager.StopServer(section.ServerId);
			Assert.False(section.Started);

			section.AutoStart = true;
			GlobalData.SectionManager.Save();
			Host.Restart();
			string serverId = section.ServerId;
			// Nothing runs after the restart; AutoStart servers start when MainForm is built.
			Assert.False(GlobalData.ServerManager.IsServerStarted(serverId));
			using (MainForm form = new MainForm())
			{
				Assert.True(GlobalData.ServerManager.IsServerStarted(serverId));
				Menu(form, "Actions", "StopAll").PerformClick();
				Assert.False(GlobalData.ServerManager.IsServerStarted(serverId));
				Menu(form, "Actions", "StartAll").PerformClick();
				Assert.True(GlobalData.ServerManager.IsServerStarted(serverId));
			}
		}

		[Fact]
		public void The_language_switches_the_texts_and_is_kept()
		{
			Host.Fresh();
			ServerSectionConfig section = GlobalData.SectionManager.AddSection("Scanner");
			section.UsePrefixes = true;
			GlobalData.SectionManager.Save();
			using (MainForm form = new MainForm())
			{
				ToolStripMenuItem language = Menu(form, "Settings", "Language");
				language.DropDownItems.Cast<ToolStripMenuItem>().First(item => ((CultureInfo)item.Tag).Name == "ru-RU").PerformClick();
				Assert.Equal("Действия", form.MainMenuStrip.Items[0].Text);
			}

			// Reset so the check after the restart proves the language was read back, not kept on
			// the thread.
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			Host.Restart();
			Assert.Equal("ru-RU", Thread.CurrentThread.CurrentUICulture.Name);
			Assert.Equal("Действия", GlobalData.TranslateManager.Localize("Actions"));
			Assert.True(GlobalData.SectionManager.GetSection(section.ServerId).UsePrefixes);
		}

		private static ToolStripMenuItem Menu(MainForm form, string menu, string item)
		{
			// Items are matched by their localized text, so this works in any language; First
			// throws when no item matches.
			ToolStripMenuItem top = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(i => i.Text == GlobalData.TranslateManager.Localize(menu));
			return top.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == GlobalData.TranslateManager.Localize(item));
		}
	}
}
