using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using JalreTia;
using JalreTia.Managers;
using SerialReader.Hook;

namespace SerialReader
{
	public class SerialReader : DeviceServer
	{
		public const string SERVER_TYPE_NAME = "Reader/Scanner";

		private SerialPort _port;
		private readonly IniFile _whLightIni;
		private KeyboardInput _keyboardInput;

		private readonly bool _useLightPrefixes;

		private Timer _scanTimer;
		private Timer _scanKeyboard;
		private string _received = "";
		// Held while _received is added to on the port's thread or taken on the timer's.
		private readonly object _receivedLock = new object();
		private string stringBuffer = "";

		private bool keyboardHook;

		private List<byte> recentKeys;

		private List<Keys> prefixKeys;
		private List<Keys> suffixKeys;

		private List<int> prefixSleeps;
		private List<int> suffixSleeps;

		private string replacementString = "";
		private string replacingString = "";

		private bool stopKeyboardScan = false;

		private KeysConverter KC;

		private string prefix;
		private string suffix;

		// Stand for each <Key...> and <Sleep...> in prefix and suffix once read. No character typed
		// in the settings or made by <CHRn> is one of them, so a "~" or "|" there is typed as it is.
		private const char KeyMark = '\uE000';
		private const char SleepMark = '\uE001';

		private RawInput.InputDevice id;

		#region // Overrides //

		public SerialReader()
		{
			_AutoStart = true;
			_BaudRate = true;
			_Clients = false;
			_DatabasePath = false;
			_DataBits = true;
			_Enabled = true;
			_ExchangeFileIn = false;
			_ExchangeFileOut = false;
			_ExchangeFolderInbox = false;
			_ExchangeFolderOutbox = false;
			_Interface = true;
			_IPAddress = false;
			_IPPort = false;
			_MACAddress = false;
			_MultiDevice = false;
			_Parity = true;
			_Permission = false;
			_PortNumber = true;
			_Prefix = true;
			_ServerId = true;
			_ServerName = true;
			_ServerType = true;
			_Started = true;
			_StartTime = false;
			_StopBit = true;
			_Suffix = true;
			_SupportedInterfaces = true;
			_TerminatorKey = true;
			_UseEnter = true;
			_UseExtraSymbols = true;
			_UsePrefixes = true;
			_UseSuffixes = true;
			_UseTerminatorKey = true;
			_UsePredictorKey = true;
			_PredictorKey = true;
			_PredictorKeyCount = true;
			_TerminatorKeyCount = true;
			_SymbolFilterType = true;
			_StringStartIndex = true;
			_StringLengthOut = true;
			_ReplacementString = true;
			_ReplacingString = true;
			_RequestInterval = true;

			SupportedInterfaces = new List<Interfaces>
				{
					Interfaces.Serial,
					Interfaces.USBHook,
					Interfaces.WinHook
				};

			// Interface is read in the constructor, so this default depends on the value it holds
			// at construction time.
			switch (Interface)
			{
				case Interfaces.Serial:
					DefaultRequestInterval = 250;
					break;
				case Interfaces.USBHook:
					DefaultRequestInterval = 50;
					break;
				case Interfaces.WinHook:
					DefaultRequestInterval = 500;
					break;
				default:
					DefaultRequestInterval = 250;
					break;
			}

			MultiDevice = false;
			WarehouseRequired = false;

			AssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString();

			// The Warehouse Pro Light install enables the <Client>, <User> and <CHRn> placeholders
			// read from its LiteApp.config; without it they are removed.
			Microsoft.Win32.RegistryKey WarehouseLightKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Telbebex\Warehouse Pro Light");
			if (WarehouseLightKey != null)
			{
				_useLightPrefixes = true;
				string whLightIniPath = WarehouseLightKey.GetValue("Install Path", @"C:\").ToString() + "LiteApp.config";
				WarehouseLightKey.Close();
				_whLightIni = new IniFile(whLightIniPath);
			}
			else
			{
				_useLightPrefixes = false;
			}

			prefixKeys = new List<Keys>();
			suffixKeys = new List<Keys>();

			prefixSleeps = new List<int>();
			suffixSleeps = new List<int>();

			KC = new KeysConverter();
		}

		public override void StartWorking()
		{
			_keyboardInput = new KeyboardInput();

			KC = new KeysConverter();

			_scanTimer = new Timer();
			_scanKeyboard = new Timer();

			_scanTimer.Tick += ScanPacketTick;
			_scanKeyboard.Tick += ScanPacketKeyboard;

			switch (Interface)
			{
				case Interfaces.Serial:
					_port = new SerialPort();
					_scanTimer.Interval = RequestInterval;
					StartWorking("COM" + PortNumber, BaudRate, Parity, DataBits, StopBit, RequestInterval);
					break;
				case Interfaces.USBHook:
					_scanKeyboard.Interval = RequestInterval;
					StartWorkingHook();
					break;
				case Interfaces.WinHook:
					_scanKeyboard.Interval = RequestInterval;
					StartWorkingHook();
					break;
			}
		}

		void m_KeyPressed(object sender, RawInput.InputDevice.KeyControlEventArgs e)
		{
			_received += e.Keyboard.vKey;
		}

		private void StartWorking(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, int requestInterval)
		{
			GC.Collect();
			try
			{
				if (!Started)
				{
					base.StartWorking();
					_port.PortName = portName;
					_port.BaudRate = baudRate;
					_port.Parity = parity;
					_port.DataBits = dataBits;
					_port.StopBits = stopBits;
					_port.ReadTimeout = 10000;
					_port.WriteTimeout = 10000;

					_port.Open();
					// Drops bytes left over from before the open so a stale partial scan is not
					// sent.
					_port.DiscardInBuffer();
					_port.DiscardOutBuffer();
					_port.DataReceived += PortDataReceived;

					_scanTimer.Start();

					Started = true;
					Logger.RegisterMessage(this, "Started");
				}
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(this, ex);
			}
			// Runs on success and on failure: a port that did not open, whether it threw or not,
			// shows the message and is stopped.
			if (_port.IsOpen) return;
			MessageBox.Show(
				String.Format(GlobalData.TranslateManager.Localize("Port {0} is busy or not exists!"), _port.PortName));
			StopWorking();
		}

		//Hook USB and pc48
		private void StartWorkingHook()
		{
			GC.Collect();
			try
			{
				if (!Started)
				{
					base.StartWorking();
					keyboardHook = true;
					recentKeys = new List<byte>();
					_scanKeyboard.Start();
					StartHook();

					Started = true;
					Logger.RegisterMessage(this, "Started");
				}
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(this, ex);
				StopWorking();
			}
		}

		private void StartWorkingUSBHook()
		{
			GC.Collect();
			try
			{
				if (!Started)
				{
					base.StartWorking();
					recentKeys = new List<byte>();
					_scanKeyboard.Start();
					StartHook();

					Started = true;
					Logger.RegisterMessage(this, "Started");
				}
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(this, ex);
				StopWorking();
			}
		}

		public override void StopWorking()
		{
			try
			{
				if (Started)
				{
					base.StopWorking();
					Started = false;
					if (_port != null)
					{
						_port.DiscardInBuffer();
						_port.Close();
					}
					_scanTimer.Stop();

					// The serial path never sets keyboardHook, so the hook is removed only for the
					// hook interfaces.
					if (keyboardHook)
					{
						keyboardHook = false;
						_scanKeyboard.Stop();

						StopHook();
					}

					Logger.RegisterMessage(this, "Stopped");
				}
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(this, ex);
			}
			GC.Collect();
		}

		#endregion

		#region // Serial port //

		private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// Reads at most 1024 bytes per event; any remaining bytes raise further DataReceived
			// events. Each byte is taken as one char.
			if (_port.BytesToRead == 0) return;
			var buffer = new byte[1024];
			int count = _port.Read(buffer, 0, buffer.Length);
			lock (_receivedLock)
			{
				for (int i = 0; i < count; i++)
				{
					_received += FilteredSymbol((char)buffer[i]);
				}
			}
		}

		private void ScanPacketTick(object sender, EventArgs e)
		{
			// Whatever was gathered since the last tick is taken and the buffer cleared at once,
			// then sent as one packet; bytes that come while it is typed wait for the next tick.
			string received;
			lock (_receivedLock)
			{
				received = _received;
				_received = "";
			}
			if (!String.IsNullOrEmpty(received))
				SetTextToActiveControl(received);
		}

		private void ScanPacketKeyboard(object sender, EventArgs e)
		{
			if (stopKeyboardScan) return;

			// Five characters or fewer, gathered before the timer fires, count as normal typing
			// rather than a scan. The held key codes are replayed with the hook off, so they reach
			// the window and are not captured a second time.
			if (_received.Length > 5)
			{
				string received = _received;
				_received = "";
				recentKeys.Clear();
				SetTextToActiveControl(received);
			}
			else
			{
				StopHook();
				foreach (var button in recentKeys)
					_keyboardInput.PressKey(button);
				StartHook();
			}
			recentKeys.Clear();
			_received = "";
			stringBuffer = "";
		}

		#endregion

		#region // Methods //

		private string FilteredSymbol(char chr)
		{
			stringBuffer += chr;
			string sym = "";
			switch (SymbolFilterType)
			{
				case SymbolFilterTypes.None:
					sym += chr;
					break;
				case SymbolFilterTypes.Alpha:
					if (char.IsLetter(chr))
						sym += chr;
					break;
				case SymbolFilterTypes.Numeric:
					if (char.IsDigit(chr))
						sym += chr;
					break;
				case SymbolFilterTypes.AlphaNumeric:
					if (char.IsLetterOrDigit(chr))
						sym += chr;
					break;
				case SymbolFilterTypes.PrintableCharacters:
					if (char.IsSymbol(chr) || char.IsLetterOrDigit(chr) || char.IsPunctuation(chr) || char.IsSeparator(chr))
						sym += chr;
					break;
				default:
					break;
			}

			return sym;
		}

		private void GetSpecialSymbols()
		{
			replacingString = ReplacingString == "<Default>" ? "" : ReplacingString;
			replacementString = ReplacementString == "<Default>" ? "" : ReplacementString;

			prefixKeys.Clear();
			suffixKeys.Clear();

			prefixSleeps.Clear();
			suffixSleeps.Clear();

			if (UsePrefixes)
			{
				prefix = Prefix;

				#region // Clients & Users //

				// The check uses Prefix but the Replace works on prefix, so every placeholder is
				// replaced in a single call.
				if (Prefix.Contains("<Client>"))
				{
					prefix = _useLightPrefixes
						? prefix.Replace("<Client>", _whLightIni.IniReadValue("PrefixClients", "Value"))
						: prefix.Replace("<Client>", "");
				}

				if (Prefix.Contains("<User>"))
				{
					prefix = _useLightPrefixes
						? prefix.Replace("<User>", _whLightIni.IniReadValue("PrefixUsers", "Value"))
						: prefix.Replace("<User>", "");
				}

				#endregion

				#region // Default //

				// <Default> anywhere in the prefix clears the whole prefix, while in the suffix
				// only the token itself is removed.
				if (prefix.Contains("<Default>"))
				{
					prefix = "";
				}

				#endregion

				#region // CHR //

				if (prefix.Contains("<CHR"))
				{
					if (_useLightPrefixes)
					{
						var myRegEx = new System.Text.RegularExpressions.Regex(@"<CHR(?<code>\d{1,3})>");
						// Each match from the original Prefix replaces only the first remaining
						// <CHRn> in prefix, so codes are applied left to right; "<CHR65><CHR66>"
						// becomes "AB".
						for (var match = myRegEx.Match(Prefix); match.Success; match = match.NextMatch())
						{
							prefix = myRegEx.Replace(prefix, ((char)(Convert.ToInt32(match.Groups["code"].Value))).ToString(), 1);
						}
					}
					else
					{
						prefix = System.Text.RegularExpressions.Regex.Replace(prefix, @"<CHR(?<code>\d{1,3})>", "");
					}
				}
				#endregion

				#region // Key //
				if (prefix.Contains("<Key"))
				{
					do
					{
						// start points just past '<', so the token runs from "Key" to before '>';
						// for "<KeyTab>" length is 6 and the key name is "Tab". Remove then
						// drops length + 2 characters, both brackets included, and puts KeyMark in
						// their place.
						int start = prefix.IndexOf("<Key", 0) + 1;
						int length = prefix.IndexOf(">", start) - start;

						string key = prefix.Substring(start, length).Replace("Key", "");

						try
						{
							prefixKeys.Add((Keys)KC.ConvertFrom(key));

							prefix = prefix.Remove(start - 1, length + 2).Insert(start - 1, KeyMark.ToString());
						}
						catch (Exception)
						{
							// A name that KeysConverter cannot read adds no key, so its token is
							// dropped without a mark.
							prefix = prefix.Remove(start - 1, length + 2);
						}
					} while (prefix.Contains("<Key"));
				}
				#endregion

				#region // Sleep //

				if (prefix.Contains("<Sleep"))
				{
					do
					{
						int start = prefix.IndexOf("<Sleep", 0) + 1;
						int length = prefix.IndexOf(">", start) - start;

						// A non-numeric sleep such as "<SleepX>" waits 0.
						int sleepTime;
						Int32.TryParse(prefix.Substring(start, length).Replace("Sleep", ""), out sleepTime);

						try
						{
							prefixSleeps.Add(sleepTime);

							prefix = prefix.Remove(start - 1, length + 2).Insert(start - 1, SleepMark.ToString());
						}
						catch (Exception)
						{
							prefix = prefix.Remove(start - 1, length + 2).Insert(start - 1, SleepMark.ToString());
						}
					} while (prefix.Contains("<Sleep"));
				}
				#endregion

				int indexKeys = 0;
				int indexSleeps = 0;

				var keys = new List<Keys>();
				var sleeps = new List<Int32>();

				// Rebuilds the key and sleep lists so that entry i matches character i of the
				// prefix. For "A<KeyTab><Sleep5>" the prefix becomes "A", KeyMark, SleepMark; keys
				// become None, Tab, None, and sleeps become 0, 0, 5.
				foreach (var p in prefix)
				{
					switch (p)
					{
						case KeyMark:
							// Markers are consumed in the order they appear, which matches the
							// order the Key loop added them, because both scan from the start of
							// the string.
							keys.Add(prefixKeys[indexKeys]);
							sleeps.Add(0);
							indexKeys++;
							break;
						case SleepMark:
							keys.Add(Keys.None);
							sleeps.Add(prefixSleeps[indexSleeps]);
							indexSleeps++;
							break;
						default:    // Any symbol
							keys.Add(Keys.None);
							sleeps.Add(0);
							break;
					}
				}

				prefixKeys = keys;
				prefixSleeps = sleeps;
			}
			else
			{
				prefix = "";
			}

			if (UseSuffixes)
			{
				suffix = Suffix;

				#region // Default //

				if (suffix.Contains("<Default>"))
				{
					suffix = suffix.Replace("<Default>", "");
				}

				#endregion

				#region // CHR //

				if (suffix.Contains("<CHR"))
				{
					if (_useLightPrefixes)
					{
						var myRegEx = new System.Text.RegularExpressions.Regex(@"<CHR(?<code>\d{1,3})>");
						for (var match = myRegEx.Match(suffix); match.Success; match = match.NextMatch())
						{
							suffix = myRegEx.Replace(suffix, ((char)(Convert.ToInt32(match.Groups["code"].Value))).ToString(), 1);
						}
					}
					else
					{
						suffix = System.Text.RegularExpressions.Regex.Replace(suffix, @"<CHR(?<code>\d{1,3})>", "");
					}
				}
				#endregion

				#region // Key //

				if (suffix.Contains("<Key"))
				{
					do
					{
						int start = suffix.IndexOf("<Key", 0) + 1;
						int length = suffix.IndexOf(">", start) - start;

						string key = suffix.Substring(start, length).Replace("Key", "");

						try
						{
							suffixKeys.Add((Keys)KC.ConvertFrom(key));

							suffix = suffix.Remove(start - 1, length + 2).Insert(start - 1, KeyMark.ToString());
						}
						catch (Exception)
						{
							suffix = suffix.Remove(start - 1, length + 2);
						}
					} while (suffix.Contains("<Key"));
				}
				#endregion

				#region // Sleep //

				if (suffix.Contains("<Sleep"))
				{
					do
					{
						int start = suffix.IndexOf("<Sleep", 0) + 1;
						int length = suffix.IndexOf(">", start) - start;

						int sleepTime;
						Int32.TryParse(suffix.Substring(start, length).Replace("Sleep", ""), out sleepTime);

						try
						{
							suffixSleeps.Add(sleepTime);

							suffix = suffix.Remove(start - 1, length + 2).Insert(start - 1, SleepMark.ToString());
						}
						catch (Exception)
						{
							suffix = suffix.Remove(start - 1, length + 2).Insert(start - 1, SleepMark.ToString());
						}
					} while (suffix.Contains("<Sleep"));
				}
				#endregion

				int indexKeys = 0;
				int indexSleeps = 0;
				var keys = new List<Keys>();
				var sleeps = new List<Int32>();

				foreach (char s in suffix)
				{
					switch (s)
					{
						case KeyMark:
							keys.Add(suffixKeys[indexKeys]);
							sleeps.Add(0);
							indexKeys++;
							break;
						case SleepMark:
							keys.Add(Keys.None);
							sleeps.Add(suffixSleeps[indexSleeps]);
							indexSleeps++;
							break;
						default:    // Any symbol
							keys.Add(Keys.None);
							sleeps.Add(0);
							break;
					}
				}

				suffixKeys = keys;
				suffixSleeps = sleeps;
			}
			else
			{
				suffix = "";
			}

		}

		private void SetTextToActiveControl(string text)
		{
			if (text.Length < 1) return;

			if (Interface == Interfaces.WinHook)
			{
				// In WinHook mode the text is a run of key names, e.g.
				// "LMenuNumPad6NumPad5LMenuNumPad6NumPad6"; dropping "NumPad" and turning "LMenu"
				// into char 2 splits it into "", "65", "66", giving 'A' and 'B'. Element 0 is
				// whatever came before the first LMenu and is skipped.
				string[] groups = text.Replace("NumPad", "").Replace("Return", "").Replace("LMenu", Convert.ToChar(2).ToString()).Split(Convert.ToChar(2));

				text = text.Replace("LMenu", "").Replace("NumPad", "").Replace("Return", "");
				// Split always returns at least one element, so the array length is zero or more;
				// text with no LMenu gives an empty array and the method returns below.
				char[] symbolsArray = new char[groups.Length - 1];
				for (int i = 0; i < symbolsArray.Length; i++)
				{
					byte code;
					// A group that is not a number from 0 to 255 leaves that slot as char 0, which
					// is still passed through the filter.
					if (byte.TryParse(groups[i + 1], out code))
						symbolsArray[i] = (char) code;
				}
				
				text = "";
				for (int i = 0; i < symbolsArray.Length; i++)
				{
					text += FilteredSymbol(symbolsArray[i]);
				}
			}

			if (text.Length < 1) return;

			replacingString = ReplacingString == "<Default>" ? "" : ReplacingString;
			replacementString = ReplacementString == "<Default>" ? "" : ReplacementString;

			if (replacementString.Length > 0)
			{
				// The whole text is lowercased before the replace whenever a replacement string is
				// set, so the output loses its original case.
				text = text.ToLower().Replace(replacementString.ToLower(), replacingString);
			}

			if (text.Length < 1) return;

			// StartIndex counts from 1: with 3, "ABCDE" becomes "CDE". Text shorter than the index
			// becomes empty and nothing is sent.
			if (StringStartIndex > 0)
				text = text.Length >= StringStartIndex ? text.Substring(StringStartIndex - 1) : "";


			if (text.Length < 1) return;

			// Keeps the first StringLengthOut characters; shorter text becomes empty, so nothing
			// is sent.
			if (StringLengthOut > 0)
				text = text.Length >= StringLengthOut ? text.Substring(0, StringLengthOut) : "";


			if (text.Length < 1) return;

			// The hook is taken off while keys are sent, otherwise the typed output would be
			// captured again as new input; it is put back at the end.
			if (keyboardHook) StopHook();

			// predictor key
			if (UsePredictorKey && PredictorKey != Keys.None)
			{
				for (int i = 0; i < PredictorKeyCount; i++)
				{
					_keyboardInput.PressKey(PredictorKey);
				}
			}

			// prefix
			if (UseExtraSymbols)
			{
				GetSpecialSymbols();
				((System.Collections.IEnumerator)prefixKeys.GetEnumerator()).Reset();

				for (int _p = 0; _p < prefix.Length; _p++)
				{
					switch (prefix[_p])
					{
						case KeyMark:
							if (prefixKeys.Count > 0)
							{
								// The index here is the position in the prefix string, not a key
								// counter; GetSpecialSymbols rebuilds prefixKeys with one entry
								// per prefix character so that this lookup lines up.
								_keyboardInput.PressKey(prefixKeys[_p]);
							}
							break;
						case SleepMark:
							if (prefixSleeps.Count > 0)
							{
								// Sleep values are in tens of milliseconds: <Sleep5> waits 50 ms,
								// on top of the 10 ms pause taken after every prefix character.
								System.Threading.Thread.Sleep(prefixSleeps[_p] * 10);
							}
							break;
						default:
							KBDEmul(prefix[_p]);
							break;
					}

					System.Threading.Thread.Sleep(10);
				}
			}

			for (int i = 0; i < text.Length; i++)
			{
				KBDEmul(text[i]);
			}

			// suffix
			if (UseExtraSymbols)
			{
				((System.Collections.IEnumerator)suffixKeys.GetEnumerator()).Reset();

				for (int _s = 0; _s < suffix.Length; _s++)
				{
					switch (suffix[_s])
					{
						case KeyMark:
							if (suffixKeys.Count > 0)
							{
								// Indexed by position in the suffix string; suffixKeys has one
								// entry per suffix character after GetSpecialSymbols.
								_keyboardInput.PressKey(suffixKeys[_s]);
							}
							break;
						case SleepMark:
							if (suffixSleeps.Count > 0)
							{
								System.Threading.Thread.Sleep(suffixSleeps[_s] * 10);
							}
							break;
						default:
							KBDEmul(suffix[_s]);
							break;
					}

					System.Threading.Thread.Sleep(10);
				}
			}

			// special key
			if (UseTerminatorKey && TerminatorKey != Keys.None)
			{
				for (int i = 0; i < TerminatorKeyCount; i++)
				{
					_keyboardInput.PressKey(TerminatorKey);
				}
			}

			// key Enter
			if (UseEnter)
			{
				_keyboardInput.PressKey(Keys.Enter);
			}

			if (keyboardHook) StartHook();
		}

		private void KBDEmul(char charToPress)
		{
			string letter = charToPress.ToString().ToUpper();

			try
			{
				// KeysConverter maps a character such as "A" or "5" to a key; characters it cannot
				// convert are sent as text through ActiveWindowTextManager.
				Keys key = (Keys)KC.ConvertFrom(letter);
				_keyboardInput.PressKey(key);
			}
			catch (Exception)
			{
				System.Threading.Thread.Sleep(20);
				ActiveWindowTextManager.SetText(letter);
			}
		}

		private void SetTextToActiveControlKeyboard(string text)
		{
			ActiveWindowTextManager.SetText(text);
		}


		#endregion

		#region // Hooks //

		private void HookManager_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Restarting the timer on each key means it fires only after a pause of
			// RequestInterval ms, so one burst of scanner keys is taken as one packet.
			_scanKeyboard.Stop();
			e.Handled = true;
			_received += FilteredSymbol(e.KeyChar);
			_scanKeyboard.Start();
		}

		private void HookManager_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Modifiers:
				case Keys.None:
				case Keys.LButton:
				case Keys.RButton:
				case Keys.Cancel:
				case Keys.MButton:
				case Keys.XButton1:
				case Keys.XButton2:
				case Keys.LineFeed:
				case Keys.Clear:
				case Keys.ShiftKey:
				case Keys.Menu:
				case Keys.Pause:
				case Keys.Capital:
				case Keys.KanaMode:
				case Keys.JunjaMode:
				case Keys.FinalMode:
				case Keys.HanjaMode:
				case Keys.IMEConvert:
				case Keys.IMENonconvert:
				case Keys.IMEAccept:
				case Keys.IMEModeChange:
				case Keys.Prior:
				case Keys.Next:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Select:
				case Keys.Print:
				case Keys.Execute:
				case Keys.Snapshot:
				case Keys.Insert:
				case Keys.Delete:
				case Keys.Help:
				case Keys.LWin:
				case Keys.RWin:
				case Keys.Apps:
				case Keys.Sleep:
				case Keys.F1:
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
				case Keys.F5:
				case Keys.F6:
				case Keys.F7:
				case Keys.F8:
				case Keys.F9:
				case Keys.F10:
				case Keys.F11:
				case Keys.F12:
				case Keys.F13:
				case Keys.F14:
				case Keys.F15:
				case Keys.F16:
				case Keys.F17:
				case Keys.F18:
				case Keys.F19:
				case Keys.F20:
				case Keys.F21:
				case Keys.F22:
				case Keys.F23:
				case Keys.F24:
				case Keys.NumLock:
				case Keys.Scroll:
				case Keys.LShiftKey:
				case Keys.RShiftKey:
				case Keys.LControlKey:
				case Keys.RControlKey:
				case Keys.RMenu:
				case Keys.BrowserBack:
				case Keys.BrowserForward:
				case Keys.BrowserRefresh:
				case Keys.BrowserStop:
				case Keys.BrowserSearch:
				case Keys.BrowserFavorites:
				case Keys.BrowserHome:
				case Keys.VolumeMute:
				case Keys.VolumeDown:
				case Keys.VolumeUp:
				case Keys.MediaNextTrack:
				case Keys.MediaPreviousTrack:
				case Keys.MediaStop:
				case Keys.MediaPlayPause:
				case Keys.LaunchMail:
				case Keys.SelectMedia:
				case Keys.LaunchApplication1:
				case Keys.LaunchApplication2:
				case Keys.ProcessKey:
				case Keys.Packet:
				case Keys.Attn:
				case Keys.Crsel:
				case Keys.Exsel:
				case Keys.EraseEof:
				case Keys.Play:
				case Keys.Zoom:
				case Keys.NoName:
				case Keys.Pa1:
				case Keys.OemClear:
					return;
				case Keys.KeyCode:
				case Keys.Shift:
					return;
				case Keys.Control:
					return;
				case Keys.Alt:
					return;
				case Keys.NumPad0:
				case Keys.NumPad1:
				case Keys.NumPad2:
				case Keys.NumPad3:
				case Keys.NumPad4:
				case Keys.NumPad5:
				case Keys.NumPad6:
				case Keys.NumPad7:
				case Keys.NumPad8:
				case Keys.NumPad9:
				case Keys.LMenu:
					// Numpad digits and Left Alt make up Alt+code entry. In WinHook mode their
					// names are gathered as text and decoded later in SetTextToActiveControl.
					e.SuppressKeyPress = true;
					if (Interface == Interfaces.WinHook)
						_received += e.KeyCode;
					else
						recentKeys.Add((byte)e.KeyCode);
					return;
			}

			// Any other key is held back from the window and kept so it can be replayed if the
			// burst turns out too short to be a scan.
			e.SuppressKeyPress = true;
			recentKeys.Add((byte)e.KeyCode);
		}

		private void StartHook()
		{
			HookManager.KeyPress += HookManager_KeyPress;
			HookManager.KeyDown += HookManager_KeyDown;
		}

		private void StopHook()
		{
			HookManager.KeyPress -= HookManager_KeyPress;
			HookManager.KeyDown -= HookManager_KeyDown;
		}

		#endregion

		#region // ToString() //

		public override string ToString()
		{
			return SERVER_TYPE_NAME;
		}

		#endregion
	}
}
