using System;
using System.Text;

namespace Renrero.Shared.CalendarBeans.ICalParser
{
	/// <summary>
	/// iCalendar text helpers: escaping of TEXT values and folding of long content lines (RFC 2445 4.3.11, 4.1).
	/// </summary>
	public class ICalUtil
	{
		private ICalUtil() { }

		/// <summary>Escapes a TEXT value: backslash, semicolon and comma get a backslash, a line break becomes \n.</summary>
		public static string Quote(string s)
		{
			if (s == null)
				return "";
			return s.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
		}

		/// <summary>Undoes Quote: \n or \N becomes a line break, any other escaped character stands for itself.</summary>
		public static string Unquote(string s)
		{
			if (s == null || s.IndexOf('\\') < 0)
				return s;
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					if (c == 'n' || c == 'N')
					{
						sb.Append(Environment.NewLine);
						continue;
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>Folds every content line longer than 75 characters into a line and continuation lines that start with a space.</summary>
		public static string FoldLines(StringBuilder ical)
		{
			StringBuilder sb = new StringBuilder(ical.Length);
			foreach (string line in ical.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None))
			{
				if (sb.Length > 0)
					sb.Append("\r\n");
				string rest = line;
				int width = 75;
				while (rest.Length > width)
				{
					sb.Append(rest, 0, width).Append("\r\n ");
					rest = rest.Substring(width);
					width = 74;
				}
				sb.Append(rest);
			}
			return sb.ToString();
		}
	}
}
