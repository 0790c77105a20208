using System;
using System.Collections;
using System.IO;
using System.Linq;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.DAO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The calendar engine (011) as the program uses it, on the calendar database (one temp file for the process).
    /// </summary>
    public class CalendarTests
    {
        /// <summary>An engine on an emptied calendar database, loaded as at the program's start.</summary>
        static CalendarEngine FreshEngine()
        {
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "calendarTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            return Reloaded();
        }

        /// <summary>A new engine loaded from the database, as after a restart.</summary>
        static CalendarEngine Reloaded()
        {
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            return CalendarEngine.Instance;
        }

        static ICCalendar Find(CalendarEngine engine, string name)
        {
            foreach (ICCalendar calendar in engine.GetCalendars())
                if (calendar.Name == name)
                    return calendar;
            return null;
        }

        static ICAppointment Only(ICCalendar calendar)
        {
            Assert.Equal(1, calendar.Appointments.Count);
            return (ICAppointment)calendar.Appointments[0];
        }

        [Fact]
        public void FirstRunCreatesTheDefaultsAndTheySurviveSaveAll()
        {
            CalendarEngine engine = FreshEngine();
            Assert.Equal(2, engine.Groups.Count);
            Assert.Equal(new[] { "eventSherpa", "Internal" }, new[] { engine.Groups[0].Calendars[0], engine.Groups[0].Calendars[1] }.Select(c => c.Name));
            ICCalendar home = Find(engine, "Home");
            Assert.Equal("Welcome to eventSherpa", Only(home).Subject);
            Assert.Equal(0, Find(engine, "Work").Appointments.Count);
            Assert.Equal(ICCalendar.Types.System, Find(engine, "eventSherpa").Type);

            engine.SaveAll();
            engine = Reloaded();
            Assert.Equal(new[] { "eventSherpa", "My Calendars" }, new[] { engine.Groups[0].Title, engine.Groups[1].Title });
            Assert.Equal(4, engine.GetCalendars().Count);
            ICAppointment welcome = Only(Find(engine, "Home"));
            Assert.Equal("Welcome to eventSherpa", welcome.Subject);
            Assert.Equal(DateTime.Today.AddHours(12), welcome.StartDateTime);
            Assert.Equal(DateTime.Today.AddHours(16), welcome.EndDateTime);
            Assert.Equal(engine.Groups[1].ID, Find(engine, "Work").GroupId);
            Assert.Equal("webcal://calendars.example/feeds/attach.php?file=calendar.ics", Find(engine, "eventSherpa").SubscribedLocation);
        }
    }
}
