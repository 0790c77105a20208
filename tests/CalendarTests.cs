/*
 * Runs the calendar engine through the save-and-reload round trips the program relies on, each
 * test starting on a freshly cleared database file. Each test edits groups, calendars,
 * appointments, recurrences or reminders, calls SaveAll, then reloads the singleton engine and
 * checks the values read back. Helpers find calendars by name, insist on a single appointment, and
 * expand recurrence rules into sorted date lists. The last tests cover preference storage, time
 * zone lookup, device sync and iCalendar duration parsing, which need little or no engine state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.DAO;
using Renrero.Synchronize;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The calendar engine (Renrero.Shared.CalendarBeans) as the program uses it, on the calendar database (one temp file for the process).
    /// </summary>
    public class CalendarTests
    {
        /// <summary>An engine on an emptied calendar database, loaded as at the program's start.</summary>
        static CalendarEngine FreshEngine()
        {
            // Each call points the driver at a new uniquely named file, so one test's saved rows
            // cannot be seen by the next.
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "calendarTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            // All seven tables are cleared before loading, so Load finds no rows and the defaults
            // the first test checks are the only starting data.
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            // Loading after the clear makes the engine behave as on a first run.
            return Reloaded();
        }

        /// <summary>A new engine loaded from the database, as after a restart.</summary>
        static CalendarEngine Reloaded()
        {
            // Dispose comes before Load on the same singleton, so references taken before the
            // reload are not reused; the tests look calendars up again by name after every reload.
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            return CalendarEngine.Instance;
        }

        /// <summary>
        /// Returns the first calendar whose name matches, or null if none does; later calendars
        /// with the same name are never reached.
        /// </summary>
        static ICCalendar Find(CalendarEngine engine, string name)
        {
            foreach (ICCalendar calendar in engine.GetCalendars())
                if (calendar.Name == name)
                    return calendar;
            return null;
        }

        /// <summary>
        /// Fails the test unless the calendar holds exactly one appointment, then returns that
        /// appointment.
        /// </summary>
        static ICAppointment Only(ICCalendar calendar)
        {
            Assert.Equal(1, calendar.Appointments.Count);
            return (ICAppointment)calendar.Appointments[0];
        }

        [Fact]
        public void FirstRunCreatesTheDefaultsAndTheySurviveSaveAll()
        {
            CalendarEngine engine = FreshEngine();
            // A first run is expected to build two groups, with the system calendar and the one
            // named Internal first in the first group.
            Assert.Equal(2, engine.Groups.Count);
            Assert.Equal(new[] { "eventSherpa", "Internal" }, new[] { engine.Groups[0].Calendars[0], engine.Groups[0].Calendars[1] }.Select(c => c.Name));
            ICCalendar home = Find(engine, "Home");
            Assert.Equal("Welcome to eventSherpa", Only(home).Subject);
            Assert.Equal(0, Find(engine, "Work").Appointments.Count);
            Assert.Equal(ICCalendar.Types.System, Find(engine, "eventSherpa").Type);

            // The checks after this reload show which defaults were written to the database rather
            // than only built in memory.
            engine.SaveAll();
            engine = Reloaded();
            Assert.Equal(new[] { "eventSherpa", "My Calendars" }, new[] { engine.Groups[0].Title, engine.Groups[1].Title });
            Assert.Equal(4, engine.GetCalendars().Count);
            ICAppointment welcome = Only(Find(engine, "Home"));
            Assert.Equal("Welcome to eventSherpa", welcome.Subject);
            // The welcome appointment is pinned to today, from 12:00 to 16:00, so this check
            // depends on the current date.
            Assert.Equal(DateTime.Today.AddHours(12), welcome.StartDateTime);
            Assert.Equal(DateTime.Today.AddHours(16), welcome.EndDateTime);
            // Work must come back linked to the second group by its ID.
            Assert.Equal(engine.Groups[1].ID, Find(engine, "Work").GroupId);
            Assert.Equal("webcal://calendars.example/feeds/attach.php?file=calendar.ics", Find(engine, "eventSherpa").SubscribedLocation);
        }
        [Fact]
        public void GroupsAndCalendarsAreAddedRenamedAndDeleted()
        {
            CalendarEngine engine = FreshEngine();
            ICGroup group = engine.NewGroup();
            // New group titles carry a counter from 0, so the first two are New Group0 and New
            // Group1.
            Assert.Equal("New Group0", group.Title);
            Assert.Equal("New Group1", engine.NewGroup().Title);
            ICCalendar calendar = engine.NewCalendar(group);
            calendar.Name = "Club";
            group.Title = "Hobbies";
            engine.AddAppointment(calendar, new ICAppointment("Training", DateTime.Today.AddHours(18), DateTime.Today.AddHours(19), false, calendar));
            engine.SaveAll();

            engine = Reloaded();
            // Four groups are the two defaults plus the two added here; index 2 is the first new
            // group, renamed to Hobbies.
            Assert.Equal(4, engine.Groups.Count);
            group = engine.Groups[2];
            Assert.Equal("Hobbies", group.Title);
            calendar = (ICCalendar)group.Calendars[0];
            Assert.Equal("Club", calendar.Name);
            Assert.Equal("Training", Only(calendar).Subject);

            engine.DeleteCalendar(Find(engine, "Work"));
            // Hobbies holds the Club calendar, so removing the group is expected to take Club and
            // its Training appointment with it.
            engine.RemoveGroup(group);
            engine.SaveAll();
            engine = Reloaded();
            Assert.Equal(new[] { "eventSherpa", "My Calendars", "New Group1" }, engine.Groups.Cast<ICGroup>().Select(g => g.Title));
            Assert.Equal(new[] { "eventSherpa", "Internal", "Home" }, engine.GetCalendars().Cast<ICCalendar>().Select(c => c.Name));
            // Training is checked directly in the Event table, so rows left behind by the removal
            // would fail here even if the engine no longer lists them.
            Assert.Empty(DBDriver.Instance.Select("SELECT * FROM Event WHERE summary = \"Training\"").Rows);
        }

        [Fact]
        public void AppointmentsAreAddedEditedMovedCopiedAndDeleted()
        {
            CalendarEngine engine = FreshEngine();
            ICCalendar home = Find(engine, "Home"), work = Find(engine, "Work");
            DateTime start = new DateTime(2026, 5, 4, 9, 30, 0);
            ICAppointment meeting = engine.NewAppointment(work, start, start.AddHours(1), false);
            Assert.Equal("New Event", meeting.Subject);
            // The embedded double quotes check that the subject survives saving and loading
            // intact.
            meeting.Subject = "Budget \"Q3\"";
            meeting.Description = "Room 4";
            meeting.Organizer = new Invitee("boss@work.example");
            meeting.Invitees.Add(new Invitee("ann@work.example", Invitee.PartStatus.Accepted));
            // A real temp file is attached because the test later writes to it to change what
            // IsModifiedFile reports.
            string file = Path.GetTempFileName();
            meeting.AppendAttachment(file);
            engine.NewAppointment(home, start.Date, start.Date.AddDays(1), true);
            engine.SaveAll();

            engine = Reloaded();
            work = Find(engine, "Work");
            meeting = Only(work);
            Assert.Equal("Budget \"Q3\"", meeting.Subject);
            Assert.Equal("Room 4", meeting.Description);
            Assert.Equal(start.AddHours(1), meeting.EndDateTime);
            Assert.Equal("boss@work.example", meeting.Organizer.Email);
            Invitee ann = (Invitee)meeting.Invitees[0];
            Assert.Equal("ann@work.example", ann.Email);
            Assert.Equal(Invitee.PartStatus.Accepted, ann.Status);
            Attachment attached = meeting.Attachments.Cast<Attachment>().Single();
            Assert.Equal(new Uri(file), attached.File);
            Assert.False(attached.IsModifiedFile);
            File.WriteAllText(file, "changed");
            // Writing new content to the attached file flips IsModifiedFile from false to true.
            Assert.True(attached.IsModifiedFile);
            // Paths that differ only in their last character, including a non-ASCII one, must give
            // different FilepathHash values.
            Assert.NotEqual(new Attachment(new Uri(file + "1")).FilepathHash, new Attachment(new Uri(file + "2")).FilepathHash);
            Assert.NotEqual(attached.FilepathHash, new Attachment(new Uri(file + "\u0416")).FilepathHash);
            // The iCalendar line for an attachment is expected to end with a backslash attachments
            // path keeping the file name, braces included, and a CRLF.
            Assert.EndsWith(@"\attachments\plan{1}.txt" + "\r\n", new Attachment(new Uri("file:///tmp/plan{1}.txt")).ToICal());
            string invitation = meeting.ToICalFragment();
            Assert.Contains("METHOD:REQUEST\r\n", invitation);
            Assert.Contains("ORGANIZER:MAILTO:boss@work.example\r\n", invitation);
            Assert.Contains("ATTENDEE;PARTSTAT=ACCEPTED:MAILTO:ann@work.example\r\n", invitation);
            // Ann has already accepted, so asking for unsent attendees gives an empty string.
            Assert.Equal("", meeting.ToAttendeeString(true));
            // The reply copy keeps the meeting's UID and carries only the replying invitee, which
            // the attendee string below shows.
            ICAppointment reply = meeting.CreateInviteReplyCopy(new Invitee("bob@work.example", Invitee.PartStatus.Declined));
            Assert.Equal(meeting.UID, reply.UID);
            Assert.Contains("METHOD:REPLY\r\n", reply.ToICalFragment());
            Assert.Equal("bob@work.example", reply.ToAttendeeString(false));
            Assert.True(Find(engine, "Home").Appointments.Cast<ICAppointment>().Any(a => a.AllDayEvent && a.StartDateTime == start.Date));

            meeting.Invitees.Remove(ann);
            meeting.Invitees.Add(new Invitee("cy@work.example"));
            engine.SaveAll();
            engine = Reloaded();
            work = Find(engine, "Work");
            meeting = Only(work);
            // Cy was added with no status, so after the reload the meeting reports an unsent
            // invite and lists only cy.
            Assert.True(meeting.ContainsUnsentInvites);
            Assert.Equal("cy@work.example", meeting.ToAttendeeString(true));
            // Marking the unsent invitees as pending clears ContainsUnsentInvites.
            meeting.SetUnsentInviteesToStatus(Invitee.PartStatus.Pending);
            Assert.False(meeting.ContainsUnsentInvites);
            meeting.EndDateTime = start.AddHours(2);
            ICCalendar home2 = Find(engine, "Home");
            // The meeting now lives in Home, and the copy made from it goes back into Work with a
            // new UID.
            engine.MoveAppointment(meeting, home2);
            ICAppointment copy = engine.CopyAppointment(meeting, work);
            Assert.Equal(meeting.UID == copy.UID, false);
            engine.SaveAll();

            engine = Reloaded();
            // After the reload the moved meeting is found in Home by subject, and both it and the
            // copy keep the 11:30 end set before the move.
            ICAppointment moved = Find(engine, "Home").Appointments.Cast<ICAppointment>().Single(a => a.Subject == "Budget \"Q3\"");
            Assert.Equal(start.AddHours(2), moved.EndDateTime);
            ICAppointment copied = Only(Find(engine, "Work"));
            Assert.Equal("Budget \"Q3\"", copied.Subject);
            Assert.Equal(start.AddHours(2), copied.EndDateTime);

            engine.DeleteAppointment(copied);
            engine.SaveAll();
            Assert.Equal(0, Reloaded().GetCalendars().Cast<ICCalendar>().Single(c => c.Name == "Work").Appointments.Count);
        }

        /// <summary>
        /// Adds a one-hour appointment to Home starting at the given time and attaches the rule;
        /// nothing is saved here.
        /// </summary>
        static ICAppointment Recurring(CalendarEngine engine, string subject, DateTime start, ICRecurrence rule)
        {
            ICCalendar home = Find(engine, "Home");
            ICAppointment a = engine.NewAppointment(home, start, start.AddHours(1), false);
            a.Subject = subject;
            a.RecurrenceRule = rule;
            return a;
        }

        static DateTime[] Dates(ICAppointment a, int n)
        {
            // Expands up to n dates from the appointment's start, drops dates on the rule's
            // exemption list, and sorts the rest, so a deleted occurrence disappears from the
            // result.
            return a.RecurrenceRule.GetDates(a.StartDateTime, n).Cast<DateTime>().Where(d => !a.RecurrenceRule.IsInExemptionList(d)).OrderBy(d => d).ToArray();
        }

        /// <summary>
        /// Parses date strings to midnight DateTimes, which is how the expected lists below match
        /// the dates Dates returns.
        /// </summary>
        static DateTime[] Days(params string[] dates)
        {
            return dates.Select(d => DateTime.Parse(d)).ToArray();
        }

        [Fact]
        public void RecurrencesExpandAndSurviveAReload()
        {
            CalendarEngine engine = FreshEngine();
            // 5 January 2026 is a Monday at 08:00, the start for most rules below.
            DateTime monday = new DateTime(2026, 1, 5, 8, 0, 0);
            ICRecurrence daily = new ICRecurrence(ICRecurrence.Freq.Daily, 2);
            // Interval 2 with Duration 3 yields, in the check below, only the 7th and 9th, two
            // days apart; the start on the 5th is not among the returned dates.
            daily.Duration = 3;
            Recurring(engine, "daily", monday, daily);
            ICRecurrence weekly = new ICRecurrence(ICRecurrence.Freq.Weekly, 1);
            weekly.Days = new[] { new ICDaySpec(DayOfWeek.Monday), new ICDaySpec(DayOfWeek.Thursday) };
            weekly.EndingOn = new DateTime(2026, 1, 15);
            Recurring(engine, "weekly", monday, weekly);
            ICRecurrence byDate = new ICRecurrence(ICRecurrence.Freq.Monthly, 1);
            byDate.MonthDays = new[] { 31 };
            // Day 31 from January yields Jan 31, Mar 31 and May 31, because February and April
            // have no 31st and are skipped.
            Recurring(engine, "by date", monday, byDate);
            ICRecurrence lastDay = new ICRecurrence(ICRecurrence.Freq.Monthly, 1);
            // Day -1 counts from the month's end, giving Jan 31, Feb 28 (2026 is not a leap year)
            // and Mar 31.
            lastDay.MonthDays = new[] { -1 };
            Recurring(engine, "last day", monday, lastDay);
            ICRecurrence fromFebruary = new ICRecurrence(ICRecurrence.Freq.Monthly, 1);
            fromFebruary.MonthDays = new[] { 31 };
            // Starting on 10 February, the first 31st is 31 March, so February gets no occurrence.
            Recurring(engine, "from February", new DateTime(2026, 2, 10, 8, 0, 0), fromFebruary);
            ICRecurrence byDay = new ICRecurrence(ICRecurrence.Freq.Monthly, 1);
            // Friday with -1 is the last Friday of each month: 30 January, 27 February and 27
            // March 2026.
            byDay.Days = new[] { new ICDaySpec(DayOfWeek.Friday, -1) };
            Recurring(engine, "by day", monday, byDay);
            Recurring(engine, "yearly", monday, new ICRecurrence(ICRecurrence.Freq.Yearly, 1));
            ICRecurrence inMonths = new ICRecurrence(ICRecurrence.Freq.Yearly, 1);
            inMonths.Months = new[] { 1, 6 };
            // Yearly in January and June with Duration 3 gives 5 June 2026 and 5 January 2027
            // after the start date itself.
            inMonths.Duration = 3;
            Recurring(engine, "in months", monday, inMonths);
            ICAppointment once = Recurring(engine, "once", monday, new ICRecurrence());
            Assert.False(once.Recurs);
            engine.SaveAll();

            engine = Reloaded();
            ICCalendar home = Find(engine, "Home");
            Func<string, ICAppointment> get = subject => home.Appointments.Cast<ICAppointment>().Single(a => a.Subject == subject);
            Assert.Equal(Days("2026-01-07", "2026-01-09"), Dates(get("daily"), 10));
            // Mondays and Thursdays up to 15 January give the 8th, 12th and 15th, so the end date
            // is included.
            Assert.Equal(Days("2026-01-08", "2026-01-12", "2026-01-15"), Dates(get("weekly"), 10));
            Assert.Equal(Days("2026-01-31", "2026-03-31", "2026-05-31"), Dates(get("by date"), 3));
            Assert.Equal(Days("2026-01-31", "2026-02-28", "2026-03-31"), Dates(get("last day"), 3));
            Assert.Equal(Days("2026-03-31", "2026-05-31", "2026-07-31"), Dates(get("from February"), 3));
            Assert.Equal(Days("2026-01-30", "2026-02-27", "2026-03-27"), Dates(get("by day"), 3));
            Assert.Equal(Days("2027-01-05", "2028-01-05"), Dates(get("yearly"), 2));
            Assert.Equal(Days("2026-06-05", "2027-01-05"), Dates(get("in months"), 10));
            Assert.False(get("once").Recurs);

            ICAppointment weeklyAppointment = get("weekly");
            ICAppointment occurrence = weeklyAppointment.CreateRecurrenceCopy(new DateTime(2026, 1, 8));
            // The copy for the 8 January occurrence keeps the 08:00 start time and one-hour
            // length, so it ends at 09:00.
            Assert.Equal(new DateTime(2026, 1, 8, 9, 0, 0), occurrence.EndDateTime);
            // Deleting one occurrence records an exemption on the rule rather than removing the
            // series; after the reload only the 12th and 15th remain.
            engine.DeleteRecurrence(occurrence);
            engine.SaveAll();
            weeklyAppointment = Reloaded().GetCalendars().Cast<ICCalendar>().Single(c => c.Name == "Home").Appointments.Cast<ICAppointment>().Single(a => a.Subject == "weekly");
            Assert.Equal(Days("2026-01-12", "2026-01-15"), Dates(weeklyAppointment, 10));
            // Removing the exemption brings the 8th back, so three dates are returned again.
            weeklyAppointment.RecurrenceRule.DeleteExemption(new DateTime(2026, 1, 8));
            Assert.Equal(3, Dates(weeklyAppointment, 10).Length);
        }

        [Fact]
        public void RemindersComeDueSnoozeAndAreDismissed()
        {
            CalendarEngine engine = FreshEngine();
            DateTime start = new DateTime(2026, 6, 15, 10, 0, 0);
            ICAppointment a = engine.NewAppointment(Find(engine, "Home"), start, start.AddHours(1), false);
            ICReminder reminder = a.Reminder;
            reminder.Enabled = true;
            reminder.DisplayMessage = true;
            // An interval of 2 is read in whichever unit is set, so the loop checks the reminder
            // date as 2 minutes, hours, days, weeks (14 days) or months before the start.
            reminder.DisplayInterval = 2;
            var due = new[] {
                Tuple.Create(ICDisplayIntervalUnits.Minutes, start.AddMinutes(-2)), Tuple.Create(ICDisplayIntervalUnits.Hours, start.AddHours(-2)),
                Tuple.Create(ICDisplayIntervalUnits.Days, start.AddDays(-2)), Tuple.Create(ICDisplayIntervalUnits.Weeks, start.AddDays(-14)),
                Tuple.Create(ICDisplayIntervalUnits.Months, start.AddMonths(-2)) };
            foreach (var unit in due)
            {
                reminder.DisplayIntervalUnits = unit.Item1;
                Assert.Equal(unit.Item2, reminder.ReminderDate);
            }
            // Two weeks are written as the negative duration -P2W in the iCalendar trigger.
            Assert.Contains("TRIGGER;VALUE=DURATION:-P2W", new ICReminder(reminder, a) { DisplayIntervalUnits = ICDisplayIntervalUnits.Weeks }.ToICal());
            reminder.DisplayIntervalUnits = ICDisplayIntervalUnits.Weeks;
            reminder.SendTo.Add(new Invitee("me@home.example"));
            reminder.SendEmail = true;
            engine.SaveAll();

            engine = Reloaded();
            a = Find(engine, "Home").Appointments.Cast<ICAppointment>().Single(x => x.Subject == "New Event");
            reminder = a.Reminder;
            Assert.True(reminder.Enabled);
            Assert.Equal(ICDisplayIntervalUnits.Weeks, reminder.DisplayIntervalUnits);
            Assert.Equal(start.AddDays(-14), reminder.ReminderDate);
            Assert.Equal("me@home.example", ((Invitee)reminder.SendTo[0]).Email);

            DateTime before = DateTime.Now;
            // Snoozing by minutes counts from now, so the check brackets the result between
            // now-plus-10 taken before and after the call.
            reminder.Snooze(ICSnoozeIntervalUnits.Minutes, 10);
            Assert.InRange(reminder.ReminderDate, before.AddMinutes(10), DateTime.Now.AddMinutes(10));
            // HoursBefore counts back from the appointment start, giving 04:00 on 15 June.
            reminder.Snooze(ICSnoozeIntervalUnits.HoursBefore, 6);
            Assert.Equal(start.AddHours(-6), reminder.ReminderDate);
            // A request for 1 minute leaves SnoozeInterval at 5.
            reminder.Snooze(ICSnoozeIntervalUnits.Minutes, 1);
            Assert.Equal(5, reminder.SnoozeInterval);
            reminder.SetDismissed();
            a.Database = true;
            engine.SaveAll();
            reminder = Reloaded().GetCalendars().Cast<ICCalendar>().Single(c => c.Name == "Home").Appointments.Cast<ICAppointment>().Single(x => x.Subject == "New Event").Reminder;
            Assert.True(reminder.Snoozed);
            // After the reload a dismissed reminder is expected to carry a date more than 1000
            // years ahead; ResetDismissed returns it to DateTime.MinValue.
            Assert.True(reminder.DismissedDate > DateTime.Now.AddYears(1000));
            reminder.ResetDismissed();
            Assert.Equal(DateTime.MinValue, reminder.DismissedDate);
        }

        [Fact]
        public void SearchFindsTextInTheChosenCalendars()
        {
            CalendarEngine engine = FreshEngine();
            ICCalendar home = Find(engine, "Home"), work = Find(engine, "Work");
            // One appointment per calendar holds the word in a different case and field, so the
            // search is shown to ignore case and to read description as well as subject.
            engine.NewAppointment(work, DateTime.Today, DateTime.Today, true).Description = "Dentist at nine";
            engine.NewAppointment(home, DateTime.Today, DateTime.Today, true).Subject = "DENTIST again";
            ICCalendar feed = Find(engine, "eventSherpa");
            engine.NewAppointment(feed, DateTime.Today, DateTime.Today, true).Subject = "Dentist day";
            work.Checked = false;
            // Ordinal sorting puts Home and Work before eventSherpa, since uppercase letters sort
            // before lowercase ones.
            Func<SearchCriteria, string[]> found = criteria => engine.Search(criteria).Cast<ICAppointment>().Select(a => a.Calendar.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();

            Assert.Equal(new[] { "Home", "Work", "eventSherpa" }, found(new SearchCriteria("dentist")));
            // A longer word than the text holds finds nothing.
            Assert.Empty(found(new SearchCriteria("dentists")));
            // Work was unchecked above, so limiting the search to marked calendars leaves it out.
            Assert.Equal(new[] { "Home", "eventSherpa" }, found(new SearchCriteria("dentist") { MarkedCalendars = true }));
            Assert.Equal(new[] { "eventSherpa" }, found(new SearchCriteria("dentist") { SubscribedCalendars = true }));
            home.Published = true;
            // Only Home was set as published, so only its match is returned.
            Assert.Equal(new[] { "Home" }, found(new SearchCriteria("dentist") { PublishedCalendars = true }));
            // Naming a calendar searches it even though it is unchecked.
            Assert.Equal(new[] { "Work" }, found(new SearchCriteria("Dentist") { Calendar = work }));
        }

        [Fact]
        public void PreferencesAreSavedToAndReadFromTheRegistry()
        {
            Preferences preferences = Preferences.Instance;
            preferences.AlarmTime = 3;
            preferences.AlarmDuration = ICDisplayIntervalUnits.Weeks;
            preferences.UpdateInterval = 7;
            preferences.AskDefault = false;
            preferences.Save();

            // The non-public parameterless constructor builds a second Preferences object apart
            // from Instance, so the values must come back from storage rather than from the saved
            // object.
            ConstructorInfo create = typeof(Preferences).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            Preferences read = (Preferences)create.Invoke(null);
            Assert.Equal(3, read.AlarmTime);
            Assert.Equal(ICDisplayIntervalUnits.Weeks, read.AlarmDuration);
            Assert.Equal(7, read.UpdateInterval);
            Assert.False(read.AskDefault);
        }

        [Fact]
        public void TimeZonesComeFromTheDatabase()
        {
            FreshEngine();
            ICTimeZone paris = (ICTimeZone)TimeZoneDAO.Instance.Load("Europe/Paris");
            Assert.Equal("Europe/Berlin", paris.Tzid);
            Assert.Equal("Europe/Paris", paris.LicLoc);
            // The zone loaded for Paris is one hour ahead of GMT in January and two hours ahead in
            // July.
            Assert.Equal(new DateTime(2026, 1, 10, 13, 0, 0), paris.ToLocalTime(new DateTime(2026, 1, 10, 12, 0, 0), ICTimeZone.GMT));
            Assert.Equal(new DateTime(2026, 7, 1, 14, 0, 0), paris.ToLocalTime(new DateTime(2026, 7, 1, 12, 0, 0), ICTimeZone.GMT));
            ICTimeZone newfoundland = new ICTimeZone(0, "America/St_Johns", "America/St_Johns", new ICTimeZone.ZoneInfo(Guid.Empty, "NST", -330, -330, DateTime.MinValue), null);
            // The expected 08:30 is 3 h 30 min before 12:00, so -330 is taken as -3:30, not as 330
            // minutes.
            Assert.Equal(new DateTime(2026, 1, 10, 8, 30, 0), newfoundland.ToLocalTime(new DateTime(2026, 1, 10, 12, 0, 0)));
            // An unknown zone name gives null, and Load with no name gives the GMT zone.
            Assert.Null(TimeZoneDAO.Instance.Load("Nowhere/City"));
            Assert.Equal("GMT", ((ICTimeZone)TimeZoneDAO.Instance.Load()).Tzid);
        }

        [Fact]
        public void PalmSyncFindsItsCalendarAndItems()
        {
            CalendarEngine engine = FreshEngine();
            // With the engine's device set, CreateList returns that device's calendar type and
            // CreateItem a new appointment for it.
            engine.Device = SyncInfo.DeviceName.Palm;
            ICCalendar palm = (ICCalendar)engine.CreateList();
            Assert.Equal(ICCalendar.Types.Palm, palm.Type);
            ICAppointment item = (ICAppointment)engine.CreateItem();
            item.Subject = "From the handheld";
            item.StartDateTime = new DateTime(2026, 2, 3, 10, 0, 0);
            item.EndDateTime = item.StartDateTime.AddHours(1);
            item.SetID(SyncInfo.DeviceName.Palm, "42");
            palm.Add(item);
            Assert.True(engine.SaveAll(palm));

            engine = Reloaded();
            engine.Device = SyncInfo.DeviceName.Palm;
            palm = (ICCalendar)engine.CreateList();
            Assert.Equal(0, palm.Appointments.Count);
            SyncDevice device = new SyncDevice(SyncInfo.DeviceName.Palm);
            Assert.Equal("From the handheld", ((ICAppointment)engine.GetItem("42", device)).Subject);
            // An unknown device ID yields an appointment with an empty subject, not null.
            Assert.Equal("", ((ICAppointment)engine.GetItem("43", device)).Subject);
            // The list made after the reload starts empty; LoadModified fills it with the saved
            // item.
            engine.LoadModified(palm, device);
            Assert.Equal("From the handheld", Only(palm).Subject);
        }

        [Fact]
        public void DurationsAreReadAsICalendarWritesThem()
        {
            Assert.Equal(new TimeSpan(1, 30, 0), CalendarDAO.ParseDuration("PT1H30M"));
            // A leading minus makes the duration negative, and one week reads as seven days.
            Assert.Equal(new TimeSpan(-7, 0, 0, 0), CalendarDAO.ParseDuration("-P1W"));
            Assert.Equal(new TimeSpan(1, 2, 0, 5), CalendarDAO.ParseDuration("P1DT2H5S"));
            // Text that is not in iCalendar duration form throws FormatException.
            Assert.Throws<FormatException>(() => CalendarDAO.ParseDuration("1 hour"));
        }
    }
}
