// Stands in for SerialReader.Hook, the Windows keyboard hooks and input calls of the SerialReader
// plug-in (a global keyboard hook, raw input from USB readers, and typing into the active window
// through the Windows API), which this machine lacks. Nothing here hooks the keyboard, so the hook
// events are never raised; the keys and texts the plug-in sends to the active window are recorded
// in KeyboardInput.Sent, in order, and printed on the console.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SerialReader.Hook
{
	public static class HookManager
	{
		public static event KeyPressEventHandler KeyPress;
		public static event KeyEventHandler KeyDown;
	}

	public class KeyboardInput
	{
		/// <summary>
		/// What was sent: "Key X" for each key pressed, "Text Y" for each text set.
		/// </summary>
		public static readonly List<string> Sent = new List<string>();

		public void PressKey(Keys key)
		{
			Record("Key " + key);
		}

		public void PressKey(byte key)
		{
			PressKey((Keys)key);
		}

		internal static void Record(string sent)
		{
			lock (Sent)
				Sent.Add(sent);
			Console.WriteLine("SerialReader.Hook: " + sent);
		}
	}

	public static class ActiveWindowTextManager
	{
		public static void SetText(string text)
		{
			KeyboardInput.Record("Text " + text);
		}
	}

	public class RawInput
	{
		public class InputDevice
		{
			public class KeyControlEventArgs : EventArgs
			{
				public DeviceInfo Keyboard;
			}

			public class DeviceInfo
			{
				public string vKey;
			}
		}
	}
}
