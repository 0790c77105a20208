/*
 * Tests a day-view scheduling control bound to a calendar info filled from the calendar engine,
 * and drives it with synthetic mouse, key and wheel input. Each test first calls Home, which
 * points the database driver at a fresh temporary file, clears the listed tables, reloads the
 * engine and returns the calendar named "Home". Show then loads the engine's groups into the
 * calendar info, puts a View on a form and selects the days to display. Helpers find time-slot
 * elements by start time and map an engine model to its Appointment, so assertions can compare
 * layout, selections and model times. The form a test shows is kept in a field and disposed with
 * the test instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.DAO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The day view (Infragistics.Win.UltraWinSchedule) on a calendar info whose appointments are the engine's (Renrero.Shared.CalendarBeans), driven as a user does:
    /// mouse messages and keys go to the control, which routes them through its elements.
    /// </summary>
    public class ScheduleTests : IDisposable
    {
        /// <summary>
        /// Holds the form Show creates so Dispose can close it; xUnit builds a new instance for
        /// each test, so each test's form is disposed after that test.
        /// </summary>
        Form form;

        public void Dispose()
        {
            // Stays null when a test never calls Show, as the last test does.
            if (form != null) form.Dispose();
        }

        /// <summary>A day view whose mouse and key handlers a test can call, as the window messages do.</summary>
        class View : UltraDayView
        {
            /// <summary>
            /// Calls the protected handlers directly, so input needs no real window messages;
            /// points are in the view's client coordinates.
            /// </summary>
            public void Down(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
            /// <summary>
            /// Moves carry a click count of zero, unlike the down and up events.
            /// </summary>
            public void Move(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0)); }
            public void Up(Point p) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
            public void Click(Point p) { Down(p); Up(p); }
            /// <summary>
            /// Presses, makes one move 8 pixels below the start, moves to the target and releases
            /// there; the extra move happens even when the target lies above the start, as in the
            /// upward drag test.
            /// </summary>
            public void Drag(Point from, Point to) { Down(from); Move(new Point(from.X, from.Y + 8)); Move(to); Up(to); }
            public void Key(Keys keyData) { OnKeyDown(new KeyEventArgs(keyData)); }
            /// <summary>
            /// The wheel event always lands at (10, 10); a delta of -120 moves the first visible
            /// slot later, as the scrolling test asserts.
            /// </summary>
            public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta)); }
        }

        /// <summary>A calendar that records the reminders that reach its hook, and shows none.</summary>
        class RemindedCalendar : UltraCalendarInfo
        {
            public readonly System.Collections.Generic.List<Appointment> Reminded = new System.Collections.Generic.List<Appointment>();
            /// <summary>
            /// Setting Cancel keeps the dialog from appearing while the appointment is still
            /// recorded for the reminder test to poll.
            /// </summary>
            protected override void OnBeforeDisplayReminderDialog(CancelableAppointmentEventArgs e)
            {
                Reminded.Add(e.Appointment);
                e.Cancel = true;
            }
        }

        static readonly DateTime Monday = new DateTime(2026, 6, 15);

        /// <summary>
        /// Gives each call a new, empty database, so no test sees appointments another test made.
        /// </summary>
        internal static ICCalendar Home()
        {
            // A new file name per call keeps tests that run one after another from sharing data.
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "scheduleTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            // The engine is disposed before loading, so it rereads from the new file rather than
            // keeping the previous test's state.
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            // Single fails the test unless exactly one calendar named Home exists after loading.
            return CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().Single(c => c.Name == "Home");
        }

        /// <summary>The day view on a form, showing the days from the first, with the engine's appointments.</summary>
        View Show(UltraCalendarInfo info, DateTime first, int days)
        {
            // Of later looks each engine model up in info.Appointments, so the groups are loaded
            // before anything is shown.
            info.Appointments.LoadGroups(CalendarEngine.Instance.Groups);
            // The tall client area lets a whole day of slots fit; the scrolling test shrinks it to
            // 500 to make the view scroll.
            form = new Form { ClientSize = new Size(760, 1400) };
            View view = new View { Dock = DockStyle.Fill, CalendarInfo = info, TimeSlotInterval = TimeSlotInterval.ThirtyMinutes };
            // Every attempt to edit an appointment is cancelled, so clicks and drags in tests
            // never leave an editor open.
            view.BeforeAppointmentEdited += (s, e) => e.Cancel = true;
            form.Controls.Add(view);
            // The range is inclusive, hence days - 1: Show(info, Monday, 3) selects Monday to
            // Monday + 2, as the first test asserts.
            info.SelectedDateRanges.Add(first, first.AddDays(days - 1));
            form.Show();
            // Lets the form handle pending messages so elements are laid out before tests read
            // their rectangles.
            Application.DoEvents();
            return view;
        }

        static Point Center(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

        static TimeSlotUIElement Slot(View view, DateTime at)
        {
            // Searches the children of each day under the day area for a time slot starting
            // exactly at the given time.
            foreach (UIElement day in view.UIElement.GetDescendant(typeof(DayAreaUIElement)).ChildElements)
                foreach (UIElement e in day.ChildElements)
                    if (e is TimeSlotUIElement && ((TimeSlotUIElement)e).StartDateTime == at) return (TimeSlotUIElement)e;
            // Null when no slot element starts at that time; SlotPoint would then fail with a
            // NullReferenceException.
            return null;
        }

        static Point SlotPoint(View view, DateTime at) { return Center(Slot(view, at).Rect); }

        static Appointment Of(UltraCalendarInfo info, ICAppointment model)
        {
            // Matches by model reference; Single fails unless exactly one appointment in the info
            // wraps the model.
            return info.Appointments.Cast<Appointment>().Single(a => a.Model == model);
        }

        [Fact]
        public void DayViewShowsTheEnginesAppointmentsInTheirSlotsAndTheAllDayArea()
        {
            ICCalendar home = Home();
            // 9:00 to 10:30 spans three 30-minute slots.
            ICAppointment meeting = CalendarEngine.Instance.NewAppointment(home, Monday.AddHours(9), Monday.AddHours(10.5), false);
            ICAppointment trip = CalendarEngine.Instance.NewAppointment(home, Monday.AddDays(2), Monday.AddDays(3), true);
            UltraCalendarInfo info = new UltraCalendarInfo();
            View view = Show(info, Monday, 3);

            Assert.Equal(new[] { Monday, Monday.AddDays(1), Monday.AddDays(2) }, view.VisibleDays.Cast<VisibleDay>().Select(d => d.Date));
            UIElement shown = view.UIElement.GetDescendant(typeof(AppointmentUIElement), Of(info, meeting));
            Rectangle nine = Slot(view, Monday.AddHours(9)).Rect;
            // The element starts one pixel above the 9:00 slot, and its height is three slot
            // heights less one: with 20-pixel slots, 59.
            Assert.Equal(nine.Y - 1, shown.Rect.Y);
            Assert.Equal(3 * nine.Height - 1, shown.Rect.Height);
            UIElement allDay = view.UIElement.GetDescendant(typeof(AllDayEventUIElement));
            Assert.Same(Of(info, trip), allDay.GetContext(typeof(Appointment)));
            // The all-day element begins right of the second day's column, so it sits over the
            // third day, where the trip starts.
            Assert.True(allDay.Rect.X > view.UIElement.GetDescendant(typeof(DayAreaUIElement)).ChildElements[1].Rect.Right - 1);
            // An all-day appointment gets no element among the time slots.
            Assert.Null(view.UIElement.GetDescendant(typeof(AppointmentUIElement), Of(info, trip)));

            info.SelectedDateRanges.Clear();
            info.SelectedDateRanges.Add(Monday, Monday.AddDays(9));
            // Ten selected days are capped at the view's maximum visible day count.
            Assert.Equal(VisibleDaysCollection.MAX_VISIBLE_DAYS, view.VisibleDays.Count);
            info.SelectedDateRanges.Clear();
            info.SelectedDateRanges.Add(Monday.AddDays(2));
            Assert.Equal(Monday.AddDays(2), view.VisibleDays.Cast<VisibleDay>().Single().Date);
        }

        [Fact]
        public void ClickingAndDraggingSelectsTimeSlotsWithTheirEvents()
        {
            Home();
            View view = Show(new UltraCalendarInfo(), Monday, 2);
            int before = 0, after = 0;
            view.BeforeTimeSlotSelectionChanged += (s, e) => before++;
            view.AfterTimeSlotSelectionChanged += (s, e) => after++;

            // Dragging from the 9:00 slot to the 10:30 slot selects through the end of the 10:30
            // slot, so the end is 11:00 less a minute.
            view.Drag(SlotPoint(view, Monday.AddHours(9)), SlotPoint(view, Monday.AddHours(10.5)));
            Assert.Equal(Monday.AddHours(9), view.SelectedTimeSlotRange.StartDateTime);
            Assert.Equal(Monday.AddHours(11).AddMinutes(-1), view.SelectedTimeSlotRange.EndDateTime);
            // Each selection change raised a before event followed by an after event, with none
            // cancelled.
            Assert.True(before >= 2 && after == before);

            // An upward drag from 8:00 to 7:00 still keeps the 8:00 anchor slot, so the range runs
            // 7:00 to 8:30 less a minute.
            view.Drag(SlotPoint(view, Monday.AddDays(1).AddHours(8)), SlotPoint(view, Monday.AddDays(1).AddHours(7)));
            Assert.Equal(Monday.AddDays(1).AddHours(7), view.SelectedTimeSlotRange.StartDateTime);
            Assert.Equal(Monday.AddDays(1).AddHours(8.5).AddMinutes(-1), view.SelectedTimeSlotRange.EndDateTime);

            // This handler cancels every later change, so the click at 13:00 leaves Tuesday's
            // selection as it was.
            view.BeforeTimeSlotSelectionChanged += (s, e) => e.Cancel = true;
            view.Click(SlotPoint(view, Monday.AddHours(13)));
            Assert.Equal(Monday.AddDays(1).AddHours(7), view.SelectedTimeSlotRange.StartDateTime);
        }

        [Fact]
        public void AnAppointmentIsSelectedMovedResizedAndDeletedThroughTheView()
        {
            ICAppointment model = CalendarEngine.Instance.NewAppointment(Home(), Monday.AddHours(9), Monday.AddHours(10), false);
            UltraCalendarInfo info = new UltraCalendarInfo();
            View view = Show(info, Monday, 2);
            Appointment appointment = Of(info, model);
            int selections = 0, moves = 0, resizes = 0;
            info.AfterSelectedAppointmentsChange += (s, e) => selections++;
            view.AfterAppointmentsMoved += (s, e) => moves++;
            view.AfterAppointmentResized += (s, e) => resizes++;

            Rectangle r = view.UIElement.GetDescendant(typeof(AppointmentUIElement), appointment).Rect;
            // Clicking the body of the appointment selects it and raises one selection event.
            view.Click(Center(r));
            Assert.Same(appointment, info.SelectedAppointments.Cast<Appointment>().Single());
            Assert.Equal(1, selections);

            // The appointment is dropped so that it starts at Tuesday 14:00, and its one-hour
            // length is kept.
            view.Drag(Center(view.UIElement.GetDescendant(typeof(AppointmentUIElement), appointment).Rect), SlotPoint(view, Monday.AddDays(1).AddHours(14)));
            Assert.Equal(Monday.AddDays(1).AddHours(14), model.StartDateTime);
            Assert.Equal(Monday.AddDays(1).AddHours(15), model.EndDateTime);
            Assert.True(moves > 0);

            r = view.UIElement.GetDescendant(typeof(AppointmentUIElement), appointment).Rect;
            // Grabbing two pixels above the element's bottom edge resizes it; releasing over the
            // 16:00 slot moves the end to 16:30, and the start stays at 14:00.
            view.Drag(new Point(r.X + r.Width / 2, r.Bottom - 2), SlotPoint(view, Monday.AddDays(1).AddHours(16)));
            Assert.Equal(Monday.AddDays(1).AddHours(14), model.StartDateTime);
            Assert.Equal(Monday.AddDays(1).AddHours(16.5), model.EndDateTime);
            Assert.True(resizes > 0);

            // Selects the appointment again before deleting it.
            view.Click(Center(view.UIElement.GetDescendant(typeof(AppointmentUIElement), appointment).Rect));
            // Turning the prompt off lets the delete action finish without a confirmation dialog.
            view.BeforeAppointmentsDeleted += (s, e) => e.DisplayPromptMsg = false;
            Assert.True(view.PerformAction(UltraDayViewAction.DeleteSelectedAppointments));
            Assert.DoesNotContain(appointment, info.Appointments.Cast<Appointment>());
            Assert.Null(view.UIElement.GetDescendant(typeof(AppointmentUIElement), appointment));
        }

        [Fact]
        public void KeysMoveAndExtendTheSelectedSlotAcrossDays()
        {
            Home();
            View view = Show(new UltraCalendarInfo(), Monday, 3);
            view.Click(SlotPoint(view, Monday.AddHours(9)));

            // Down moves the single selected slot one 30-minute step, from 9:00 to 9:30.
            view.Key(Keys.Down);
            Assert.Equal(Monday.AddHours(9.5), view.SelectedTimeSlotRange.StartDateTime);
            view.Key(Keys.Right);
            Assert.Equal(Monday.AddDays(1).AddHours(9.5), view.SelectedTimeSlotRange.StartDateTime);
            // Shift extends the range from its start: 9:30 stays, and the end covers the 10:00
            // slot, so 10:30 less a minute.
            view.Key(Keys.Down | Keys.Shift);
            Assert.Equal(Monday.AddDays(1).AddHours(9.5), view.SelectedTimeSlotRange.StartDateTime);
            Assert.Equal(Monday.AddDays(1).AddHours(10.5).AddMinutes(-1), view.SelectedTimeSlotRange.EndDateTime);
            view.Key(Keys.Left);
            Assert.Equal(Monday.Date, view.SelectedTimeSlotRange.StartDateTime.Date);
            // past the first visible day the three days scroll back one
            view.Key(Keys.Left);
            Assert.Equal(Monday.AddDays(-1), view.VisibleDays.FirstVisibleDay.Date);
            // Scrolling back keeps three visible days.
            Assert.Equal(3, view.VisibleDays.Count);
        }

        [Fact]
        public void ScrollingMovesTheVisibleSlotsAndANewIntervalRebuildsThem()
        {
            Home();
            View view = Show(new UltraCalendarInfo(), Monday, 1);
            // 500 pixels cannot show all 48 slots, so the view has room to scroll.
            view.Parent.ClientSize = new Size(760, 500);
            Application.DoEvents();
            int scrolls = 0;
            view.AfterScroll += (s, e) => scrolls++;

            int first = view.FirstVisibleTimeSlot.Index;
            view.Wheel(-120);
            // One wheel notch advances the first visible slot by the system's wheel scroll line
            // count.
            Assert.Equal(first + SystemInformation.MouseWheelScrollLines, view.FirstVisibleTimeSlot.Index);
            Assert.Equal(1, scrolls);
            // With 30-minute slots, a slot's start is its index times 30 minutes from midnight,
            // and that slot must be laid out.
            Assert.NotNull(Slot(view, Monday.AddMinutes(30 * view.FirstVisibleTimeSlot.Index)));
            Rectangle bar = view.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement)).Rect;
            // A click near the bottom of the first scroll bar element advances the view by one
            // more slot.
            view.Click(new Point(bar.X + bar.Width / 2, bar.Bottom - 3));
            Assert.Equal(first + SystemInformation.MouseWheelScrollLines + 1, view.FirstVisibleTimeSlot.Index);

            view.TimeSlotInterval = TimeSlotInterval.SixtyMinutes;
            // A day has 24 one-hour slots, and 96 quarter-hour slots after the next change.
            Assert.Equal(24, view.TimeSlots.Count);
            view.TimeSlotInterval = TimeSlotInterval.FifteenMinutes;
            Assert.Equal(96, view.TimeSlots.Count);
            Assert.NotNull(Slot(view, Monday.AddMinutes(15 * view.FirstVisibleTimeSlot.Index)));
        }

        [Fact]
        public void AReminderWhoseTimeHasComeReachesTheReminderHook()
        {
            // Starting 2 minutes and 1 second from now with a 2-minute reminder makes the reminder
            // due about a second after the test starts.
            ICAppointment model = CalendarEngine.Instance.NewAppointment(Home(), DateTime.Now.AddMinutes(2).AddSeconds(1), DateTime.Now.AddMinutes(30), false);
            model.Reminder.Enabled = true;
            model.Reminder.DisplayInterval = 2;
            model.Reminder.DisplayIntervalUnits = ICDisplayIntervalUnits.Minutes;
            // so do daily events that start tomorrow, their reminders a day ahead: one switched on before it is
            // shown, one switched on through its next day, as the properties pane does
            ICAppointment daily = Daily(model.Calendar, 1), later = Daily(model.Calendar, 2);
            daily.Reminder.Enabled = true;
            RemindedCalendar info = new RemindedCalendar();
            Show(info, DateTime.Today, 1);
            // This reminder is switched on only after the view is shown, so only the notice on its
            // next occurrence can bring it to the hook.
            later.Reminder.Enabled = true;
            info.Appointments.GetNextRecurrence(Of(info, later), DateTime.Now).NotifyChangedReminder();

            // Pumps the message queue between short sleeps, and stops once three reminders are
            // recorded or twenty seconds pass.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (info.Reminded.Count < 3 && DateTime.Now < deadline)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // Ordered by start: today's appointment, then the daily ones tomorrow one and two
            // seconds after now.
            Assert.Equal(new[] { Of(info, model), Of(info, daily), Of(info, later) }, info.Reminded.OrderBy(a => a.StartDateTime));
        }

        static ICAppointment Daily(ICCalendar calendar, int seconds)
        {
            // The seconds offset gives each daily event its own start and sets the order checked
            // above; with a one-day reminder, each comes due that many seconds from now.
            ICAppointment daily = CalendarEngine.Instance.NewAppointment(calendar, DateTime.Now.AddDays(1).AddSeconds(seconds), DateTime.Now.AddDays(1).AddMinutes(30), false);
            daily.RecurrenceRule = new Renrero.Shared.CalendarBeans.Recurrence.ICRecurrence(Renrero.Shared.CalendarBeans.Recurrence.ICRecurrence.Freq.Daily, 1);
            daily.Reminder.DisplayInterval = 1;
            daily.Reminder.DisplayIntervalUnits = ICDisplayIntervalUnits.Days;
            return daily;
        }

        [Fact]
        public void AnAppointmentWithoutACalendarKeepsItsColourIsReadBackJoinsACalendarInfoAndCopiesAnotherOnesAction()
        {
            Appointment lunch = new Appointment(Monday.AddHours(12), Monday.AddHours(13)) { Subject = "Lunch", BarColor = Color.Green };
            // An appointment made without a calendar still has a model, with both flags set.
            Assert.True(lunch.Model.Database && lunch.Model.All);
            Assert.Equal(Color.Green, lunch.BarColor);
            // Saving to bytes and reading back restores the subject and start time.
            Appointment read = Appointment.FromBytes(lunch.Save());
            Assert.Equal("Lunch", read.Subject);
            Assert.Equal(Monday.AddHours(12), read.StartDateTime);

            UltraCalendarInfo info = new UltraCalendarInfo();
            read.Calendar = Home();
            // The calendar is set first, then assigning the calendar info adds the appointment to
            // its collection.
            read.CalendarInfo = info;
            Assert.Contains(read, info.Appointments.Cast<Appointment>());
            Assert.Same(read, read.Action.Appointment);
            // Assigning another appointment's action copies it: read gets a separate object, and
            // lunch's action still points to lunch.
            read.Action = lunch.Action;
            Assert.NotSame(lunch.Action, read.Action);
            Assert.Same(lunch, lunch.Action.Appointment);
        }
    }
}
