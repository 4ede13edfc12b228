using System;
using System.IO;

namespace JalreTia
{
	/// <summary>
	/// Reads values from an INI file ("[Section]" lines followed by "Key=Value" lines).
	/// </summary>
	public class IniFile
	{
		private readonly string path;

		public IniFile(string iniPath)
		{
			path = iniPath;
		}

		/// <summary>
		/// Returns "" when the file, the section or the key is missing.
		/// </summary>
		public string IniReadValue(string section, string key)
		{
			if (!File.Exists(path))
				return "";
			string current = "";
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					current = line.Substring(1, line.Length - 2).Trim();
				else if (String.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
				{
					string[] pair = line.Split(new[] { '=' }, 2);
					if (String.Equals(pair[0].Trim(), key, StringComparison.OrdinalIgnoreCase))
						return pair[1].Trim();
				}
			}
			return "";
		}
	}
}
