/*
 * Shows visibleWeeks rows of seven days, starting from a firstVisibleDay that is always a week
 * start. Week start depends on WeekendDisplayStyle. The first visible day is derived lazily from
 * the active day's month and changes only through SetFirstVisibleDay. That method aligns and
 * clamps the date, then syncs the vertical scroll bar. The scroll bar measures position in whole
 * weeks from ScrollOrigin, so scroll values and dates convert both ways through multiples of seven
 * days. Mouse wheel, key actions and active day changes all go through ScrollControl or
 * ScrollDayIntoView, and key actions move the active day and selection together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinSchedule.MonthViewSingle;

namespace Infragistics.Win.UltraWinSchedule
{
	public delegate void DayOfWeekHeaderClickedEventHandler(object sender, DayOfWeekHeaderClickedEventArgs e);

	/// <summary>
	/// The month view: rows of weeks under a header of the days of the week, each day a box with its number and
	/// its appointments, all-day events of several days as bars across the days; scrolled by weeks.
	/// </summary>
	public class UltraMonthViewSingle : UltraMonthViewSingleBase
	{
		UltraMonthViewSingleUIElement element;
		/// <summary>
		/// Created in the constructor and disposed in Dispose; its value counts weeks from
		/// ScrollOrigin.
		/// </summary>
		internal ScrollBarInfo scrollBar;
		KeyActionMappings keyActionMappings;
		/// <summary>
		/// Kept between 1 and 6 by the VisibleWeeks setter.
		/// </summary>
		int visibleWeeks = 5;
		/// <summary>
		/// MinValue means not yet computed; GetFirstVisibleDayAsDateTime fills it on first use.
		/// </summary>
		DateTime firstVisibleDay = DateTime.MinValue;
		WeekendDisplayStyleEnum weekendDisplayStyle = WeekendDisplayStyleEnum.Full;

		public UltraMonthViewSingle()
		{
			scrollBar = new ScrollBarInfo(this, Orientation.Vertical, Appearances);
			// Scroll bar moves are turned into first-visible-day changes by ScrollBarScroll.
			scrollBar.Scroll += ScrollBarScroll;
		}

		protected override ControlUIElementBase ControlUIElement { get { return element ?? (element = new UltraMonthViewSingleUIElement(this)); } }

		public event DayOfWeekHeaderClickedEventHandler DayOfWeekHeaderClicked;

		internal void OnDayOfWeekHeaderClicked(DayOfWeekHeaderClickedEventArgs e) { if (DayOfWeekHeaderClicked != null) DayOfWeekHeaderClicked(this, e); }

		#region Properties

		public int VisibleWeeks
		{
			get { return visibleWeeks; }
			// Out-of-range values are clamped rather than rejected: 0 becomes 1 and 9 becomes 6.
			// The scroll bar is resynced so its large change matches one page of weeks.
			set { visibleWeeks = Math.Max(1, Math.Min(6, value)); SyncScrollBar(); NotifyPropChange(PropertyIds.VisibleDays); }
		}

		public WeekendDisplayStyleEnum WeekendDisplayStyle
		{
			get { return weekendDisplayStyle; }
			set
			{
				weekendDisplayStyle = value;
				// Week start depends on this style, so an already computed first day is realigned.
				// An uncomputed one stays MinValue and is derived later with the new style.
				if (firstVisibleDay != DateTime.MinValue) firstVisibleDay = WeekStart(firstVisibleDay);
				NotifyPropChange(PropertyIds.VisibleDays);
			}
		}
		internal WeekendDisplayStyleEnum InternalGetWeekendDisplayStyle() { return weekendDisplayStyle; }

		public ActivityDisplayStyleEnum ActivityDisplayStyle { get; set; } = ActivityDisplayStyleEnum.Appointments;
		public DayDisplayStyleEnum DayOfWeekHeaderDisplayStyle { get; set; } = DayDisplayStyleEnum.Automatic;
		public YearDisplayStyleEnum YearDisplayStyle { get; set; } = YearDisplayStyleEnum.FirstDayOfYear;
		public bool DayOfWeekHeadersVisible { get; set; } = true;
		public bool WeekNumbersVisible { get; set; }

		/// <summary>The number of weeks a wheel notch or arrow scrolls.</summary>
		public int ScrollChangeSmall { get; set; } = 1;
		/// <summary>
		/// One page: the number of weeks currently shown.
		/// </summary>
		public int ScrollChangeLarge { get { return visibleWeeks; } }

		/// <summary>The first day shown: the first day of the week of the top row; at first, the week of the first
		/// of the active day's month.</summary>
		public Day FirstVisibleDay { get { return CalendarInfo.GetDay(GetFirstVisibleDayAsDateTime(), true); } }

		internal DateTime GetFirstVisibleDayAsDateTime()
		{
			if (firstVisibleDay == DateTime.MinValue)
			{
				DateTime active = CalendarInfo.ActiveDay.Date;
				// AddDays(1 - Day) goes back to the 1st of the month: the 17th moves back 16 days.
				// The week containing that 1st becomes the top row.
				firstVisibleDay = WeekStart(active.AddDays(1 - active.Day));
				// The field is set before this call, so the nested read inside SyncScrollBar
				// returns it instead of recomputing.
				SyncScrollBar();
			}
			return firstVisibleDay;
		}

		/// <summary>The first day of the date's week: the culture's first day of the week, Monday when the weekend is
		/// compressed (Saturday and Sunday share the last column).</summary>
		internal DateTime WeekStart(DateTime date)
		{
			System.DayOfWeek first = weekendDisplayStyle == WeekendDisplayStyleEnum.Compressed ? System.DayOfWeek.Monday
				: System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			date = date.Date;
			// Steps back the number of days since the first weekday. With Monday first, a
			// Wednesday goes back (3 - 1 + 7) % 7 = 2 days and a Sunday (0 - 1 + 7) % 7 = 6;
			// adding 7 keeps the remainder non-negative.
			return date.AddDays(-(((int)date.DayOfWeek - (int)first + 7) % 7));
		}

		/// <summary>
		/// Five visible weeks end 34 days after the first visible day.
		/// </summary>
		DateTime LastVisibleDay { get { return GetFirstVisibleDayAsDateTime().AddDays(7 * visibleWeeks - 1); } }

		#endregion

		#region Scrolling

		/// <summary>
		/// The earliest allowed top row and the date of scroll value 0: the week start of the day a
		/// week after MinDate.
		/// </summary>
		DateTime ScrollOrigin { get { return WeekStart(CalendarInfo.MinDate.AddDays(7)); } }

		void SyncScrollBar()
		{
			scrollBar.Minimum = 0;
			// Whole weeks from the origin to MaxDate, truncated; a partial final week does not add
			// a step.
			scrollBar.Maximum = (int)((CalendarInfo.MaxDate - ScrollOrigin).TotalDays / 7);
			scrollBar.LargeChange = visibleWeeks;
			scrollBar.SmallChange = ScrollChangeSmall;
			// A first visible day 70 days after the origin gives a value of 10.
			scrollBar.Value = (int)((GetFirstVisibleDayAsDateTime() - ScrollOrigin).TotalDays / 7);
		}

		void ScrollBarScroll(object sender, ScrollEventArgs e)
		{
			if (e.NewValue == e.OldValue) return;
			BeforeScrollEventArgs before = new BeforeScrollEventArgs(this, e.Type);
			OnBeforeScroll(before);
			// A cancelled scroll writes the old value back into the event arguments, and the first
			// visible day is kept.
			if (before.Cancel) { e.NewValue = e.OldValue; return; }
			// The new value maps back to a date as the origin plus seven days per step.
			SetFirstVisibleDay(ScrollOrigin.AddDays(7 * e.NewValue));
		}

		void SetFirstVisibleDay(DateTime date)
		{
			// Any date is aligned to its week start and raised to the origin if earlier, so the
			// top row always starts a week within range.
			date = WeekStart(date);
			if (date < ScrollOrigin) date = ScrollOrigin;
			// An unchanged day returns early and skips resyncing and relayout.
			if (date == firstVisibleDay) return;
			firstVisibleDay = date;
			SyncScrollBar();
			ControlUIElement.DirtyChildElements(true);
		}

		/// <summary>Scrolls by weeks, up or down, telling BeforeScroll first when asked (it may cancel).</summary>
		internal void ScrollControl(int weeks, bool up, ScrollEventType type, bool fireEvents)
		{
			if (fireEvents)
			{
				BeforeScrollEventArgs before = new BeforeScrollEventArgs(this, type);
				OnBeforeScroll(before);
				if (before.Cancel) return;
			}
			// Up means earlier weeks, so the offset is negated.
			SetFirstVisibleDay(GetFirstVisibleDayAsDateTime().AddDays(7 * (up ? -weeks : weeks)));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Each wheel notch is 120 units of delta, and small or partial deltas still count as
			// one notch. A delta of 240 scrolls 2 x ScrollChangeSmall weeks, upward when positive.
			int notches = Math.Max(1, Math.Abs(e.Delta) / 120);
			ScrollControl(ScrollChangeSmall * notches, e.Delta > 0, e.Delta > 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement, true);
		}

		/// <summary>Brings the day into view; with makeFirst (or when it is out of view) its week becomes the top row.</summary>
		public void ScrollDayIntoView(DateTime date, bool makeFirst)
		{
			// Without makeFirst, a day already in view causes no scroll; an out-of-view day's week
			// becomes the top row.
			if (makeFirst || date.Date < GetFirstVisibleDayAsDateTime() || date.Date > LastVisibleDay) SetFirstVisibleDay(date);
		}

		protected override void CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e)
		{
			// Only active day changes scroll, and only as far as needed to show the day; the base
			// handling runs afterwards in every case.
			if (e != null && e.PropChangeInfo != null && PropertyIds.ActiveDay.Equals(e.PropChangeInfo.PropId)) ScrollDayIntoView(CalendarInfo.ActiveDay.Date, false);
			base.CalendarInfoChanged(sender, e);
		}

		#endregion

		#region Layout helpers

		/// <summary>
		/// A compressed weekend shares one column, leaving six headers.
		/// </summary>
		internal int GetNumberOfVisibleHeaders() { return weekendDisplayStyle == WeekendDisplayStyleEnum.Compressed ? 6 : 7; }
		/// <summary>
		/// Seven days per week are counted even when the weekend is compressed.
		/// </summary>
		internal int GetNumberOfVisibleDays() { return 7 * visibleWeeks; }
		internal DateTime GetNextVisibleDay(DateTime date) { return date.AddDays(1); }
		internal bool IsWeekendDay(DateTime date) { return date.DayOfWeek == System.DayOfWeek.Saturday || date.DayOfWeek == System.DayOfWeek.Sunday; }
		internal int GetDayNumberBorderPaddingConst() { return 1; }
		internal string GetDayPortionOfDisplayString(int day) { return day.ToString(); }
		internal Rectangle GetGenericHeaderRect() { return new Rectangle(0, 0, ClientSize.Width, Font.Height + 4); }
		/// <summary>
		/// The week-number area is as wide as a two-digit number plus 6 pixels.
		/// </summary>
		internal int GetPreWeekAreaWidth() { return MeasureString("53", null).Width + 6; }
		internal int GetScrollbarWidth() { return SystemInformation.VerticalScrollBarWidth; }
		internal UIElementBorderStyle GetResolvedBorderStyleDayOfWeekHeader() { return UIElementBorderStyle.Solid; }
		internal UIElementBorderStyle GetResolvedBorderStyleWeekNumber() { return UIElementBorderStyle.Solid; }

		internal MonthViewSingle.DayUIElement FindDayUIElement(DateTime date) { return FindDayUIElement<MonthViewSingle.DayUIElement>(date); }
		internal MonthViewSingle.DayUIElement GetDayUIElementFromPoint(int x, int y) { return GetDayUIElementFromPoint<MonthViewSingle.DayUIElement>(x, y); }

		internal void ResolveDayOfWeekHeaderAppearance(ref DayOfWeek dayOfWeek, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The shared look is merged first, then header fallbacks, then control-level defaults.
			if (CalendarLook.DayOfWeekHeaderAppearance != null) CalendarLook.DayOfWeekHeaderAppearance.MergeData(ref appearance, ref requestedProps);
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Control; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Center; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextVAlign, delegate(ref AppearanceData a) { a.TextVAlign = VAlign.Middle; });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveWeekHeaderAppearance(DateTime date, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Control; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Center; });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		#endregion

		#region Keys

		internal KeyActionMappings KeyActionMappings { get { return keyActionMappings ?? (keyActionMappings = new KeyActionMappings()); } }

		internal UltraMonthViewSingleState CurrentState
		{
			get
			{
				UltraCalendarInfo info = CalendarInfo;
				UltraMonthViewSingleState state = UltraMonthViewSingleState.Day;
				// DayFirstInWeek is set when the active day is itself a week start under the
				// current weekend style.
				if (info.ActiveDay.Date == WeekStart(info.ActiveDay.Date)) state |= UltraMonthViewSingleState.DayFirstInWeek;
				if (AutoAppointmentDialog) state |= UltraMonthViewSingleState.AutoAppointmentDialogEnabled;
				// Selected appointments make the activity the pivot item; otherwise the day is, so
				// key mappings can tell the two cases apart.
				if (info.SelectedAppointments.Count > 0) state |= UltraMonthViewSingleState.SelectedAppointments | UltraMonthViewSingleState.PivotItemIsActivity;
				else state |= UltraMonthViewSingleState.NoSelectedActivities | UltraMonthViewSingleState.PivotItemIsDay;
				return state;
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				// Arrow keys are claimed as input keys so they reach the control's key handling
				// instead of moving focus.
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Moves the active day (and the selection with it, extended with Shift), scrolls, or acts on the
		/// selected appointments.</summary>
		internal void PerformKeyAction(Enum actionCode, bool shift, bool ctrl)
		{
			UltraCalendarInfo info = CalendarInfo;
			DateTime active = info.ActiveDay.Date;
			switch ((UltraMonthViewSingleAction)actionCode)
			{
				case UltraMonthViewSingleAction.NextDay: MoveActiveDay(active.AddDays(1), shift); break;
				case UltraMonthViewSingleAction.PreviousDay: MoveActiveDay(active.AddDays(-1), shift); break;
				case UltraMonthViewSingleAction.SameDayOfWeekInNextWeek: MoveActiveDay(active.AddDays(7), shift); break;
				case UltraMonthViewSingleAction.SameDayOfWeekInPreviousWeek: MoveActiveDay(active.AddDays(-7), shift); break;
				// First and last day of the week follow WeekStart, so they depend on the weekend
				// style and culture.
				case UltraMonthViewSingleAction.FirstDayInWeek: MoveActiveDay(WeekStart(active), shift); break;
				case UltraMonthViewSingleAction.LastDayInWeek: MoveActiveDay(WeekStart(active).AddDays(6), shift); break;
				case UltraMonthViewSingleAction.ScrollUpByLargeChange: ScrollControl(ScrollChangeLarge, true, ScrollEventType.LargeDecrement, true); break;
				case UltraMonthViewSingleAction.ScrollDownByLargeChange: ScrollControl(ScrollChangeLarge, false, ScrollEventType.LargeIncrement, true); break;
				case UltraMonthViewSingleAction.ToggleDaySelection: info.ActiveDay.Selected = !info.ActiveDay.Selected; break;
				// Opens the dialog for the first selected appointment only.
				case UltraMonthViewSingleAction.DisplayAppointmentDialog: info.DisplayAppointmentDialog(info.SelectedAppointments[0]); break;
				// Adding opens a new-appointment dialog for the active day, and only when
				// AutoAppointmentDialog is on.
				case UltraMonthViewSingleAction.AddNewAppointment: if (AutoAppointmentDialog) info.DisplayAppointmentDialog(active, active, true); break;
				case UltraMonthViewSingleAction.RemoveSelectedActivities:
					// Each selected appointment is removed from the calendar's appointment list.
					foreach (Appointment a in info.SelectedAppointments.All) info.Appointments.Remove(a);
					break;
			}
		}

		void MoveActiveDay(DateTime date, bool extend)
		{
			UltraCalendarInfo info = CalendarInfo;
			// An unselectable target leaves both the active day and the selection as they were.
			if (!info.IsDateSelectable(date)) return;
			// The anchor is read before the active day changes, from the start of the first
			// selected range or else the current active day.
			DateTime anchor = info.SelectedDateRanges.Count > 0 ? info.SelectedDateRanges[0].StartDate : info.ActiveDay.Date;
			info.ActiveDay = info.GetDay(date, true);
			// The range is ordered whichever way the move went: anchor 10th and target 13th
			// selects the 10th to the 13th, and target 7th selects the 7th to the 10th.
			if (extend) SelectDates(anchor < date ? anchor : date, anchor < date ? date : anchor);
			else SelectDates(date, date);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The scroll bar created in the constructor is released with the control.
			if (disposing) scrollBar.Dispose();
			base.Dispose(disposing);
		}
	}
}
