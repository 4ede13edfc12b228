using System;
using System.Diagnostics;
using System.IO;

namespace Tests.Shared
{
	/// <summary>
	/// The sample warehouse of stubs/warehouse-db/setup.py in &lt;test bin&gt;/warehouse, with its registry
	/// value in a registry of its own there (shared by the test assemblies that need the database).
	/// </summary>
	static class SampleWarehouse
	{
		// CodeBase: the test assembly's own folder, also when the runner shadow-copies it.
		public static readonly string Folder = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SampleWarehouse).Assembly.CodeBase).LocalPath), "warehouse");
		public static readonly string Registry = Path.Combine(Folder, "registry");

		/// <summary>
		/// Mono settles where its registry is at the first registry call of the AppDomain and keeps it:
		/// this settles it on the warehouse's registry, unless it is settled already.
		/// </summary>
		public static void SettleRegistry()
		{
			string machineRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registry);
			Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machineRegistry);
		}

		/// <summary>Makes the warehouse anew: database, App.config and registry value.</summary>
		public static void Create()
		{
			string dir = Folder;
			while (!File.Exists(Path.Combine(dir, "stubs", "warehouse-db", "setup.py")))
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "warehouse-db", "setup.py") + "\" \"" + Folder + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
			using (Process setup = Process.Start(start))
			{
				setup.StandardOutput.ReadToEnd();
				setup.WaitForExit();
				if (setup.ExitCode != 0)
					throw new InvalidOperationException("stubs/warehouse-db/setup.py failed");
			}
		}
	}
}
