/*
 * Checks that CalendarEngine turns iCal and RDF text into calendars, writes them back out in both
 * formats, and rejects malformed iCal. The two fixtures describe the same two events, so
 * AssertEvents can check every import, including the re-imports of exported files. Every import
 * goes into DefaultGroup of the shared CalendarEngine.Instance. Calendars therefore pile up across
 * tests, which is why RefusesMalformedIcs compares group sizes rather than expecting an empty
 * group.
 */
using System;
using System.IO;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Recurrence;
using Xunit;

namespace Tests
{
    /// <summary>
    /// iCal and RDF files imported and exported through Renrero.Shared.CalendarBeans's CalendarEngine, as the program's Import and Export do.
    /// </summary>
    public class ICalTests
    {
        /// <summary>
        /// A weekly event in US/Eastern with an RRULE and one EXDATE, plus an all-day event with a
        /// VALARM. The name and summary escape a comma and a semicolon with backslashes. The
        /// description is folded: CRLF followed by two spaces, where unfolding drops the CRLF and
        /// one space, so "is" and "folded" end up one space apart.
        /// </summary>
        const string Ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME;VALUE=TEXT:Team\\, home\r\nMETHOD:PUBLISH\r\n"
            + "BEGIN:VEVENT\r\nUID:weekly@test\r\nDTSTART;TZID=US/Eastern:20250602T090000\r\nDTEND;TZID=US/Eastern:20250602T100000\r\n"
            + "SUMMARY:Weekly\\; room 5\r\nRRULE:FREQ=WEEKLY;UNTIL=20251231;INTERVAL=1;BYDAY=MO\r\nEXDATE;VALUE=DATE:20250609\r\n"
            + "ORGANIZER;CN=Ann:MAILTO:ann@mail.example\r\nEND:VEVENT\r\n"
            + "BEGIN:VEVENT\r\nUID:allday@test\r\nDTSTART;VALUE=DATE:20250605\r\nDTEND;VALUE=DATE:20250606\r\nSUMMARY:Holiday\r\n"
            + "DESCRIPTION:a long text that is\r\n  folded\r\nBEGIN:VALARM\r\nTRIGGER:-PT15M\r\nACTION:DISPLAY\r\nEND:VALARM\r\nEND:VEVENT\r\n"
            + "END:VCALENDAR\r\n";

        /// <summary>
        /// The weekly event is a typed rdf:Description, while the all-day event is an ical:Vevent
        /// with only a start date; since AssertEvents still expects an end one day later, the
        /// import must supply it.
        /// </summary>
        const string Rdf = "<?xml version=\"1.0\"?>\n<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" xmlns:ical=\"http://www.w3.org/2002/12/cal/ical#\" xmlns:x=\"http://www.w3.org/2002/12/cal/prod_apple#\">\n"
            + " <ical:Vcalendar rdf:about=\"http://calendars.example/team\">\n  <x:wrCalname>Team</x:wrCalname>\n"
            + "  <ical:component><rdf:Description rdf:about=\"#weekly\"><rdf:type rdf:resource=\"http://www.w3.org/2002/12/cal/ical#Vevent\"/>\n"
            + "   <ical:uid>weekly@test</ical:uid><ical:summary>Weekly</ical:summary>\n"
            + "   <ical:dtstart rdf:parseType=\"Resource\"><ical:dateTime>2025-06-02T09:00:00</ical:dateTime><ical:tzid>US/Eastern</ical:tzid></ical:dtstart>\n"
            + "   <ical:dtend rdf:parseType=\"Resource\"><ical:dateTime>2025-06-02T10:00:00</ical:dateTime><ical:tzid>US/Eastern</ical:tzid></ical:dtend>\n"
            + "   <ical:rrule><rdf:Description ical:freq=\"WEEKLY\" ical:until=\"2025-12-31\" ical:byday=\"MO\"/></ical:rrule>\n"
            + "   <ical:exdate rdf:parseType=\"Resource\"><ical:date>2025-06-09</ical:date></ical:exdate>\n"
            + "  </rdf:Description></ical:component>\n"
            + "  <ical:component><ical:Vevent><ical:uid>allday@test</ical:uid><ical:summary>Holiday</ical:summary>\n"
            + "   <ical:dtstart rdf:parseType=\"Resource\"><ical:date>2025-06-05</ical:date></ical:dtstart>\n"
            + "  </ical:Vevent></ical:component>\n </ical:Vcalendar>\n</rdf:RDF>\n";

        /// <summary>
        /// Each call gets its own GUID-named folder, so repeated names such as team.ics never
        /// overwrite one another. With null text no file is written and only the path comes back,
        /// which the export tests use as targets.
        /// </summary>
        internal static string TempFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "icalTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            if (text != null)
                File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Returns null when no appointment has the UID, so a missing event makes the caller fail
        /// with a null reference rather than an assertion message.
        /// </summary>
        static ICAppointment Find(ICCalendar cal, string uid)
        {
            foreach (ICAppointment a in cal.Appointments)
                if (a.UID == uid)
                    return a;
            return null;
        }

        /// <summary>Nine in New York is this machine's local time of 13:00 UTC in June (summer time).</summary>
        static readonly DateTime NineEastern = new DateTime(2025, 6, 2, 13, 0, 0, DateTimeKind.Utc).ToLocalTime();

        /// <summary>
        /// Nine o'clock US/Eastern in summer is UTC-4, i.e. 13:00 UTC, and NineEastern converts
        /// that to this machine's zone, so the timed checks hold in any zone. All-day dates are
        /// compared unconverted, with the end being the following day.
        /// </summary>
        static void AssertEvents(ICCalendar cal)
        {
            Assert.Equal(2, cal.Appointments.Count);
            ICAppointment weekly = Find(cal, "weekly@test");
            Assert.False(weekly.AllDayEvent);
            Assert.Equal(NineEastern, weekly.StartDateTime);
            Assert.Equal(NineEastern.AddHours(1), weekly.EndDateTime);
            Assert.Equal(ICRecurrence.Freq.Weekly, weekly.RecurrenceRule.Frequency);
            // The EXDATE drops only the second Monday's occurrence; the Monday after it must still
            // be counted.
            Assert.True(weekly.RecurrenceRule.IsInExemptionList(new DateTime(2025, 6, 9)));
            Assert.False(weekly.RecurrenceRule.IsInExemptionList(new DateTime(2025, 6, 16)));
            ICAppointment allDay = Find(cal, "allday@test");
            Assert.True(allDay.AllDayEvent);
            Assert.Equal(new DateTime(2025, 6, 5), allDay.StartDateTime);
            Assert.Equal(new DateTime(2025, 6, 6), allDay.EndDateTime);
            Assert.Equal("Holiday", allDay.Subject);
        }

        [Fact]
        public void ImportsIcsFile()
        {
            // Takes a plain file path; ImportsRdfFile passes a file URI string instead, so both
            // forms are covered.
            ICCalendar cal = CalendarEngine.Instance.ImportCalendar(TempFile("team.ics", Ics), CalendarEngine.Instance.DefaultGroup);
            AssertEvents(cal);
            // The backslash before the comma must be removed, leaving the plain comma.
            Assert.Equal("Team, home", cal.Name);
            Assert.Equal("Weekly; room 5", Find(cal, "weekly@test").Subject);
            Assert.Equal("a long text that is folded", Find(cal, "allday@test").Description);
        }

        [Fact]
        public void ImportsRdfFile()
        {
            ICCalendar cal = CalendarEngine.Instance.ImportCalendar(new Uri(TempFile("team.rdf", Rdf)).ToString(), CalendarEngine.Instance.DefaultGroup);
            AssertEvents(cal);
            Assert.Equal("Team", cal.Name);
        }

        [Fact]
        public void ExportsIcsAndRdfThatImportBack()
        {
            ICCalendar cal = CalendarEngine.Instance.ImportCalendar(TempFile("team.ics", Ics), CalendarEngine.Instance.DefaultGroup);
            // Neither path exists yet; the export creates the files.
            string ics = TempFile("export.ics", null), rdf = TempFile("export.rdf", null);
            Assert.True(CalendarEngine.Instance.ExportCalendarAsICS(cal, ics));
            Assert.True(CalendarEngine.Instance.ExportCalendarAsRDF(cal, rdf));
            // The re-imports are checked only by AssertEvents, not by name or escaping.
            AssertEvents(CalendarEngine.Instance.ImportCalendar(ics, CalendarEngine.Instance.DefaultGroup));
            AssertEvents(CalendarEngine.Instance.ImportCalendar(rdf, CalendarEngine.Instance.DefaultGroup));
        }

        [Fact]
        public void RefusesMalformedIcs()
        {
            // Counted first, so a failed import that still added a calendar would show up as a
            // larger group.
            int before = CalendarEngine.Instance.DefaultGroup.Calendars.Count;
            // The SUMMARY line lacks its colon; in the next import the VEVENT is never closed.
            // Both must return null.
            Assert.Null(CalendarEngine.Instance.ImportCalendar(TempFile("bad.ics", "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY Lunch\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"), CalendarEngine.Instance.DefaultGroup));
            Assert.Null(CalendarEngine.Instance.ImportCalendar(TempFile("open.ics", "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Lunch\r\nEND:VCALENDAR\r\n"), CalendarEngine.Instance.DefaultGroup));
            Assert.Equal(before, CalendarEngine.Instance.DefaultGroup.Calendars.Count);
        }
    }
}
