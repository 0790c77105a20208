using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.DAO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The subscribe helper (Renrero.Applications.CalendarDownload) started as a user starts it, `CalendarDownload.exe ADDRESS`, on the calendar database
    /// the main program keeps: its dialog is answered by a key press on this display (xdotool), as a user answers it.
    /// </summary>
    public class CalendarDownloadTests
    {
        static readonly string bin = Path.GetDirectoryName(typeof(CalendarDownloadTests).Assembly.Location);

        /// <summary>The calendars loaded as the main program loads them; with saved, the groups kept as it keeps them at its close.</summary>
        static ICCalendar[] Calendars(bool saved = false)
        {
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            if (saved)
                CalendarEngine.Instance.SaveAll();
            return CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().ToArray();
        }

        /// <summary>A program of bin/ to start on this process's database (its settings folder holds it).</summary>
        internal static ProcessStartInfo OnThisDatabase(string program, string arguments)
        {
            string config = Path.Combine(Path.GetTempPath(), "download" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(config, "Renrero"));
            Process.Start("ln", "-s \"" + Path.GetFullPath(DBDriver.Database.Replace(@"\", "/")) + "\" \"" + Path.Combine(config, "Renrero", "calendars.tdbd") + "\"").WaitForExit();
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, program) + "\" " + arguments) { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
            return start;
        }

        /// <summary>Runs the program on this process's database, presses Enter in the window of that title once it
        /// shows, and waits for the program to end; a program still waiting is ended.</summary>
        internal static void Run(string arguments, string window)
        {
            using (Process program = Process.Start(OnThisDatabase("CalendarDownload.exe", arguments)))
            using (Process press = Process.Start("xdotool", "search --sync --onlyvisible --name \"^" + window + "$\" windowfocus --sync key Return"))
                try
                {
                    Assert.True(program.WaitForExit(60000), "CalendarDownload still runs");
                    Assert.Equal(0, program.ExitCode);
                }
                finally
                {
                    foreach (Process p in new[] { program, press })
                        if (!p.HasExited)
                            p.Kill();
                }
        }

        [Fact]
        public void ImportsAFileAndSubscribesToAFeedGivenOnItsCommandLine()
        {
            string name = "Trip" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.DoesNotContain(Calendars(true), c => c.Name == name);
            string ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:{0}\r\nBEGIN:VEVENT\r\nUID:{0}\r\nDTSTART:20261224T100000\r\nDTEND:20261224T110000\r\nSUMMARY:{1}\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
            string file = ICalTests.TempFile("trip.ics", string.Format(ics, name, "Flight"));
            Run("\"" + new Uri(file) + "\"", "Subscribe to Calendar");

            string feed = name + ".ics";
            Directory.CreateDirectory(Path.Combine(bin, "feeds"));
            File.WriteAllText(Path.Combine(bin, "feeds", feed), string.Format(ics, name + "News", "Launch"));
            Run("webcal://feeds.calendarhub.example/Sherpa/attach.php?file=" + feed, "Subscribe to Calendar");

            ICCalendar[] calendars = Calendars();
            ICCalendar imported = calendars.Single(c => c.Name == name), subscribed = calendars.Single(c => c.Name == name + "News");
            Assert.Equal(new[] { "Flight" }, imported.Appointments.Cast<ICAppointment>().Select(a => a.Subject));
            Assert.False(imported.Subscribed);
            Assert.Equal(new[] { "Launch" }, subscribed.Appointments.Cast<ICAppointment>().Select(a => a.Subject));
            Assert.True(subscribed.Subscribed);
            Assert.Equal("http://feeds.calendarhub.example/Sherpa/attach.php?file=" + feed, subscribed.SubscribedLocation);
            // both in the group the dialog offers first
            Assert.Equal(new[] { imported, subscribed }, CalendarEngine.Instance.Groups[0].Calendars.Cast<ICCalendar>().Where(c => c.Name.StartsWith(name)));
        }

        [Fact]
        public void WithoutAnAddressItSaysSoAndCloses()
        {
            int count = Calendars(true).Length;
            Run("", "Calendar Download");
            Assert.Equal(count, Calendars().Length);
        }
    }
}
