/*
 * Lays out a grid of small month calendars sized from the control's font and client area. Measure
 * caches a MetricInfo that is discarded on resize or font change. UpdateVisibleMonths rebuilds the
 * visible months from FirstMonth when the count or first month differs. Scrolling moves FirstMonth
 * within the calendar's date limits. Changes of the calendar's active day scroll the grid to show
 * it, and a left click on a day makes it the active day and the single selected day. Appearance
 * resolution layers the shared look, state defaults and then control defaults into each day,
 * header and month header.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The base of the year (multi-month) view: as many small month calendars as fit, each with its header (the
	/// first and last with scroll buttons), the days of the week and six rows of days; a click selects a day.
	/// </summary>
	public abstract class UltraMonthViewMultiBase : UltraScheduleControlBase
	{
		/// <summary>
		/// Cached measurements; null means stale, and MonthSizeInfo remeasures on next read.
		/// </summary>
		MetricInfo metrics;
		/// <summary>
		/// MinValue marks that no first month has been chosen yet; FirstMonth then derives it from
		/// the active day.
		/// </summary>
		DateTime firstMonth = DateTime.MinValue;
		VisibleMonthsCollection visibleMonths;
		Infragistics.Win.ToolTip toolTip;

		/// <summary>
		/// The tool tip lives as long as the control and is released in Dispose.
		/// </summary>
		protected UltraMonthViewMultiBase() { toolTip = new Infragistics.Win.ToolTip(this); }

		public event EventHandler VisibleMonthsChanged;

		#region Properties

		public AppearanceBase Appearance { get { return ViewAppearanceHolder.Appearance; } set { ViewAppearanceHolder.Appearance = value; NotifyPropChange(PropertyIds.Appearance); } }
		public AppearanceBase MonthPopupAppearance { get; set; }
		public AppearanceBase ScrollButtonAppearance { get; set; }

		public UIElementBorderStyle BorderStyle { get; set; } = UIElementBorderStyle.Solid;
		public UIElementBorderStyle BorderStyleCalendar { get; set; } = UIElementBorderStyle.None;
		public UIElementBorderStyle BorderStyleDay { get; set; } = UIElementBorderStyle.None;
		public UIElementBorderStyle BorderStyleMonthHeader { get; set; } = UIElementBorderStyle.None;
		/// <summary>
		/// Returns BorderStyleDay unchanged.
		/// </summary>
		internal UIElementBorderStyle BorderStyleDayResolved { get { return BorderStyleDay; } }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public ContentAlignment CalendarAlign { get; set; } = ContentAlignment.TopCenter;
		public Size MonthHeaderPadding { get; set; }
		public ResizeMode ResizeMode { get; set; }
		public bool SupportThemes { get; set; }
		public bool TrailingDaysVisible { get; set; } = true;
		public bool WeekNumbersVisible { get; set; }

		/// <summary>
		/// These members return fixed values and have no setters.
		/// </summary>
		internal bool AllowMonthSelection { get { return false; } }
		internal bool PlaceHoldersVisible { get { return false; } }
		internal bool OverrideFontSettings { get { return false; } }
		internal DayDisplayStyle DayDisplayStyle { get { return DayDisplayStyle.Text; } }
		internal bool IsDesignMode { get { return DesignMode; } }

		/// <summary>The months shown, the first from the month of the active day until scrolled.</summary>
		public VisibleMonthsCollection VisibleMonths { get { return visibleMonths ?? (visibleMonths = new VisibleMonthsCollection()); } }

		internal DateTime FirstMonth
		{
			get
			{
				// The first of the active day's month is chosen: an active day on the 17th gives
				// the 1st of that same month and year.
				if (firstMonth == DateTime.MinValue) firstMonth = new DateTime(CalendarInfo.ActiveDay.Date.Year, CalendarInfo.ActiveDay.Date.Month, 1);
				return firstMonth;
			}
		}

		#endregion

		#region Sizes

		/// <summary>The sizes of the parts of a month, for the control's font and size.</summary>
		public class MetricInfo
		{
			public Size DaySize;
			public Size WeekNumberSize;
			public Size TextUIElementAdjustment;
			public bool ShowWeekNumberArea;
			public bool IsPartialDayBorder;
			public System.DayOfWeek FirstVisibleDayOfWeek;
			public int HeaderHeight;
			public int Columns = 1, Rows = 1;
			public Size MonthSize;
		}

		internal MetricInfo MonthSizeInfo { get { return metrics ?? (metrics = Measure()); } }

		MetricInfo Measure()
		{
			MetricInfo m = new MetricInfo();
			Size text;
			// The reference graphics is disposed right after measuring a two-digit day number,
			// which sets the base cell size.
			using (Graphics g = DrawUtility.CreateReferenceGraphics(this)) text = Size.Ceiling(g.MeasureString("30", Font));
			m.HeaderHeight = Font.Height + 4 + MonthHeaderPadding.Height * 2;
			// The least month size is seven columns of (text width + 2) and the header plus seven
			// rows of (text height + 1). With text 14x13 and header 20 that is 112 by 118.
			Size least = new Size(7 * (text.Width + 2), m.HeaderHeight + 7 * (text.Height + 1));
			Rectangle area = DisplayRectangle;
			// Whole months that fit, never below one. A 400x300 area with a 112x118 least size
			// gives 3 columns and 2 rows.
			m.Columns = Math.Max(1, area.Width / least.Width);
			m.Rows = Math.Max(1, area.Height / least.Height);
			// Each month takes an equal share of the area but never less than the least size:
			// 400/3 = 133 wide and 300/2 = 150 high in that example.
			m.MonthSize = new Size(Math.Max(least.Width, area.Width / m.Columns), Math.Max(least.Height, area.Height / m.Rows));
			// Seven day columns and seven rows below the header: 133/7 = 19 and (150 - 20)/7 = 18
			// in the example.
			m.DaySize = new Size(m.MonthSize.Width / 7, (m.MonthSize.Height - m.HeaderHeight) / 7);
			DayOfWeek first = CalendarInfo.DaysOfWeek.GetFirstVisibleDay();
			// When the calendar reports no first visible day, the grid starts on Sunday.
			m.FirstVisibleDayOfWeek = first == null ? System.DayOfWeek.Sunday : first.DayOfTheWeek;
			return m;
		}

		protected override void OnResize(EventArgs e)
		{
			// Dropping the cache here makes the next MonthSizeInfo read recompute columns and rows
			// for the new size.
			metrics = null;
			base.OnResize(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// Text height and width feed every size, so a new font also invalidates the cache.
			metrics = null;
			base.OnFontChanged(e);
		}

		/// <summary>Fills the months to show from the first, for the number that fit; tells VisibleMonthsChanged when
		/// they are other months than before.</summary>
		internal void UpdateVisibleMonths()
		{
			int count = MonthSizeInfo.Columns * MonthSizeInfo.Rows;
			// Count is at least 1 because columns and rows are never below one, so index 0 exists
			// whenever the counts match; an unchanged grid returns without raising the event.
			if (VisibleMonths.Count == count && VisibleMonths[0].Month.MonthNumber == FirstMonth.Month && VisibleMonths[0].Month.Year.YearNumber == FirstMonth.Year) return;
			VisibleMonths.list.Clear();
			for (int i = 0; i < count; i++)
				VisibleMonths.list.Add(new VisibleMonth(CalendarInfo, FirstMonth.AddMonths(i), i == 0 || TrailingDaysVisible, i == count - 1 || TrailingDaysVisible));
			// Raised only after a rebuild, that is when the number of months or the first month
			// differed.
			if (VisibleMonthsChanged != null) VisibleMonthsChanged(this, EventArgs.Empty);
		}

		/// <summary>Scrolls by months (back when negative).</summary>
		public void ScrollMonths(int months)
		{
			DateTime month = FirstMonth.AddMonths(months);
			// A target outside the calendar's MinDate to MaxDate is ignored entirely. Because the
			// target is always the 1st, a MinDate later in that month also blocks scrolling to it.
			if (month < CalendarInfo.MinDate || month > CalendarInfo.MaxDate) return;
			firstMonth = month;
			// Elements are marked dirty before the month list is refilled; the next paint rebuilds
			// them from the new list.
			ControlUIElement.DirtyChildElements(true);
			UpdateVisibleMonths();
		}

		#endregion

		#region Calendar

		protected override void OnCalendarInfoAttach(UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo)
		{
			// The old calendar is unhooked first so a detached calendar no longer drives scrolling
			// here.
			if (oldInfo != null) oldInfo.CalendarInfoChanged -= CalendarInfoChanged;
			if (newInfo != null) newInfo.CalendarInfoChanged += CalendarInfoChanged;
			// Resetting the first month and emptying the list forces both to be recomputed from
			// the new calendar on the next read and paint.
			firstMonth = DateTime.MinValue;
			VisibleMonths.list.Clear();
			ControlUIElement.DirtyChildElements(true);
		}

		protected override void OnCalendarLookAttach(UltraCalendarLook newLook, UltraCalendarLook oldLook) { ControlUIElement.DirtyChildElements(true); }

		/// <summary>The calendar changed: the active day is brought into view, the days drawn again.</summary>
		void CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e)
		{
			DateTime active = CalendarInfo.ActiveDay.Date;
			int shown = MonthSizeInfo.Columns * MonthSizeInfo.Rows;
			// Only an active day change moves the grid, and only when the day falls before
			// FirstMonth or on or after the month just past the last shown.
			if (PropertyIds.ActiveDay.Equals(e.PropChangeInfo.PropId) && (active < FirstMonth || active >= FirstMonth.AddMonths(shown)))
				ScrollMonths((active.Year - FirstMonth.Year) * 12 + active.Month - FirstMonth.Month);
			ControlUIElement.DirtyChildElements(true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			UIElement root = ControlUIElement;
			// Walks from the element under the pointer up through its parents, so a click on text
			// inside a day still finds the day; the first day element found ends the walk.
			for (UIElement el = root.ElementFromPoint(new Point(e.X, e.Y)); el != null; el = el.Parent)
			{
				MonthViewMulti.DayUIElement dayElement = el as MonthViewMulti.DayUIElement;
				if (dayElement == null) continue;
				Day day = (Day)dayElement.GetContext(typeof(Day));
				// An unselectable day stops the click with no change to the active day or
				// selection.
				if (!CalendarInfo.IsDateSelectable(day.Date)) return;
				CalendarInfo.ActiveDay = day;
				// The selection is replaced only when it is not already exactly this single day.
				if (!(CalendarInfo.SelectedDateRanges.Count == 1 && CalendarInfo.SelectedDateRanges[0].StartDate == day.Date && CalendarInfo.SelectedDateRanges[0].EndDate == day.Date))
					CalendarInfo.SelectedDateRanges.SetRange(day.Date, day.Date);
				return;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The month list is brought up to date before painting, so a resize or scroll since
			// the last paint is reflected.
			UpdateVisibleMonths();
			base.OnPaint(e);
		}

		#endregion

		#region Appearances and captions

		internal void ResolveDayAppearance(DateTime date, VisibleMonth visibleMonth, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool placeHolder)
		{
			UltraCalendarInfo info = CalendarInfo;
			// True for days of a neighbouring month shown in this month's grid; false when no
			// visible month is given.
			bool otherMonth = visibleMonth != null && date.Month != visibleMonth.Month.MonthNumber;
			bool hasActivity = info.DoesDateRangeHaveActivity(date, date, false);
			// The look receives false for isAlternateMonth and the other-month flag as its last
			// argument.
			CalendarLook.ResolveDayAppearance(date, ref appearance, ref requestedProps, info.SelectedDateRanges.Exists(date), info.ActiveDay.Date == date.Date,
				hasActivity, false, info, otherMonth);
			// Fallbacks follow the look's merge: bold text for days with appointments, highlight
			// colours for selected days and grey text for days of another month.
			if (hasActivity) UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.FontBold, delegate(ref AppearanceData a) { a.FontData.Bold = DefaultableBoolean.True; });
			if (info.SelectedDateRanges.Exists(date))
			{
				UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Highlight; });
				UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.ForeColor, delegate(ref AppearanceData a) { a.ForeColor = SystemColors.HighlightText; });
			}
			if (otherMonth) UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.ForeColor, delegate(ref AppearanceData a) { a.ForeColor = SystemColors.GrayText; });
			// Control-level appearance and defaults come last, after all day-specific layers.
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveDayOfWeekHeaderAppearance(System.DayOfWeek dayOfWeek, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool unused)
		{
			if (CalendarLook.DayOfWeekHeaderAppearance != null) CalendarLook.DayOfWeekHeaderAppearance.MergeData(ref appearance, ref requestedProps);
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveMonthHeaderAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (CalendarLook.MonthHeaderAppearance != null) CalendarLook.MonthHeaderAppearance.MergeData(ref appearance, ref requestedProps);
			// The month header falls back to the system control colour before the control-level
			// defaults.
			UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Control; });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveControlAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (HasViewAppearance) Appearance.MergeData(ref appearance, ref requestedProps);
			Color back = BackColor;
			// The control's BackColor is copied into a local first so the anonymous setter uses
			// the value at resolve time.
			UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = back; });
			UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.ForeColor, delegate(ref AppearanceData a) { a.ForeColor = SystemColors.WindowText; });
			UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Center; });
			UltraMonthViewSingleBase.Default(ref appearance, ref requestedProps, AppearancePropFlags.TextVAlign, delegate(ref AppearanceData a) { a.TextVAlign = VAlign.Middle; });
		}

		/// <summary>The first letter of the day's name, as a small calendar heads its columns.</summary>
		internal string GetDayOfWeekCaption(DayOfWeek dayOfWeek) { return dayOfWeek.ShortDescriptionResolved.Substring(0, 1); }

		/// <summary>
		/// Intentionally leaves the appearance unchanged.
		/// </summary>
		internal void InitializeFontOverride(ref AppearanceData appearance) { }

		/// <summary>Shows the subjects of the day's appointments as a tool tip.</summary>
		internal void DisplayDayToolTip(DateTime date)
		{
			string text = string.Empty;
			// Subjects are joined with newlines, with no separator before the first.
			foreach (Appointment a in CalendarInfo.GetAppointmentsInRange(date, date)) text += (text.Length > 0 ? "\n" : "") + a.Subject;
			// A day without appointments shows no tool tip at all.
			if (text.Length == 0) return;
			toolTip.ToolTipText = text;
			Point p = MousePosition;
			// The 160 by 16 rectangle starts 16 pixels below the pointer's screen position.
			toolTip.Show(new Rectangle(p.X, p.Y + 16, 160, 16));
		}

		internal void HideDayToolTip() { toolTip.Hide(); }

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The field is nulled so a repeated Dispose does not dispose the tool tip twice.
			if (disposing && toolTip != null) { toolTip.Dispose(); toolTip = null; }
			base.Dispose(disposing);
		}
	}

	/// <summary>The year view of the calendar tool.</summary>
	public class UltraMonthViewMulti : UltraMonthViewMultiBase
	{
		UltraMonthViewMultiUIElement element;

		/// <summary>
		/// The root element is created on first access and reused afterwards.
		/// </summary>
		protected override ControlUIElementBase ControlUIElement { get { return element ?? (element = new UltraMonthViewMultiUIElement(this)); } }

		public bool AutoAppointmentDialog { get; set; }
	}
}
