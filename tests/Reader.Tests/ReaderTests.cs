using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JalreTia;
using Microsoft.Win32;
using SerialReader.Hook;
using Xunit;

namespace Reader.Tests
{
	/// <summary>
	/// The barcode reader (SerialReader) in RS mode on a pseudo-terminal pair, with a stand-in scanner writing
	/// to the other end, and the scale set-up server (DalvaDex).
	/// </summary>
	public class ReaderTests
	{
		/// <summary>
		/// Made under LocalMachine for one test and deleted once the reader has been set up.
		/// </summary>
		private const string LightKey = @"Software\Telbebex\Warehouse Pro Light";

		private static string Repo
		{
			// The repository root, three levels above the test assembly.
			get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ReaderTests).Assembly.Location), "../../..")); }
		}

		/// <summary>
		/// An empty folder of the given name beside the test assembly.
		/// </summary>
		private static string NewFolder(string name)
		{
			string dir = Path.Combine(Path.GetDirectoryName(typeof(ReaderTests).Assembly.Location), name);
			// Deleted recursively first, so files from an earlier run never show through.
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Starts GlobalData as Program.Main does (unless this process has it started with the
		/// reader), with the reader in DeviceDrivers beside the runner (GlobalData's StartupPath), and
		/// adds a reader section in RS mode on COM61, which is a pseudo-terminal whose other end is
		/// the returned scanner.
		/// </summary>
		private static ServerSectionConfig Reader(out Scanner scanner)
		{
			// Fails at once when LD_PRELOAD lacks libptymodem, instead of later at the port.
			Assert.Contains("libptymodem", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
			// GlobalData is started once per process; later calls reuse it and only add a section.
			if (GlobalData.ServerDictionary == null || !GlobalData.ServerDictionary.ContainsKey("Reader/Scanner"))
			{
				string drivers = Path.Combine(Application.StartupPath, "DeviceDrivers");
				Directory.CreateDirectory(drivers);
				File.Copy(Path.Combine(Repo, "build/JalreTia/DeviceDrivers/SerialReader.dll"), Path.Combine(drivers, "SerialReader.dll"), true);
				GlobalData.Instance();
				Assert.True(GlobalData.CheckLicense());
			}
			// The scanner's link COM61 is made in the current folder, matching PortNumber "61"
			// below.
			Directory.SetCurrentDirectory(Application.StartupPath);
			scanner = new Scanner(Path.Combine(Directory.GetCurrentDirectory(), "COM61"));
			ServerSectionConfig section = GlobalData.SectionManager.AddSection("Reader");
			GlobalData.CurrentSection = section.ServerId;
			section.ServerType = "Reader/Scanner";
			section.Interface = Interfaces.Serial;
			section.PortNumber = "61";
			section.RequestInterval = 100;
			return section;
		}

		/// <summary>
		/// Writes a code to the reader's port as a scanner does and raises DataReceived as Windows
		/// would (Mono never does).
		/// </summary>
		private static void Receive(DeviceServer server, Scanner scanner, string code)
		{
			// Reads the private _port field by reflection, so renaming that field breaks these
			// tests.
			SerialPort port = (SerialPort)server.GetType().GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
			scanner.Write(code);
			Stopwatch wait = Stopwatch.StartNew();
			// Waits up to 5 seconds until the whole code can be read, so the handler sees it in
			// one go.
			while (port.BytesToRead < code.Length && wait.ElapsedMilliseconds < 5000)
				Thread.Sleep(10);
			// SerialDataReceivedEventArgs has no public constructor, so it is built and raised by
			// reflection.
			object args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null);
			typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(port, new[] { args });
		}

		/// <summary>
		/// Lets the reader's timer run until it has typed the given count of keys and texts or a
		/// second has passed.
		/// </summary>
		private static string[] Typed(int count)
		{
			Stopwatch wait = Stopwatch.StartNew();
			// DoEvents lets the reader's timer tick on this thread; after a second whatever has
			// been typed is returned, so an empty line gives an empty list.
			while (KeyboardInput.Sent.Count < count && wait.ElapsedMilliseconds < 1000)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// Locked because the reader adds to Sent from its own thread.
			lock (KeyboardInput.Sent)
				return KeyboardInput.Sent.ToArray();
		}

		private static string[] Scan(DeviceServer server, Scanner scanner, string code)
		{
			// Cleared so each scan returns only its own keys.
			lock (KeyboardInput.Sent)
				KeyboardInput.Sent.Clear();
			Receive(server, scanner, code);
			return Typed(1);
		}

		[Fact]
		public void A_scanned_code_is_typed_with_the_sections_prefix_suffix_filter_start_and_length()
		{
			// A Warehouse Pro Light install: its LiteApp.config gives <Client>, and <CHRn> is typed.
			string light = NewFolder("light");
			// PrefixClients Value=7 is what <Client> types, as Key D7.
			File.WriteAllText(Path.Combine(light, "LiteApp.config"), "[PrefixUsers]\r\nValue=9\r\n[PrefixClients]\r\nValue=7\r\n");
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(LightKey))
				key.SetValue("Install Path", light + "/");
			Scanner scanner;
			ServerSectionConfig section;
			try
			{
				section = Reader(out scanner);
			}
			finally
			{
				// Deleted in finally so the other tests run without the key.
				Registry.LocalMachine.DeleteSubKeyTree(LightKey, false);
			}
			using (scanner)
			{
				section.SymbolFilterType = SymbolFilterTypes.Numeric;
				section.StringStartIndex = "3";
				section.StringLengthOut = "5";
				section.UseExtraSymbols = true;
				section.UsePrefixes = true;
				section.Prefix = "<Client><CHR65><KeyTab><Sleep2>";
				section.UseSuffixes = true;
				section.Suffix = "<KeyF2>-";
				section.UseEnter = true;
				GlobalData.ServerManager.StartServer(section.ServerId);
				DeviceServer server = GlobalData.ServerManager.GetServer(section.ServerId);
				Assert.True(server.Started);

				// "ab0012345678" filtered to digits is "0012345678"; from position 3 for 5 it is
				// "12345". Prefix gives 7, A, Tab, with Sleep2 typing nothing; suffix gives F2 and
				// "-"; then Enter.
				Assert.Equal(new[] { "Key D7", "Key A", "Key Tab", "Key D1", "Key D2", "Key D3", "Key D4", "Key D5", "Key F2", "Text -", "Key Enter" },
					Scan(server, scanner, "ab0012345678\r\n"));
				// An empty line types nothing, not even the prefix or Enter.
				Assert.Empty(Scan(server, scanner, "\r\n"));

				GlobalData.ServerManager.StopServer(section.ServerId);
				GlobalData.SectionManager.RemoveSection(section.ServerId);
			}
		}

		[Fact]
		public void Without_Light_CHR_goes_a_Default_prefix_is_cleared_and_replacement_predictor_and_terminator_keys_apply()
		{
			Scanner scanner;
			ServerSectionConfig section = Reader(out scanner);
			using (scanner)
			{
				section.SymbolFilterType = SymbolFilterTypes.AlphaNumeric;
				section.ReplacementString = "AB";
				section.ReplacingString = "7";
				section.UseExtraSymbols = true;
				section.UsePrefixes = true;
				section.Prefix = "<Default>Q";
				section.UseSuffixes = true;
				section.Suffix = "<CHR66><KeyTab><Default>Z";
				section.UsePredictorKey = true;
				section.PredictorKey = Keys.F3;
				section.PredictorKeyCount = 2;
				section.UseTerminatorKey = true;
				section.TerminatorKey = Keys.Tab;
				section.UseEnter = false;
				GlobalData.ServerManager.StartServer(section.ServerId);

				// Two F3 predictor keys come first. Filtering "xAb-12" drops "-", and "Ab" becomes
				// "7". The prefix is cleared by <Default>, <CHR66> types nothing, the suffix types
				// Tab and Z, and the Tab terminator ends the line with no Enter.
				Assert.Equal(new[] { "Key F3", "Key F3", "Key X", "Key D7", "Key D1", "Key D2", "Key Tab", "Key Z", "Key Tab" },
					Scan(GlobalData.ServerManager.GetServer(section.ServerId), scanner, "xAb-12\r\n"));

				GlobalData.ServerManager.StopServer(section.ServerId);
				GlobalData.SectionManager.RemoveSection(section.ServerId);
			}
		}

		[Fact]
		public void A_code_that_comes_while_the_last_one_is_typed_is_typed_after_it()
		{
			Scanner scanner;
			ServerSectionConfig section = Reader(out scanner);
			using (scanner)
			{
				section.SymbolFilterType = SymbolFilterTypes.Numeric;
				section.UseExtraSymbols = true;
				section.UseSuffixes = true;
				section.Suffix = "<Sleep50>";
				section.UseEnter = true;
				GlobalData.ServerManager.StartServer(section.ServerId);
				DeviceServer server = GlobalData.ServerManager.GetServer(section.ServerId);

				// The port's event thread gets the second code while the first one's suffix waits.
				lock (KeyboardInput.Sent)
					KeyboardInput.Sent.Clear();
				// Waits for the first key, then feeds the second code while the first one's
				// <Sleep50> suffix holds.
				Thread port = new Thread(() =>
				{
					while (KeyboardInput.Sent.Count == 0)
						Thread.Sleep(5);
					Receive(server, scanner, "2\r\n");
				});
				port.Start();
				Scan(server, scanner, "1\r\n");
				port.Join();
				// The second code follows the first one's Enter and is never mixed into it.
				Assert.Equal(new[] { "Key D1", "Key Enter", "Key D2", "Key Enter" }, Typed(4));

				GlobalData.ServerManager.StopServer(section.ServerId);
				GlobalData.SectionManager.RemoveSection(section.ServerId);
			}
		}

		[Fact]
		public void Tildes_and_pipes_are_typed_and_unreadable_keys_and_sleeps_dropped_in_prefix_and_suffix()
		{
			Scanner scanner;
			ServerSectionConfig section = Reader(out scanner);
			using (scanner)
			{
				section.SymbolFilterType = SymbolFilterTypes.Numeric;
				section.UseExtraSymbols = true;
				section.UsePrefixes = true;
				section.Prefix = "|<KeyNoSuchKey><SleepX><KeyTab>~";
				section.UseSuffixes = true;
				section.Suffix = "~<KeyNoSuchKey>|<KeyF2>";
				section.UseEnter = false;
				GlobalData.ServerManager.StartServer(section.ServerId);

				// Unknown keys and an unreadable sleep are dropped, while "|" and "~" are typed as
				// text.
				Assert.Equal(new[] { "Text |", "Key Tab", "Text ~", "Key D5", "Text ~", "Text |", "Key F2" },
					Scan(GlobalData.ServerManager.GetServer(section.ServerId), scanner, "5\r\n"));

				GlobalData.ServerManager.StopServer(section.ServerId);
				GlobalData.SectionManager.RemoveSection(section.ServerId);
			}
		}

		[Fact]
		public void SetupMercury_starts_MercuryCOM_only_when_it_is_in_the_working_folder()
		{
			string saved = GlobalData.AppWorkingFolder;
			GlobalData.AppWorkingFolder = NewFolder("mercury") + "/";
			try
			{
				DalvaDex.SetupDeviceServer server = new DalvaDex.SetupDeviceServer();
				Assert.False(server.SetupMercury());

				string folder = Path.Combine(GlobalData.AppWorkingFolder, "Third Party Drivers", "Syretec");
				Directory.CreateDirectory(folder);
				// A script is copied under the executable's name; the marker file it leaves shows
				// it was run.
				File.Copy(Path.Combine(Repo, "stubs/MercuryCOM/MercuryCOM.sh"), Path.Combine(folder, "MercuryCOM.exe"));
				Assert.True(server.SetupMercury());
				Assert.True(File.Exists(Path.Combine(folder, "MercuryCOM.started")));
			}
			finally
			{
				// Restored in finally so other tests see the usual working folder.
				GlobalData.AppWorkingFolder = saved;
			}
		}

		/// <summary>
		/// A stand-in scanner: a socat pseudo-terminal pair whose one end is linked as the reader's
		/// port, and whose other end the scanner writes to.
		/// </summary>
		private class Scanner : IDisposable
		{
			private readonly Process socat;
			private readonly string port, end;

			public Scanner(string port)
			{
				this.port = port;
				end = port + ".scanner";
				// socat links both pty ends at fixed paths; raw with echo off passes bytes
				// unchanged and sends nothing back.
				socat = Process.Start(new ProcessStartInfo("socat", String.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", port, end)) { UseShellExecute = false });
				Stopwatch wait = Stopwatch.StartNew();
				// Waits up to 5 seconds for both links to appear before the port is opened.
				while (!(File.Exists(port) && File.Exists(end)) && wait.ElapsedMilliseconds < 5000)
					Thread.Sleep(20);
			}

			public void Write(string code)
			{
				using (FileStream stream = new FileStream(end, FileMode.Open, FileAccess.Write))
					stream.Write(Encoding.ASCII.GetBytes(code), 0, code.Length);
			}

			public void Dispose()
			{
				// Killed and waited for before the links are deleted.
				socat.Kill();
				socat.WaitForExit();
				File.Delete(port);
				File.Delete(end);
			}
		}
	}
}
