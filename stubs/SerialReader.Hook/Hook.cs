// Stands in for SerialReader.Hook, the Windows keyboard hooks of the SerialReader plug-in
// (a global keyboard hook, raw input from USB readers, and typing into the active window through
// the Windows API), which do not exist here. Compile-only placeholder: the events are there but
// nothing raises them yet, and typing throws until a stand-in that works here is written.
using System;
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
		public void PressKey(Keys key)
		{
			throw new NotImplementedException("SerialReader.Hook stand-in: PressKey");
		}

		public void PressKey(byte key)
		{
			PressKey((Keys)key);
		}
	}

	public static class ActiveWindowTextManager
	{
		public static void SetText(string text)
		{
			throw new NotImplementedException("SerialReader.Hook stand-in: SetText");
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
