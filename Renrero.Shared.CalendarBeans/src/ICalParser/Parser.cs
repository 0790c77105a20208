using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Renrero.Shared.CalendarBeans.ICalParser
{
	/// <summary>
	/// Reads iCalendar text (RFC 2445): unfolds the content lines, splits each into name, parameters and value,
	/// checks that components nest (BEGIN/END) inside one VCALENDAR, and hands components and properties to
	/// the emitter. Malformed text throws a FormatException naming the line.
	/// </summary>
	public class Parser
	{
		private TextReader reader;
		private RDFStreamEmitter emitter;

		public Parser(TextReader _reader, RDFStreamEmitter _emitter)
		{
			reader = _reader;
			emitter = _emitter;
		}

		public void Parse()
		{
			ArrayList lines = new ArrayList();
			string l;
			while ((l = reader.ReadLine()) != null)
			{
				if (l.Length > 0 && (l[0] == ' ' || l[0] == '\t') && lines.Count > 0)
					lines[lines.Count - 1] = (string)lines[lines.Count - 1] + l.Substring(1);
				else if (l.Trim().Length > 0)
					lines.Add(l);
			}
			Stack open = new Stack();
			bool calendar = false;
			for (int n = 0; n < lines.Count; n++)
			{
				string line = (string)lines[n];
				string name;
				Hashtable parameters = new Hashtable();
				string value = Split(line, parameters, out name);
				if (value == null || name.Length == 0)
					throw new FormatException("iCalendar line " + (n + 1) + " is not NAME[;PARAM=VALUE]:VALUE: " + line);
				if (name == "BEGIN")
				{
					string component = value.Trim().ToUpper();
					if (open.Count == 0 && (calendar || component != "VCALENDAR"))
						throw new FormatException("iCalendar line " + (n + 1) + ": expected BEGIN:VCALENDAR, found " + line);
					calendar = true;
					open.Push(component);
					emitter.BeginComponent(component);
				}
				else if (name == "END")
				{
					if (open.Count == 0 || (string)open.Peek() != value.Trim().ToUpper())
						throw new FormatException("iCalendar line " + (n + 1) + ": " + line + " closes no open component");
					emitter.EndComponent((string)open.Pop());
				}
				else if (open.Count == 0)
				{
					throw new FormatException("iCalendar line " + (n + 1) + " stands outside BEGIN:VCALENDAR: " + line);
				}
				else
				{
					emitter.Property(name, parameters, value);
				}
			}
			if (!calendar || open.Count > 0)
				throw new FormatException("iCalendar text ends without END:" + (open.Count > 0 ? (string)open.Peek() : "VCALENDAR"));
			emitter.Done();
		}

		/// <summary>
		/// Splits a content line; returns the value, or null when the line has no ':' outside quotes.
		/// Names and parameter names are upper-cased; parameter values lose their quotes.
		/// </summary>
		private static string Split(string line, Hashtable parameters, out string name)
		{
			name = null;
			int start = 0;
			string param = null;
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '"')
					quoted = !quoted;
				else if (quoted)
					continue;
				else if (c == '=' && name != null && param == null)
				{
					param = line.Substring(start, i - start).Trim().ToUpper();
					start = i + 1;
				}
				else if (c == ';' || c == ':')
				{
					string part = line.Substring(start, i - start);
					if (name == null)
						name = part.Trim().ToUpper();
					else if (param != null)
						parameters[param] = part.Trim('"');
					param = null;
					start = i + 1;
					if (c == ':')
						return line.Substring(start);
				}
			}
			return null;
		}
	}
}
