// Stand-in for DigeratiTech's IniFile (DigeratiTech.Utilities.IniFile): reads a key of a [section] of an
// .ini file, such as the URL of an Internet shortcut (.url).
using System;
using System.IO;

namespace DigeratiTech.Utilities
{
	public class IniFile
	{
		private string path;

		public IniFile(string path)
		{
			this.path = path;
		}

		/// <summary>The value of key in section, or "" when the file, the section or the key is missing.</summary>
		public string IniReadValue(string section, string key)
		{
			if (!File.Exists(path))
				return "";
			string current = null;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					current = line.Substring(1, line.Length - 2).Trim();
				else if (current != null && string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
				{
					int eq = line.IndexOf('=');
					if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
						return line.Substring(eq + 1).Trim();
				}
			}
			return "";
		}
	}
}
