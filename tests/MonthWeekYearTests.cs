/*
 * Drives the scheduling library's month, week and year views over appointments created through the
 * calendar engine. Mouse and key input goes straight to the controls' protected handlers, and the
 * tests then inspect the element tree the controls build. Show loads the engine's groups into a
 * calendar info, puts the view on a new form and pumps messages so that layout exists before any
 * lookup. Find and Texts walk the element tree, and Of maps an engine appointment back to the
 * library appointment that wraps it. The form is kept in a field so that Dispose closes it even
 * when an assertion fails; xUnit calls Dispose after each test on that test's own instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.DAO;
using Xunit;
using MonthDay = Infragistics.Win.UltraWinSchedule.MonthViewSingle.DayUIElement;
using WeekDay = Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement;
using YearDay = Infragistics.Win.UltraWinSchedule.MonthViewMulti.DayUIElement;

namespace Tests
{
    /// <summary>
    /// The month, week and year views (Infragistics.Win.UltraWinSchedule) on a calendar info whose appointments are the engine's (Renrero.Shared.CalendarBeans), driven
    /// as a user does: mouse messages and keys go to the controls, which route them through their elements.
    /// </summary>
    public class MonthWeekYearTests : IDisposable
    {
        /// <summary>
        /// Set by Show; stays null in a test that never shows a view, which Dispose allows for.
        /// </summary>
        Form form;

        public void Dispose()
        {
            if (form != null) form.Dispose();
        }

        class Month : UltraMonthViewSingle
        {
            /// <summary>
            /// Calls the protected handlers directly, a left button down and then up at the same
            /// point, so the control handles a click there without real mouse input.
            /// </summary>
            public void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
            public void Key(Keys keyData) { OnKeyDown(new KeyEventArgs(keyData)); }
            /// <summary>
            /// The location is fixed at (10,10); in these tests a negative delta scrolls forward,
            /// so -120 moves the first visible day one week later.
            /// </summary>
            public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta)); }
        }

        class Week : UltraWeekView
        {
            public void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
        }

        class Year : UltraMonthViewMulti
        {
            public void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
        }

        /// <summary>
        /// A fixed Monday keeps each day's place in the week and month layouts the same on every
        /// run.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2026, 6, 15);

        static ICAppointment Add(ICCalendar calendar, DateTime start, DateTime end, bool allDay, string subject)
        {
            // The engine creates the appointment in the given calendar; the views see it only
            // through the engine's groups, which Show loads.
            ICAppointment a = CalendarEngine.Instance.NewAppointment(calendar, start, end, allDay);
            a.Subject = subject;
            return a;
        }

        /// <summary>The view on a form, on a calendar info holding the engine's appointments, Monday active.</summary>
        T Show<T>(T view, UltraCalendarInfo info, Size size) where T : UltraScheduleControlBase
        {
            // Groups are loaded before the info is given to the view, so the first layout already
            // includes the engine's appointments.
            info.Appointments.LoadGroups(CalendarEngine.Instance.Groups);
            // Making Monday the active day opens the month and week views on its week and starts
            // the year view at its month.
            info.ActiveDay = info.GetDay(Monday, true);
            form = new Form { ClientSize = size };
            view.Dock = DockStyle.Fill;
            view.CalendarInfo = info;
            form.Controls.Add(view);
            form.Show();
            // DoEvents runs the pending show and layout messages, so element rectangles are valid
            // before the tests read them.
            Application.DoEvents();
            return view;
        }

        static Point Center(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

        /// <summary>The first element of the type that matches, the tree laid out on the way down.</summary>
        static T Find<T>(UIElement root, Func<T, bool> match) where T : UIElement
        {
            // Pre-order depth-first search: a node is tested before its children, so the outermost
            // match wins, and null comes back when nothing in the subtree matches.
            if (root is T && match((T)root)) return (T)root;
            // Lays out this element's children before they are enumerated, so elements that have
            // not been painted yet can still be searched.
            root.VerifyChildElements(false);
            foreach (UIElement child in root.ChildElements)
            {
                T found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }

        static string Texts(UIElement root)
        {
            // Each text element's text gets a trailing bar, in the same pre-order, so a month cell
            // reads as day number, then holiday, then subjects, e.g. "15|Feast|Dentist|".
            string text = root is TextUIElement ? ((TextUIElement)root).Text + "|" : "";
            root.VerifyChildElements(false);
            foreach (UIElement child in root.ChildElements) text += Texts(child);
            return text;
        }

        static Appointment Of(UltraCalendarInfo info, ICAppointment model)
        {
            // Single throws if no library appointment wraps the model, or if more than one does.
            return info.Appointments.Cast<Appointment>().Single(a => a.Model == model);
        }

        [Fact]
        public void MonthViewShowsWeeksWithDayNumbersAppointmentsAndMoreActivity()
        {
            ICCalendar home = ScheduleTests.Home();
            ICAppointment dentist = Add(home, Monday.AddHours(9), Monday.AddHours(10), false, "Dentist");
            ICAppointment trip = Add(home, Monday.AddDays(2), Monday.AddDays(4), true, "Trip");
            // Eight one-hour calls on Tuesday, from 8:00 to 16:00, are more than the cell can
            // list, which brings up the more-activity indicator.
            for (int i = 0; i < 8; i++) Add(home, Monday.AddDays(1).AddHours(8 + i), Monday.AddDays(1).AddHours(9 + i), false, "Call " + i);
            UltraCalendarInfo info = new UltraCalendarInfo();
            // One holiday covers Monday alone; the other starts on Friday and reaches into
            // Saturday's cell.
            info.Holidays.Add(new Holiday(Monday, Monday, "Feast"));
            info.Holidays.Add(new Holiday(Monday.AddDays(4), Monday.AddDays(5), "Fair"));
            Month view = Show(new Month(), info, new Size(700, 500));
            view.ScrollDayIntoView(new DateTime(2026, 6, 1), true);

            UIElement root = view.UIElement;
            UIElement area = Find<Infragistics.Win.UltraWinSchedule.MonthViewSingle.MonthAreaUIElement>(root, e => true);
            area.VerifyChildElements(false);
            Assert.Equal(5, area.ChildElements.Count);
            MonthDay monday = Find<MonthDay>(root, d => d.Date == Monday);
            // StartsWith, because the cell may hold more text after the dentist appointment.
            Assert.StartsWith("15|Feast|Dentist|", Texts(monday));
            // The day number element carries the Day as its context, and that Day's date is the
            // cell's own date.
            Assert.Equal(Monday, ((Infragistics.Win.UltraWinSchedule.Day)Find<Infragistics.Win.UltraWinSchedule.MonthViewSingle.DayNumberUIElement>(monday, e => true).GetContext(typeof(Infragistics.Win.UltraWinSchedule.Day))).Date);
            // A point at the centre of the appointment element drawn in Monday's cell resolves to
            // the library appointment wrapping the dentist model.
            Assert.Same(Of(info, dentist), view.GetAppointmentFromPoint(Center(Find<UIElement>(monday, e => e.SelectableItem is Appointment).Rect)));

            UIElement bar = Find<Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayAppointmentUIElement>(root, e => true);
            Assert.Same(Of(info, trip), bar.SelectableItem);
            MonthDay wednesday = Find<MonthDay>(root, d => d.Date == Monday.AddDays(2)), thursday = Find<MonthDay>(root, d => d.Date == Monday.AddDays(3));
            // The all-day trip ends at the midnight that starts Friday, and that end is exclusive.
            // So the bar starts within 5 pixels of Wednesday's left edge, reaches past Thursday's
            // middle and stops at Thursday's right edge.
            Assert.True(bar.Rect.Left < wednesday.Rect.Left + 5 && bar.Rect.Right > thursday.Rect.Left + thursday.Rect.Width / 2 && bar.Rect.Right <= thursday.Rect.Right);
            // Because of that exclusive end, Friday's centre hits no appointment.
            Assert.Null(view.GetAppointmentFromPoint(Center(Find<MonthDay>(root, d => d.Date == Monday.AddDays(4)).Rect)));
            // In Saturday's cell the holiday element has an end date but no start date: it is the
            // closing part of a holiday that began the day before.
            Assert.NotNull(Find<Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayHolidayUIElement>(Find<MonthDay>(root, d => d.Date == Monday.AddDays(5)), e => !e.HasStartDate && e.HasEndDate));

            UIElement more = Find<Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement>(root, e => true);
            // The indicator lies inside Tuesday's cell, the day holding the eight calls.
            Assert.True(Find<MonthDay>(root, d => d.Date == Monday.AddDays(1)).Rect.Contains(more.Rect));
            DateTime clicked = DateTime.MinValue;
            view.MoreActivityIndicatorClicked += (s, e) => clicked = e.Day.Date;
            view.Click(Center(more.Rect));
            // The event reports the day whose indicator was clicked.
            Assert.Equal(Monday.AddDays(1), clicked);
        }

        [Fact]
        public void ClicksInTheMonthViewSelectDaysAndAppointmentsAndKeysAndTheWheelScrollByWeeks()
        {
            ICCalendar home = ScheduleTests.Home();
            ICAppointment dentist = Add(home, Monday.AddHours(9), Monday.AddHours(10), false, "Dentist");
            UltraCalendarInfo info = new UltraCalendarInfo();
            Month view = Show(new Month(), info, new Size(700, 500));
            int changes = 0;
            // Counting the range changes shows that the click changes the selection exactly once.
            info.AfterSelectedDateRangeChange += (s, e) => changes++;

            MonthDay friday = Find<MonthDay>(view.UIElement, d => d.Date == Monday.AddDays(4));
            // The point sits near the bottom middle of Friday's cell; GetDayFromPoint checks that
            // it really falls in Friday before the click.
            Point inFriday = new Point(friday.Rect.X + friday.Rect.Width / 2, friday.Rect.Bottom - 4);
            Assert.Equal(Monday.AddDays(4), view.GetDayFromPoint(inFriday.X, inFriday.Y).Date);
            view.Click(inFriday);
            Assert.Equal(1, changes);
            // The selection now holds Friday alone, and the active day follows the click.
            Assert.Equal(new[] { Monday.AddDays(4) }, info.SelectedDateRanges.Cast<DateRange>().Select(r => r.StartDate));
            Assert.Equal(Monday.AddDays(4), info.ActiveDay.Date);

            // Shift+Right moves the active day to Saturday and stretches the existing range, so it
            // runs from Friday to Saturday instead of starting anew.
            view.Key(Keys.Right | Keys.Shift);
            Assert.Equal(Monday.AddDays(5), info.ActiveDay.Date);
            Assert.Equal(Monday.AddDays(5), info.SelectedDateRanges[0].EndDate);

            UIElement shown = Find<UIElement>(Find<MonthDay>(view.UIElement, d => d.Date == Monday), e => e.SelectableItem is Appointment);
            view.Click(Center(shown.Rect));
            // Clicking an appointment's element selects that appointment and nothing else.
            Assert.Equal(new[] { Of(info, dentist) }, info.SelectedAppointments.All);

            DateTime first = view.FirstVisibleDay.Date;
            view.Wheel(-120);
            Assert.Equal(first.AddDays(7), view.FirstVisibleDay.Date);
            bool told = false;
            view.BeforeScroll += (s, e) => { told = true; };
            // PageDown first raises BeforeScroll and then scrolls a page of VisibleWeeks weeks.
            // With five visible weeks the first day moves 35 more days, 42 from where it started.
            view.Key(Keys.PageDown);
            Assert.True(told);
            Assert.Equal(first.AddDays(7 + 7 * view.VisibleWeeks), view.FirstVisibleDay.Date);
            // Handlers run in the order they were added, so this one sets Cancel last; the wheel
            // move back by a week is cancelled and the first visible day stays where PageDown left
            // it.
            view.BeforeScroll += (s, e) => e.Cancel = true;
            view.Wheel(120);
            Assert.Equal(first.AddDays(7 + 7 * view.VisibleWeeks), view.FirstVisibleDay.Date);
        }

        [Fact]
        public void WeekViewShowsTheSevenDaysWithTheirAppointmentsAndSelectsByClicks()
        {
            ICCalendar home = ScheduleTests.Home();
            ICAppointment dentist = Add(home, Monday.AddHours(9), Monday.AddHours(10.5), false, "Dentist");
            // All day from Saturday to the following Monday, with an exclusive end, so it covers
            // Saturday and Sunday.
            Add(home, Monday.AddDays(5), Monday.AddDays(7), true, "Weekend away");
            UltraCalendarInfo info = new UltraCalendarInfo();
            Week view = Show(new Week(), info, new Size(600, 450));

            // One element per weekday from Monday on; DoesNotContain(null) then checks that each
            // of the seven was found.
            WeekDay[] days = Enumerable.Range(0, 7).Select(i => Find<WeekDay>(view.UIElement, d => d.Date == Monday.AddDays(i))).ToArray();
            Assert.DoesNotContain(null, days);
            // The expected layout stacks Monday to Wednesday in the left column, puts Thursday to
            // their right and draws Sunday below Saturday.
            Assert.Equal(days[0].Rect.Left, days[2].Rect.Left);
            Assert.True(days[3].Rect.Left > days[0].Rect.Right - 2 && days[6].Rect.Top > days[5].Rect.Top);
            Assert.Contains("Dentist|", Texts(days[0]));
            Assert.Contains("Weekend away|", Texts(days[5]));
            // The multi-day appointment appears in both weekend cells, not only in the one where
            // it starts.
            Assert.Contains("Weekend away|", Texts(days[6]));

            UIElement shown = Find<UIElement>(days[0], e => e.SelectableItem is Appointment);
            Assert.Same(Of(info, dentist), view.GetAppointmentFromPoint(Center(shown.Rect)));
            view.Click(Center(shown.Rect));
            Assert.Equal(new[] { Of(info, dentist) }, info.SelectedAppointments.All);

            // A point 5 pixels in from the left and 4 above the bottom of Wednesday;
            // GetDayFromPoint checks it before the click.
            Point inWednesday = new Point(days[2].Rect.X + 5, days[2].Rect.Bottom - 4);
            Assert.Equal(Monday.AddDays(2), view.GetDayFromPoint(inWednesday.X, inWednesday.Y).Date);
            view.Click(inWednesday);
            // Clicking a day clears the appointment selection made before and selects that day
            // instead.
            Assert.Empty(info.SelectedAppointments.All);
            Assert.Equal(Monday.AddDays(2), info.SelectedDateRanges[0].StartDate);
            Assert.Equal(Monday.AddDays(2), info.ActiveDay.Date);
        }

        [Fact]
        public void YearViewShowsMonthsMarksActivityScrollsAndSelectsTheClickedDate()
        {
            ICCalendar home = ScheduleTests.Home();
            Add(home, Monday.AddHours(9), Monday.AddHours(10), false, "Dentist");
            UltraCalendarInfo info = new UltraCalendarInfo();
            Year view = Show(new Year(), info, new Size(480, 300));

            // A 480 by 300 area fits eight months, and the first of them is the active day's
            // month.
            Assert.Equal(8, view.VisibleMonths.Count);
            Assert.Equal(6, view.VisibleMonths[0].Month.MonthNumber);
            // Year-view day elements carry their DateTime as context; Equals is used because
            // GetContext returns an object.
            YearDay busy = Find<YearDay>(view.UIElement, d => Equals(d.GetContext(typeof(DateTime)), Monday));
            YearDay free = Find<YearDay>(view.UIElement, d => Equals(d.GetContext(typeof(DateTime)), Monday.AddDays(1)));
            Assert.Equal("15", busy.Text);
            // Refresh paints at once, so the filter has recorded each drawn day before the
            // lookups; a day that was never drawn would make the dictionary indexer throw.
            FontsDrawn fonts = new FontsDrawn();
            view.DrawFilter = fonts;
            view.Refresh();
            // The day with an appointment is drawn bold; the next day, which has none, is not.
            Assert.True(fonts.Bold[busy]);
            Assert.False(fonts.Bold[free]);

            int told = 0;
            view.VisibleMonthsChanged += (s, e) => told++;
            // Of the scroll buttons, the one whose left edge lies right of the view's middle is
            // taken as the forward button.
            UIElement forward = Find<Infragistics.Win.UltraWinSchedule.MonthViewMulti.ScrollButtonUIElement>(view.UIElement, e => e.Rect.Left > view.Width / 2);
            view.Click(Center(forward.Rect));
            Assert.Equal(1, told);
            // One click shifts the months by one and raises VisibleMonthsChanged exactly once.
            Assert.Equal(7, view.VisibleMonths[0].Month.MonthNumber);

            YearDay julyTenth = Find<YearDay>(view.UIElement, d => Equals(d.GetContext(typeof(DateTime)), new DateTime(2026, 7, 10)));
            // A click on a day in the newly shown month makes it both the active day and the start
            // of the selection.
            view.Click(Center(julyTenth.Rect));
            Assert.Equal(new DateTime(2026, 7, 10), info.ActiveDay.Date);
            Assert.Equal(new DateTime(2026, 7, 10), info.SelectedDateRanges[0].StartDate);
        }

        /// <summary>Records whether each day of the year view is drawn in a bold font.</summary>
        class FontsDrawn : IUIElementDrawFilter
        {
            public readonly System.Collections.Generic.Dictionary<UIElement, bool> Bold = new System.Collections.Generic.Dictionary<UIElement, bool>();
            /// <summary>
            /// Only year-view day elements are filtered, and only at BeforeDrawForeground, when the
            /// font for the day's text is already set.
            /// </summary>
            public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams) { return drawParams.Element is YearDay ? DrawPhase.BeforeDrawForeground : DrawPhase.None; }
            public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                // Keyed by element, so a repaint overwrites the earlier entry; returning false
                // leaves the actual drawing to the control.
                Bold[drawParams.Element] = drawParams.Font.Bold;
                return false;
            }
        }
    }
}
