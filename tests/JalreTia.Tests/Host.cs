using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using JalreTia;

namespace JalreTia.Tests
{
	/// <summary>
	/// Starts the program's GlobalData as Program.Main does, with the SerialReader plug-in of the
	/// build in DeviceDrivers (beside the test runner, GlobalData's StartupPath) while it loads, and an
	/// empty JalreTia.config.
	/// </summary>
	static class Host
	{
		public const string Scanner = "Reader/Scanner";

		public static void Fresh()
		{
			Load();
			File.Delete(GlobalData.AppWorkingFolder + "JalreTia.config");
			Restart();
		}

		static void Load()
		{
			if (GlobalData.ServerCollection != null)
				foreach (DeviceServer server in GlobalData.ServerCollection)
					if (server.Started)
						server.StopWorking();
			string plugin = Path.Combine(Application.StartupPath, "DeviceDrivers", "SerialReader.dll");
			Directory.CreateDirectory(Path.GetDirectoryName(plugin));
			File.Copy(Path.Combine(Repo, "build/JalreTia/DeviceDrivers/SerialReader.dll"), plugin, true);
			GlobalData.Instance();
			File.Delete(plugin);
		}

		/// <summary>
		/// The licence check that Program.Main runs after GlobalData.Instance(); each start counts.
		/// </summary>
		public static void Licensed()
		{
			if (!GlobalData.CheckLicense())
				throw new InvalidOperationException("the licence check ended the start");
		}

		public static string Repo
		{
			get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "../../..")); }
		}

		/// <summary>
		/// A new section of the scanner, chosen as the current one, with its server type set as the
		/// grid sets it.
		/// </summary>
		public static ServerSectionConfig NewScanner(string name)
		{
			ServerSectionConfig section = GlobalData.SectionManager.AddSection(name);
			GlobalData.CurrentSection = section.ServerId;
			section.ServerType = Scanner;
			return section;
		}

		/// <summary>
		/// Stops the servers and loads GlobalData again, as a new start of the program does.
		/// </summary>
		public static void Restart()
		{
			Load();
			Licensed();
		}
	}
}
