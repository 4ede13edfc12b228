using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalreTia;
using Tests.Shared;

namespace Tests.Shared
{
	/// <summary>The program with the two KASBI plug-ins, their sections on serial lines.</summary>
	public sealed partial class Host
	{
		static readonly string[] Plugins = { "Kasbi_02K_Online.dll", "Kasbi_03M_Offline.dll" };

		/// <summary>A section on COM&lt;port&gt; with one register (productor sign 10) of the sample's object and partner.</summary>
		public ServerSectionConfig Section(string serverType, string port, string register = "12")
		{
			ServerSectionConfig section = Section(serverType, 1251);
			section.PortNumber = port;
			section.DecimalPlaces = 2;
			GlobalData.SectionManager.Save();
			GlobalData.SectionManager.SaveClients(section.ServerId, new List<Client> { new Client { ECRSerialNumber = register, Liter = "10", Object = "Main shop", Partner = "Retail customer" } });
			return section;
		}

		/// <summary>Starts the section's server on the line, which stops it when disposed.</summary>
		public DeviceServer Start(ServerSectionConfig section, Kasbi.Tests.Line line)
		{
			line.ServerId = section.ServerId;
			return Start(section);
		}

		/// <summary>
		/// Runs the program's message loop until done or the time is up. Mono 6.8 never raises
		/// SerialPort.DataReceived, so, as the runtime would, it raises it when bytes wait at the
		/// server's port.
		/// </summary>
		public static bool Pump(DeviceServer server, Func<bool> done, int seconds)
		{
			FieldInfo portField = server.GetType().GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance);
			MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
			object[] chars = { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null) };
			DateTime end = DateTime.Now.AddSeconds(seconds);
			using (System.Windows.Forms.Timer raiser = new System.Windows.Forms.Timer { Interval = 10 })
			{
				raiser.Tick += (sender, e) =>
				{
					SerialPort port = (SerialPort)portField.GetValue(server);
					if (port != null && port.IsOpen && port.BytesToRead > 0)
						raise.Invoke(port, chars);
				};
				raiser.Start();
				while (!done() && DateTime.Now < end)
				{
					Application.DoEvents();
					Thread.Sleep(5);
				}
			}
			return done();
		}
	}
}

namespace Kasbi.Tests
{
	/// <summary>
	/// A serial line: a socat pseudo-terminal pair whose near end is linked as COM&lt;port&gt; in the
	/// program's folder, and on the far end the stand-in register (with its arguments) or, without
	/// them, the test itself (Received, Write).
	/// </summary>
	public sealed class Line : IDisposable
	{
		readonly Process socat, register;
		readonly FileStream far, farIn;
		readonly string com;
		readonly List<string> printed = new List<string>();
		public readonly List<byte> Received = new List<byte>();
		public string ServerId;

		public Line(string port, params string[] registerArgs)
		{
			if (!(Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("libptymodem"))
				throw new InvalidOperationException("start the tests with LD_PRELOAD=build/serial/libptymodem.so (see .ci/test)");
			string dir = Path.Combine(Host.Bin, "line" + port);
			Directory.CreateDirectory(dir);
			com = Path.Combine(Application.StartupPath, "COM" + port);
			File.Delete(com);
			File.Delete(Path.Combine(dir, "far"));
			socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + com + " pty,raw,echo=0,link=" + dir + "/far") { UseShellExecute = false });
			for (int i = 0; i < 100 && !(File.Exists(com) && File.Exists(dir + "/far")); i++)
				Thread.Sleep(50);
			if (registerArgs.Length == 0)
			{
				far = new FileStream(dir + "/far", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
				farIn = new FileStream(dir + "/far", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
				new Thread(() =>
				{
					byte[] buffer = new byte[256];
					int read;
					try
					{
						while ((read = farIn.Read(buffer, 0, buffer.Length)) > 0)
							lock (Received)
								Received.AddRange(buffer.Take(read));
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
				return;
			}
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Host.Repo, "build/KasbiRegister/KasbiRegister.exe") + "\" " + registerArgs[0] + " " + dir + "/far " + String.Join(" ", registerArgs.Skip(1)))
			{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
			register = Process.Start(start);
			register.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (printed) printed.Add(e.Data); };
			register.BeginOutputReadLine();
			if (!Wait(() => Has("register"), 20))
				throw new InvalidOperationException("the stand-in register did not start");
		}

		/// <summary>What the stand-in register printed so far.</summary>
		public string[] Printed
		{
			get { lock (printed) return printed.ToArray(); }
		}

		public bool Has(string text)
		{
			return Printed.Any(line => line.Contains(text));
		}

		public static bool Wait(Func<bool> done, int seconds)
		{
			for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; )
				Thread.Sleep(20);
			return done();
		}

		public void Type(string text)
		{
			register.StandardInput.WriteLine(text);
			register.StandardInput.Flush();
		}

		public void Write(IEnumerable<byte> bytes)
		{
			byte[] data = bytes.ToArray();
			far.Write(data, 0, data.Length);
			far.Flush();
		}

		/// <summary>How many times the bytes came from the program.</summary>
		public int Count(byte[] bytes)
		{
			lock (Received)
				return Enumerable.Range(0, Math.Max(0, Received.Count - bytes.Length + 1)).Count(i => Received.Skip(i).Take(bytes.Length).SequenceEqual(bytes));
		}

		/// <summary>The first frame of the length given that came from the program beginning with the bytes given, or null.</summary>
		public byte[] Frame(byte[] head, int length)
		{
			lock (Received)
				for (int i = 0; i + length <= Received.Count; i++)
					if (Received.Skip(i).Take(head.Length).SequenceEqual(head))
						return Received.Skip(i).Take(length).ToArray();
			return null;
		}

		public void Dispose()
		{
			if (ServerId != null)
				GlobalData.ServerManager.StopServer(ServerId);
			foreach (Process process in new[] { register, socat })
				if (process != null)
				{
					if (!process.HasExited)
						process.Kill();
					process.WaitForExit();
					process.Dispose();
				}
			if (far != null)
			{
				far.Dispose();
				farIn.Dispose();
			}
			File.Delete(com);
		}
	}
}
