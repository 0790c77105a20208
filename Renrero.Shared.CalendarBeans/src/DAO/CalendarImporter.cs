/*
 * Imports a calendar from a local path or a URL into an ICCalendarBean. The private ImportCalendar
 * fetches the text and checks its first character. iCalendar text is first turned into RDF by the
 * ICalParser, so both formats are read from one RDF graph by importRDFCalendar. That method sets
 * the calendar-level fields and hands the graph to processAppointments, which builds one
 * appointment per Vevent node and resolves time zones, all-day rules, durations and recurrence.
 * The calendar's TZ is shared state: it is cleared before parsing, and the first non-GMT zone seen
 * becomes the calendar's zone, which later events then take. Failures come back as a
 * CalendarImporterResult, except an HTTP 401, which is thrown.
 */
using System;
using System.Net;
using System.IO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.ICalParser;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.Utilities;
using Renrero.Shared.BaseLayer.Utilities;
using Drive.Rdf;

namespace Renrero.Shared.CalendarBeans.DAO {
	/// <summary>
	/// Every member is static and the constructor is private, so the class is used only through its
	/// static ImportCalendar entry points.
	/// </summary>
	public class CalendarImporter {
		private CalendarImporter()
		{
			///not used
		}

		/// <summary>
		/// Try to parse a date.  If we can't parse it (e.g., due to iCal bug,
		/// 2003-02-31 etc), then lose the date.
		/// </summary>
		protected static System.DateTime LooseParseDateTime(string inString){
			try {
				return System.DateTime.Parse(inString);
			}catch(Exception e){
				Log.WriteLine(LogLevel.WARNING, "Illegal Date format specified: " + inString + ".  Attempting to convert to useable date.\n" + e.Message);
				// Fallback for a day past the end of its month: characters 5-6 are read as the
				// month, the month is incremented, and the day becomes 01. For example,
				// "2005-02-30" becomes "2005-03-01", keeping the text after index 10. Month 12
				// wraps to 01 while the year text is kept as it was.
				try {
					int month = System.Convert.ToInt32(inString.Substring(5, 2));
					month++;
					if(month > 12){ month = 1; }
					string tmp = inString.Substring(0, 5) + month.ToString("D2") + "-01" + inString.Substring(10);
					return System.DateTime.Parse(tmp);
				}catch(Exception exc){
					Log.WriteLine(LogLevel.WARNING, "Couldn't parse the date - borking appointment: " + exc.Message);
				}
				// MaxValue is the failure sentinel: processAppointments compares dtstart and dtend
				// against MaxValue.Date and skips the event.
				return System.DateTime.MaxValue;
			}

		}

		/// <summary>
		/// Fetch bytes from the url, parse the ical/rdf, and populate the
		/// calendar with what was found there.
		/// </summary>
		/// <param name="url">The URL to import from.</param>
		/// <param name="calendar">The calendar to populate.</param>
		/// <returns>The result of the import.</returns>
		public static CalendarImporterResult ImportCalendar(string url, ICCalendarBean calendar) {
			// MinValue means no If-Modified-Since header is sent, so the server returns its copy
			// whatever its age.
			return ImportCalendar(url, calendar, System.DateTime.MinValue);
		}

		/// <summary>
		/// Fetches a calendar as a new calendar named after its address, asking the server only for a copy
		/// changed since modified (MinValue: any copy). A refusal from the server (401, 304) is thrown.
		/// </summary>
		public static ICCalendar ImportCalendar(string url, string userid, string password, System.DateTime modified) {
			ICCalendar calendar = new ICCalendar(Network.CalNameFromURI(url), userid, password);
			CalendarImporterResult result = ImportCalendar(url, calendar, modified);
			// A 304 reply surfaces from GetResponse as a WebException, which the private overload
			// stores rather than throws; here it is rethrown.
			if (result.NestedException is WebException)
				throw result.NestedException;
			return result.Successful ? calendar : null;
		}

		private static CalendarImporterResult ImportCalendar(string url, ICCalendarBean calendar, System.DateTime modified) {
			WebResponse resp = null;
			StreamReader sr = null;
			CalendarImporterResult ret;
			try {
			        // A file that exists here, or a second character of ':' taken as a drive letter
			        // ("C:\cal.ics"), is read as a local file without any network check.
			        if(File.Exists(url) || (url.Length > 2 && url[1] == ':')) {
				    sr = new StreamReader(url);
				}else{
				    if(url.StartsWith("webcal")){
					url = "http" + url.Substring(6);
				    }
				    // The connectivity check is skipped for file URLs, which are read through
				    // WebRequest without a network.
				    if(!url.StartsWith("file") && !Network.Available()){
					return new CalendarImporterResult("You must be connected to load that calendar.");
				    }
				    WebRequest req = WebRequest.Create(url);
				    // The cached copy's time is sent only on HTTP requests, since other WebRequest
				    // types lack IfModifiedSince.
				    if(modified != System.DateTime.MinValue && req is HttpWebRequest){
					((HttpWebRequest)req).IfModifiedSince = modified;
				    }
				    // Credentials are attached only when both the user name and the password are
				    // non-empty.
				    if((calendar).AuthenticationUsername.Length > 0 && (calendar).AuthenticationPassword.Length > 0) {
					req.Credentials = new NetworkCredential((calendar).AuthenticationUsername, (calendar).AuthenticationPassword);
				    }
				    resp = req.GetResponse();
				    sr = new StreamReader(resp.GetResponseStream());
				}
				// Trimming removes leading whitespace, which would otherwise hide the first
				// character used to choose the format.
				StringReader s = new StringReader(sr.ReadToEnd().Trim());
				int c = s.Peek();
				// A leading 'B' or 'b' is taken as iCalendar text (BEGIN:VCALENDAR). Anything
				// else, including empty input, goes to the RDF parser. A null context keeps the
				// calendar from being marked as Subscribed.
				if (c != -1 && char.ToUpper((char)c) == 'B') {
					importICSCalendar(s, null, calendar);
				} else {
					importRDFCalendar(s, null, calendar);
				}
			} catch (WebException ex) {
				if (((ex.Response as HttpWebResponse) != null) && 
				((HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized) {
					// An authorization failure propagates to the caller instead of becoming a
					// failed result.
					throw ex;
				} else {
					ret = new CalendarImporterResult(ex.Message);
					ret.NestedException = ex;
					return ret;
				}
			} catch (Exception ex) {
				Log.WriteLine("Error importing calendar: " + ex.Message);
				ret = new CalendarImporterResult(ex.Message);
				ret.NestedException = ex;
				return ret;
			} finally {
				// The reader is closed before the response on every path, including the early
				// returns.
				if (sr != null) sr.Close();
				if (resp != null) resp.Close();
			}
			// The parameterless result is reached only when parsing raised no exception.
			return new CalendarImporterResult();
		}

		/// <summary>
		/// Converts iCalendar text to RDF/XML held in memory, then re-reads it, so the iCalendar
		/// path shares all field handling with the RDF path.
		/// </summary>
		private static void importICSCalendar(TextReader reader, string context, ICCalendarBean calendar) {
			StringWriter str = new StringWriter();
			RDFStreamEmitter emitter = new RDFStreamEmitter(str);
			Parser parser = new Parser(reader, emitter);
			parser.Parse();
			string rdfStr = str.ToString();
			importRDFCalendar(new StringReader(rdfStr), context, calendar);
		}

		private static void importRDFCalendar(TextReader reader, string context, ICCalendarBean cal) {
			RdfParser parser = new RdfParser();
			IRdfGraph rdfGraph = null;
			// The zone is cleared so that processAppointments takes the first non-GMT zone from
			// this import as the calendar's zone.
			cal.TZ = null;
			rdfGraph = parser.ParseRdf(reader);
			IRdfNodeCollection vCalendars = getSubjectsByPredAndObject(rdfGraph, "http://www.w3.org/1999/02/22-rdf-syntax-ns#type", "http://www.w3.org/2002/12/cal/ical#Vcalendar");
			// An empty collection here also covers a graph with no Vcalendar object node, since
			// getSubjectsByPredAndObject then returns nothing.
			if(vCalendars.Count <= 0){
				throw new Exception("No <VCalendar> tag detected in RDF/iCalendar detected.");
			}
			System.Collections.IEnumerator en = vCalendars.GetEnumerator();
			// Only the first Vcalendar subject the enumerator yields is used for the calendar name
			// and method. Events are gathered from the whole graph.
			en.MoveNext();
			System.Collections.DictionaryEntry node = (System.Collections.DictionaryEntry)en.Current;
			string name = (string)node.Key;
			RdfNode vc = (RdfNode)node.Value;
			IRdfEdgeCollection predEdges = vc.ChildEdges;
			IRdfEdge wrCalnameEdge = predEdges["http://www.w3.org/2002/12/cal/prod_apple#wrCalname"];
			if(wrCalnameEdge != null){
				cal.Name = ICalUtil.Unquote(wrCalnameEdge.ChildNode.ID);
			}
			IRdfEdge methodEdge = predEdges["http://www.w3.org/2002/12/cal/ical#method"];
			// PUBLISH is the default when the source states no method.
			string method = "PUBLISH";
			if(methodEdge != null) {
				method = methodEdge.ChildNode.ID;
			}
			cal.Method = method;
			if(context != null){
				cal.Type = ICCalendar.Types.Subscribed;
				cal.SubscribedLocation = context;
			}
			processAppointments(rdfGraph, cal, cal.AppointmentsBean);
		}

		/// <summary>
		/// Per-event values are reset at the top of each pass, and the shared exdates list is
		/// cleared, so nothing leaks from one Vevent to the next.
		/// </summary>
		private static void processAppointments(IRdfGraph graph, ICCalendarBean cal, ICAppointmentsBean appts) {
			IRdfNodeCollection vEvents = getSubjectsByPredAndObject(graph, "http://www.w3.org/1999/02/22-rdf-syntax-ns#type", "http://www.w3.org/2002/12/cal/ical#Vevent");
			System.Collections.ArrayList exdates = new System.Collections.ArrayList();
			
			foreach(System.Collections.DictionaryEntry node in vEvents){
				string name = (string)node.Key;
				RdfNode vevent = (RdfNode)node.Value;
				string summary = "";
				System.DateTime dtstart = System.DateTime.MinValue;
				System.DateTime dtend = System.DateTime.MinValue;
				System.DateTime dtstamp = System.DateTime.MinValue;
				bool allDayEvent = false;
				ICTimeZone tz = null;
				string description = "";
				string recurrenceId = null;
				string uid = null;
				string status = null;
				string duration = null;
				string organizer = null;
				
				// A sequence of -1 marks an event with no sequence property. A non-numeric value
				// makes int.Parse throw, and the whole import then ends as a failed result.
				int sequenceInt = -1;
				ICRecurrence rrule = null;
				exdates.Clear();
				foreach(IRdfEdge arc in vevent.ChildEdges){
					IRdfNode predicateValue = arc.ChildNode;
					string child = predicateValue.ID;
					IRdfEdgeCollection subEdges = predicateValue.ChildEdges;
					switch (arc.ID) {
					
					case "http://www.w3.org/1999/02/22-rdf-syntax-ns#type":
						break;
					case "http://www.w3.org/2002/12/cal/ical#summary":
						summary = ICalUtil.Unquote(child);
						break;
					case "http://www.w3.org/2002/12/cal/ical#dtstart":
						IRdfEdge dtstartDateEdge = subEdges["http://www.w3.org/2002/12/cal/ical#date"];
						if(dtstartDateEdge != null) {
							// A date-only start marks the event as all-day. It gets no zone.
							allDayEvent = true;
							dtstart = CalendarImporter.LooseParseDateTime(dtstartDateEdge.ChildNode.ID);
							break;
						} else {
							IRdfEdge dtstartDateTimeEdge = subEdges["http://www.w3.org/2002/12/cal/ical#dateTime"];
							allDayEvent = false;
							if(dtstartDateTimeEdge != null){
								string date = dtstartDateTimeEdge.ChildNode.ID;
								// A trailing Z means UTC.
								if (date.EndsWith("Z")){
									tz = ICTimeZone.GMT;
								}else{
									IRdfEdge dtstartTZidEdge = subEdges["http://www.w3.org/2002/12/cal/ical#tzid"];
									if(dtstartTZidEdge != null) {
										string TZLoc = dtstartTZidEdge.ChildNode.ID;
										// A TZID is matched by Tzid or LicLoc, first against the
										// calendar's zone, then the local zone, and only then
										// loaded through TimeZoneDAO.
										if(cal.TZ != null && (cal.TZ.Tzid == TZLoc || cal.TZ.LicLoc == TZLoc)){
											tz = cal.TZ;
										}else if(ICTimeZone.Local != null && (ICTimeZone.Local.Tzid == TZLoc || ICTimeZone.Local.LicLoc == TZLoc)){
											tz = ICTimeZone.Local;
										}else{
											tz = (ICTimeZone)TimeZoneDAO.Instance.Load(TZLoc);
										}
									}
								}
								dtstart = CalendarImporter.LooseParseDateTime(date);
							}
						}
						break;
					// The end gets no zone of its own. It is converted later with the zone found
					// for the start.
					case "http://www.w3.org/2002/12/cal/ical#dtend":
						IRdfEdge dtendDateEdge = subEdges["http://www.w3.org/2002/12/cal/ical#date"];
						if(dtendDateEdge != null){
							dtend = CalendarImporter.LooseParseDateTime(dtendDateEdge.ChildNode.ID);
						}else{
							IRdfEdge dtendDateTimeEdge = subEdges["http://www.w3.org/2002/12/cal/ical#dateTime"];
							if(dtendDateTimeEdge != null){
								dtend = CalendarImporter.LooseParseDateTime(dtendDateTimeEdge.ChildNode.ID);
							}
						}
						break;
					case "http://www.w3.org/2002/12/cal/ical#dtstamp":
						IRdfEdge dtstampDateEdge = subEdges["http://www.w3.org/2002/12/cal/ical#date"];
						if(dtstampDateEdge == null) dtstampDateEdge = subEdges["http://www.w3.org/2002/12/cal/ical#dateTime"];
						dtstamp = CalendarImporter.LooseParseDateTime(dtstampDateEdge.ChildNode.ID);
						break;
					case "http://www.w3.org/2002/12/cal/ical#description":
						description = ICalUtil.Unquote(child);
						break;
					case "http://www.w3.org/2002/12/cal/ical#recurrenceId":
						recurrenceId = child;
						break;
					case "http://www.w3.org/2002/12/cal/ical#sequence":
						sequenceInt = int.Parse(child);
						break;
					case "http://www.w3.org/2002/12/cal/ical#status":
						status = child;
						break;
					case "http://www.w3.org/2002/12/cal/ical#uid":
						uid = child;
						break;
					case "http://www.w3.org/2002/12/cal/ical#duration":
						duration = child;
						break;
					case "http://www.w3.org/2002/12/cal/ical#organizer":
						IRdfEdge calAddEdge = subEdges["http://www.w3.org/2002/12/cal/ical#calAddress"];
						organizer = calAddEdge.ChildNode.ID;
						IRdfEdge cnEdge = subEdges["http://www.w3.org/2002/12/cal/ical#cn"];
						if(cnEdge != null){
							string name2 = ICalUtil.Unquote(cnEdge.ChildNode.ID);
						}
						break;
					case "http://www.w3.org/2002/12/cal/ical#exdate":
						IRdfEdge exDateEdge = subEdges["http://www.w3.org/2002/12/cal/ical#date"];
						if(exDateEdge != null){
							exdates.Add(CalendarImporter.LooseParseDateTime(exDateEdge.ChildNode.ID));
						}else{
							IRdfEdge exDateTimeEdge = subEdges["http://www.w3.org/2002/12/cal/ical#dateTime"];
							if(exDateTimeEdge != null){
								exdates.Add(CalendarImporter.LooseParseDateTime(exDateTimeEdge.ChildNode.ID));
							}
						}
						break;
					case "http://www.w3.org/2002/12/cal/ical#rrule":
						string freq = null;
						string byday = null;
						string bymonth = null;
						string bymonthday = null;
						int count = 0;
						int intervalInt = 1;
						System.DateTime until = System.DateTime.MinValue;
						// Parse failures in until, interval or count are ignored, leaving the
						// defaults: interval 1, count 0 and until MinValue.
						foreach(IRdfEdge ruleEdge in subEdges){
							IRdfNode rule = ruleEdge.ChildNode;
							string rulePred = rule.ID;
							switch(ruleEdge.ID){
								case "http://www.w3.org/2002/12/cal/ical#freq":
									freq = rulePred;
									break;
								case "http://www.w3.org/2002/12/cal/ical#until":
									try {
										until = CalendarImporter.LooseParseDateTime(rulePred);
									} catch {}
									break;
								case "http://www.w3.org/2002/12/cal/ical#interval":
									try {
										intervalInt = int.Parse(rulePred);
									} catch {}
									break;
								case "http://www.w3.org/2002/12/cal/ical#byday":
									byday = rulePred;
									break;
								case "http://www.w3.org/2002/12/cal/ical#count":
									try {
										count = int.Parse(rulePred);
									} catch {}
									break;
								case "http://www.w3.org/2002/12/cal/ical#bymonth":
									bymonth = rulePred;
									break;
								case "http://www.w3.org/2002/12/cal/ical#bymonthday":
									bymonthday = rulePred;
									break;
							}
						}
						rrule = new ICRecurrence(freq, intervalInt, count, until, byday, bymonthday, bymonth);
						break;
					default:	
						Log.WriteLine("RDFImporter:  didn't recoginze RDF predicate: {0}={1}", arc.ID, child);
						break;
					}
				}
				// An event whose start or end failed both parse attempts is dropped, not imported
				// with a bad date.
				if(dtstart.Date == System.DateTime.MaxValue.Date || dtend.Date == System.DateTime.MaxValue.Date){
					Log.WriteLine("Skipping appointment - found a bad date on appointment uid=" + uid);
					continue;
				}
				// Timed events in a non-GMT zone are shifted to local time. The first such zone is
				// kept as the calendar's zone. GMT times are left as parsed.
				if(tz != null && !allDayEvent){
					if(tz != ICTimeZone.GMT){
						if(cal.TZ == null){
							cal.TZ = tz;
						}
						if(dtstart != System.DateTime.MinValue){
							dtstart = ICTimeZone.Local.ToLocalTime(dtstart, tz);
						}
						if(dtend != System.DateTime.MinValue){
							dtend = ICTimeZone.Local.ToLocalTime(dtend, tz);
						}
					}
					// The event's zone is then swapped for the calendar's zone unless that is GMT.
					// A GMT event in a calendar with no zone yet ends up with no zone, because tz
					// becomes null.
					if(tz != cal.TZ && cal.TZ != ICTimeZone.GMT){
						tz = cal.TZ;
					}
				}								
				ICAppointmentBean appt = appts.CreateAppointment();
				if(allDayEvent){
					dtstart = dtstart.Date;
				}
				// A duration overrides any explicit end.
				if(duration != null){
					dtend = dtstart + CalendarDAO.ParseDuration(duration);
				}else if(dtend.Date == System.DateTime.MinValue || (allDayEvent && dtend.Date == dtstart.Date)){
					allDayEvent = true;
					dtend = dtstart.AddDays(1);
				}
				if(allDayEvent){
					dtend = dtend.Date;
				}
				appt.Subject = summary;
				appt.AllDayEvent = allDayEvent;
				appt.StartDateTime = dtstart;
				appt.EndDateTime = dtend;
				appt.Calendar = (ICCalendar)cal;
				appt.Description = description;
				if(tz != null && !allDayEvent){
					appt.TZ = tz;
				}
				if(recurrenceId != null){
					// The recurrence id is parsed loosely, so an unreadable value becomes MaxValue
					// rather than dropping the event.
					appt.RecurrenceId = CalendarImporter.LooseParseDateTime(recurrenceId);
				}
				if(rrule != null){
					appt.RecurrenceRule = rrule;
					// Excluded dates are kept only for events that have a recurrence rule.
					// Otherwise they are discarded.
					foreach(System.DateTime exdate in exdates){
						rrule.AddExemption(exdate);
					}
				}
				appt.Sequence = sequenceInt;
				appt.Status = status;
				appt.UID = uid;
				appts.Add(appt);
			}
		}

		/// <summary>
		/// Finds the object node by its ID and collects the subjects of its incoming edges whose
		/// predicate matches. If the object node is absent, it returns an empty collection. Callers
		/// enumerate the result as DictionaryEntry pairs.
		/// </summary>
		private static IRdfNodeCollection getSubjectsByPredAndObject(IRdfGraph graph, string pred, string obj){
			RdfNodeCollection coll = new RdfNodeCollection();
			IRdfNode node = graph.Nodes[obj];
			if(node != null){
				foreach(IRdfEdge arc in node.ParentEdges){
					if(arc.ID == pred){
						coll.Add(arc.ParentNode);
					}
				}
			}
			return coll;
		}

	}

}
