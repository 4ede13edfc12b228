using System;
using System.IO;

namespace JalreTia.Managers
{
	/// <summary>
	/// Writes the program's log, JalreTia.log in the program's working folder: one line per
	/// message with the time and the sender.
	/// </summary>
	public class Logger
	{
		private static Logger m_Logger;
		private static readonly object sync = new object();
		private string path = "JalreTia.log";

		public static Logger Instance()
		{
			if (m_Logger == null)
				m_Logger = new Logger();
			m_Logger.path = (GlobalData.AppWorkingFolder ?? "") + "JalreTia.log";
			return m_Logger;
		}

		public static void RegisterMessage(object sender, Exception ex)
		{
			RegisterMessage(sender, ex.ToString());
		}

		public static void RegisterMessage(object sender, string message)
		{
			string path = m_Logger == null ? "JalreTia.log" : m_Logger.path;
			lock (sync)
				File.AppendAllText(path, String.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, sender, message, Environment.NewLine));
		}
	}
}
