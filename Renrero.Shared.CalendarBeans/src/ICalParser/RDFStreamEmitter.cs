using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Renrero.Shared.CalendarBeans.ICalParser
{
	/// <summary>
	/// Writes what the Parser reads as RDF/XML in the W3C iCalendar vocabulary (http://www.w3.org/2002/12/cal/ical#):
	/// each component is a typed node (ical:Vcalendar, and ical:Vevent and the others under ical:component);
	/// a property is an element named in lower camel case (RECURRENCE-ID is ical:recurrenceId, X-WR-CALNAME is
	/// the prod_apple namespace's wrCalname). Dates become a node holding ical:date (yyyy-MM-dd) or ical:dateTime
	/// (yyyy-MM-ddTHH:mm:ss, Z kept) and ical:tzid; a recurrence rule a node holding its parts (ical:freq,
	/// ical:until, ...); an organizer or attendee a node holding ical:calAddress and its parameters (ical:cn).
	/// Other values are written as they stand in the iCalendar text.
	/// </summary>
	public class RDFStreamEmitter
	{
		private const string Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
		private const string Ical = "http://www.w3.org/2002/12/cal/ical#";
		private const string Apple = "http://www.w3.org/2002/12/cal/prod_apple#";
		private TextWriter writer;
		private XmlWriter xml;

		public RDFStreamEmitter(TextWriter _writer)
		{
			writer = _writer;
		}

		public void BeginComponent(string name)
		{
			if (xml == null)
			{
				writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.OmitXmlDeclaration = true;
				xml = XmlWriter.Create(writer, settings);
				xml.WriteStartElement("rdf", "RDF", Rdf);
				xml.WriteAttributeString("xmlns", "ical", null, Ical);
				xml.WriteAttributeString("xmlns", "x", null, Apple);
			}
			else
			{
				xml.WriteStartElement("ical", "component", Ical);
			}
			xml.WriteStartElement("ical", name.Substring(0, 1) + name.Substring(1).ToLower(), Ical);
		}

		public void EndComponent(string name)
		{
			xml.WriteEndElement();
			if (name != "VCALENDAR")
				xml.WriteEndElement();
		}

		public void Property(string name, Hashtable parameters, string value)
		{
			switch (name)
			{
				case "DTSTART":
				case "DTEND":
				case "DTSTAMP":
				case "DUE":
				case "EXDATE":
				case "RDATE":
				case "CREATED":
				case "LAST-MODIFIED":
				case "COMPLETED":
					foreach (string v in value.Split(','))
					{
						Start(name);
						Literal(IsoDate(v).Length == 10 ? "date" : "dateTime", IsoDate(v));
						if (parameters["TZID"] != null)
							Literal("tzid", (string)parameters["TZID"]);
						xml.WriteEndElement();
					}
					break;
				case "RECURRENCE-ID":
					Literal(name, IsoDate(value));
					break;
				case "RRULE":
				case "EXRULE":
					Start(name);
					foreach (string part in value.Split(';'))
					{
						int eq = part.IndexOf('=');
						if (eq > 0)
							Literal(part.Substring(0, eq), part.Substring(0, eq).ToUpper() == "UNTIL" ? IsoDate(part.Substring(eq + 1)) : part.Substring(eq + 1));
					}
					xml.WriteEndElement();
					break;
				case "ORGANIZER":
				case "ATTENDEE":
					Start(name);
					Literal("calAddress", value);
					foreach (DictionaryEntry p in parameters)
						Literal((string)p.Key, (string)p.Value);
					xml.WriteEndElement();
					break;
				default:
					Literal(name, value);
					break;
			}
		}

		public void Done()
		{
			xml.WriteEndElement();
			xml.Flush();
		}

		/// <summary>Opens the element for an iCalendar name, and a node for its parts.</summary>
		private void Start(string name)
		{
			bool x = name.StartsWith("X-");
			xml.WriteStartElement(x ? "x" : "ical", Camel(x ? name.Substring(2) : name), x ? Apple : Ical);
			xml.WriteAttributeString("rdf", "parseType", Rdf, "Resource");
		}

		private void Literal(string name, string value)
		{
			bool x = name.StartsWith("X-");
			xml.WriteElementString(x ? "x" : "ical", Camel(x ? name.Substring(2) : name), x ? Apple : Ical, value);
		}

		/// <summary>"RECURRENCE-ID" gives "recurrenceId", a name in mixed case stays; a name that would not start with a letter gets an x in front.</summary>
		private static string Camel(string name)
		{
			StringBuilder sb = new StringBuilder();
			bool up = false;
			foreach (char c in name == name.ToUpper() ? name.ToLower() : name)
			{
				if (c == '-' || c == '_')
					up = sb.Length > 0;
				else if (char.IsLetterOrDigit(c))
				{
					sb.Append(up ? char.ToUpper(c) : c);
					up = false;
				}
			}
			if (sb.Length == 0 || !char.IsLetter(sb[0]))
				sb.Insert(0, 'x');
			return sb.ToString();
		}

		/// <summary>"20040604" gives "2004-06-04", "20040604T090000Z" gives "2004-06-04T09:00:00Z"; other text stays.</summary>
		private static string IsoDate(string v)
		{
			Match m = Regex.Match(v.Trim(), @"^(\d{4})(\d{2})(\d{2})(T(\d{2})(\d{2})(\d{2})(Z?))?$");
			if (!m.Success)
				return v.Trim();
			string date = m.Groups[1].Value + "-" + m.Groups[2].Value + "-" + m.Groups[3].Value;
			if (m.Groups[4].Success)
				date += "T" + m.Groups[5].Value + ":" + m.Groups[6].Value + ":" + m.Groups[7].Value + m.Groups[8].Value;
			return date;
		}
	}
}
