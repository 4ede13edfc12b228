using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalreTia;

namespace Tests.Shared
{
	/// <summary>
	/// The program as Program.Main starts it, with the test assembly's Plugins of the build in DeviceDrivers
	/// (beside the runner: GlobalData's StartupPath), on a new sample warehouse in bin/warehouse. The
	/// AppDomain's registry is where its first registry call found it: bin/warehouse's if this is the first,
	/// else the one in use, whose warehouse value is set for the tests and put back after.
	/// </summary>
	public sealed partial class Host : IDisposable
	{
		const string WarehouseKey = @"Software\Telbebex\Warehouse Pro";
		public static readonly string Bin = Path.GetDirectoryName(SampleWarehouse.Folder);
		public static readonly string Repo = Path.GetFullPath(Path.Combine(Bin, "../../.."));
		readonly List<string> sections = new List<string>();
		readonly object installPath;

		public Host()
		{
			SampleWarehouse.SettleRegistry();
			SampleWarehouse.Create();
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(WarehouseKey))
			{
				installPath = key.GetValue("Install Path");
				key.SetValue("Install Path", SampleWarehouse.Folder);
			}

			// The plug-ins stay in the runner's DeviceDrivers (shared with the other test assemblies) only
			// while GlobalData loads them.
			string drivers = Path.Combine(Application.StartupPath, "DeviceDrivers");
			Directory.CreateDirectory(drivers);
			try
			{
				foreach (string plugin in Plugins)
					File.Copy(Path.Combine(Repo, "build/JalreTia/DeviceDrivers", plugin), Path.Combine(drivers, plugin), true);
				GlobalData.Instance();
				if (!GlobalData.CheckLicense())
					throw new InvalidOperationException("the licence check ended the start");
				if (GlobalData.ServerManager == null || GlobalData.ServerDictionary.Count < Plugins.Length)
					throw new InvalidOperationException("GlobalData did not start with the plug-ins, see JalreTia.log in " + GlobalData.AppWorkingFolder);
			}
			catch
			{
				PutBackInstallPath();
				throw;
			}
			finally
			{
				foreach (string plugin in Plugins)
					File.Delete(Path.Combine(drivers, plugin));
			}
		}

		void PutBackInstallPath()
		{
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(WarehouseKey))
				if (installPath == null)
					key.DeleteValue("Install Path", false);
				else
					key.SetValue("Install Path", installPath);
		}

		/// <summary>A new section of the server type, chosen as the grid chooses it, in the code page's encoding.</summary>
		public ServerSectionConfig Section(string serverType, int codePage)
		{
			ServerSectionConfig section = GlobalData.SectionManager.AddSection(serverType);
			sections.Add(section.ServerId);
			GlobalData.CurrentSection = section.ServerId;
			section.ServerType = serverType;
			section.ServerEncoding = GlobalData.EncodingDictionary.First(e => e.Value == codePage).Key;
			return section;
		}

		/// <summary>Saves the section and starts its server.</summary>
		public DeviceServer Start(ServerSectionConfig section)
		{
			GlobalData.SectionManager.Save();
			GlobalData.ServerManager.StartServer(section.ServerId);
			DeviceServer server = GlobalData.ServerManager.GetServer(section.ServerId);
			if (!server.Started)
				throw new InvalidOperationException("the server did not start, see JalreTia.log");
			return server;
		}

		public void Dispose()
		{
			foreach (string serverId in sections)
			{
				GlobalData.ServerManager.RemoveServer(serverId);
				GlobalData.SectionManager.RemoveSection(serverId);
			}
			GlobalData.CurrentSection = "";
			PutBackInstallPath();
		}
	}
}
