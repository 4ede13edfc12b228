using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalreTia;
using Microsoft.Win32;
using Xunit;

namespace License.Tests
{
	/// <summary>
	/// The licence check at the program's start and the licence form, on a registry of the tests' own
	/// (bin/registry): this assembly runs in an AppDomain of its own, and Mono settles where the
	/// registry is at the first registry call of the AppDomain.
	/// </summary>
	public class LicenseTests
	{
		static readonly List<string> Messages = new List<string>();

		static LicenseTests()
		{
			string machineRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
			Registry.LocalMachine.OpenSubKey("Software");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machineRegistry);
			// GlobalData as Program.Main starts it, on a new configuration (other test runs share its folder).
			GlobalData.Instance();
			File.Delete(GlobalData.AppWorkingFolder + "JalreTia.config");
			GlobalData.Instance();
		}

		/// <summary>No trial record: the program has never started here.</summary>
		static void NoRecord()
		{
			Registry.ClassesRoot.DeleteSubKeyTree("MSWM", false);
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Telbebex\Utility Center", false);
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Runs `run` while the licence form that it opens gets `onForm` (Cancel if null); each message box
		/// shown meanwhile is closed and its text kept in Messages.
		/// </summary>
		static T WithForm<T>(Action<LicenseForm> onForm, Func<T> run)
		{
			Messages.Clear();
			bool handled = false;
			Timer forms = new Timer { Interval = 100 }, boxes = new Timer { Interval = 100 };
			forms.Tick += delegate
			{
				LicenseForm form = Application.OpenForms.OfType<LicenseForm>().FirstOrDefault(f => f.Visible);
				if (form == null || handled)
					return;
				handled = true;
				if (onForm != null)
					onForm(form);
				Find<Button>(form, "btnCancel").PerformClick();
			};
			boxes.Tick += delegate
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
				if (box == null)
					return;
				Messages.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
				box.Controls.OfType<Button>().First().PerformClick();
			};
			forms.Start();
			boxes.Start();
			try
			{
				return run();
			}
			finally
			{
				forms.Dispose();
				boxes.Dispose();
			}
		}

		[Fact]
		public void The_first_start_writes_the_trial_record_each_start_counts_and_the_61st_ends_on_Cancel_with_no_AutoStart_server_started()
		{
			NoRecord();
			Assert.Equal(0, LicenseForm.GetLicenseStatus());
			for (int start = 2; start <= 60; start++)
				Assert.True(WithForm(null, GlobalData.CheckLicense));
			Assert.Equal(-1, LicenseForm.GetLicenseStatus());

			// The 61st start with an AutoStart scanner section; the plug-in named apart, as Mono keeps a DLL's
			// references resolved in the AppDomain that loaded it first.
			string plugin = Path.Combine(Application.StartupPath, "DeviceDrivers", "License.Tests.SerialReader.dll");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../build/JalreTia/DeviceDrivers/SerialReader.dll"), plugin, true);
			GlobalData.Instance();
			ServerSectionConfig section = GlobalData.SectionManager.AddSection("Scanner");
			try
			{
				GlobalData.CurrentSection = section.ServerId;
				section.ServerType = "Reader/Scanner";
				section.Interface = Interfaces.WinHook;
				section.AutoStart = true;
				GlobalData.SectionManager.Save();
				GlobalData.Instance();
				bool startedWhileShown = true;
				Assert.False(WithForm(form => startedWhileShown = GlobalData.ServerManager.IsServerStarted(section.ServerId), GlobalData.CheckLicense));
				Assert.False(startedWhileShown);
				Assert.False(GlobalData.ServerManager.IsServerStarted(section.ServerId));
				Assert.NotNull(GlobalData.ServerManager.GetServer(section.ServerId));
			}
			finally
			{
				File.Delete(plugin);
				GlobalData.SectionManager.RemoveSection(section.ServerId);
			}
		}

		[Fact]
		public void When_the_trial_is_over_a_typed_licence_number_is_refused()
		{
			LicenseForm.WriteDefaults(true);
			string serial = null;
			bool started = WithForm(form =>
			{
				serial = string.Concat(Enumerable.Range(1, 5).Select(i => Find<TextBox>(form, "txtSN" + i).Text));
				for (int i = 1; i <= 5; i++)
					Find<TextBox>(form, "txtLN" + i).Text = "12345";
				Find<Button>(form, "btnOK").PerformClick();
			}, GlobalData.CheckLicense);
			Assert.False(started);
			Assert.Matches("^[0-9]{25}$", serial);
			Assert.Equal(new[] { GlobalData.TranslateManager.Localize("MB_INVALID_REG_NUMBER") }, Messages);
		}

		[Fact]
		public void Help_Licensing_opens_the_form_with_the_serial_number()
		{
			NoRecord();
			Assert.True(GlobalData.CheckLicense());
			string serial = null;
			using (MainForm main = new MainForm())
			{
				ToolStripMenuItem help = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(i => i.Text == GlobalData.TranslateManager.Localize("Help"));
				ToolStripItem licensing = help.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == GlobalData.TranslateManager.Localize("Licensing"));
				WithForm(form => serial = string.Concat(Enumerable.Range(1, 5).Select(i => Find<TextBox>(form, "txtSN" + i).Text)), () => { licensing.PerformClick(); return 0; });
			}
			Assert.Matches("^[0-9]{25}$", serial);
		}
	}
}
