/*
 * Builds and lays out the element tree of the year (multi-month) view, and turns its arrow keys
 * and header buttons into moves of the active day and scrolls. The root element asks the control
 * to refresh its visible months. It then places one MonthUIElement per month in a grid whose
 * column count and cell size come from MonthSizeInfo. Each month places its header, a day-of-week
 * row and one WeekUIElement per week, and each week holds one day area. Every
 * PositionChildElements detaches the old children first and pulls matching elements back out by
 * type, so elements are reused from layout to layout instead of rebuilt.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>A month shown by the year view: its month and the weeks that hold its days.</summary>
	public class VisibleMonth
	{
		/// <summary>
		/// Always makes six weeks, the first holding the first of the month and each later one
		/// starting seven days on, so 42 days are covered. For example, the first of March gives
		/// weeks for March 1, 8, 15, 22 and 29 and April 5, which is enough for a 31-day month
		/// whose first day falls in the last column.
		/// </summary>
		internal VisibleMonth(UltraCalendarInfo calendarInfo, DateTime firstOfMonth, bool showsLeadingDays, bool showsTrailingDays)
		{
			Month = new Month(firstOfMonth.Year, firstOfMonth.Month);
			Week[] weeks = new Week[6];
			for (int i = 0; i < 6; i++) weeks[i] = calendarInfo.GetWeek(firstOfMonth.AddDays(7 * i));
			Weeks = weeks;
			ShowsLeadingDays = showsLeadingDays;
			ShowsTrailingDays = showsTrailingDays;
		}

		public Month Month { get; private set; }
		public Week[] Weeks { get; private set; }
		public bool ShowsLeadingDays { get; private set; }
		public bool ShowsTrailingDays { get; private set; }
		public bool HasDayOfWeekHeader { get { return true; } }
	}

	/// <summary>
	/// Filled by the control through the internal list. All returns a new array on each call, which
	/// MonthHeaderUIElement searches to find a month's position.
	/// </summary>
	public class VisibleMonthsCollection
	{
		internal readonly ArrayList list = new ArrayList();
		public int Count { get { return list.Count; } }
		public VisibleMonth this[int index] { get { return (VisibleMonth)list[index]; } }
		public object[] All { get { return list.ToArray(); } }
	}

	/// <summary>The root of the year view: the months in rows and columns, aligned as CalendarAlign says.</summary>
	public class UltraMonthViewMultiUIElement : ControlUIElementBase
	{
		/// <summary>
		/// Created on first use by the KeyActionMappings property below.
		/// </summary>
		KeyActionMappings keyActionMappings;

		public UltraMonthViewMultiUIElement(UltraMonthViewMulti control) : base(control, control) { }

		UltraMonthViewMulti View { get { return (UltraMonthViewMulti)Control; } }

		public override UIElementBorderStyle BorderStyle { get { return View.BorderStyle; } }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			View.ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		protected override void PositionChildElements()
		{
			// The old children are kept aside and the collection is cleared, so ChildElements
			// starts empty while ExtractExistingElement can still hand back elements to reuse.
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			UltraMonthViewMulti view = View;
			// Refreshed before MonthSizeInfo and VisibleMonths are read, so the layout uses the
			// current months.
			view.UpdateVisibleMonths();
			UltraMonthViewMultiBase.MetricInfo m = view.MonthSizeInfo;
			Rectangle inside = RectInsideBorders;
			// Centres the grid horizontally; Math.Max keeps it from starting left of the border
			// when the space is too narrow. For example, an inner width of 700 with 3 columns of
			// 200 gives a left offset of 50.
			int left = inside.Left + Math.Max(0, inside.Width - m.Columns * m.MonthSize.Width) / 2;
			for (int i = 0; i < view.VisibleMonths.Count; i++)
			{
				MonthUIElement month = (MonthUIElement)ExtractExistingElement(old, typeof(MonthUIElement), true) ?? new MonthUIElement(this);
				month.VisibleMonth = view.VisibleMonths[i];
				// Months fill row by row: with 3 columns, month 4 goes to column 1 of row 1.
				month.Rect = new Rectangle(left + (i % m.Columns) * m.MonthSize.Width, inside.Top + (i / m.Columns) * m.MonthSize.Height, m.MonthSize.Width, m.MonthSize.Height);
				// Marks the reused month's children for layout again, since its month or rectangle
				// may have changed.
				month.DirtyChildElements(false);
				ChildElements.Add(month);
			}
		}

		protected override KeyActionMappingsBase KeyActionMappings { get { return keyActionMappings ?? (keyActionMappings = new KeyActionMappings()); } }
		/// <summary>
		/// The state is always ActiveDay, so every mapping that requires that state can fire.
		/// </summary>
		protected override long CurrentState { get { return (long)MonthViewMultiState.ActiveDay; } }

		/// <summary>Moves the active day, and the selection with it, by a day or a week.</summary>
		protected override bool PerformKeyAction(Enum actionCode, bool shiftKeyDown, bool ctlKeyDown)
		{
			MonthViewMultiAction action = (MonthViewMultiAction)actionCode;
			// Any action other than NextDay, PreviousDay or NextWeek moves by -7, which is what
			// PreviousWeek needs.
			int days = action == MonthViewMultiAction.NextDay ? 1 : action == MonthViewMultiAction.PreviousDay ? -1 : action == MonthViewMultiAction.NextWeek ? 7 : -7;
			UltraCalendarInfo info = View.CalendarInfo;
			DateTime date = info.ActiveDay.Date.AddDays(days);
			// An unselectable target returns false and changes nothing; no further day is tried.
			// For example, NextDay on MaxDate returns false.
			if (!info.IsDateSelectable(date)) return false;
			info.ActiveDay = info.GetDay(date, true);
			// The selection shrinks to the single new day.
			info.SelectedDateRanges.SetRange(date, date);
			return true;
		}
	}

	/// <summary>A month: its header, the days of the week, and six weeks of days.</summary>
	public class MonthUIElement : UIElement
	{
		public MonthUIElement(UIElement parent) : base(parent) { }

		/// <summary>
		/// Stored as PrimaryContext so that descendants such as MonthHeaderUIElement can find the
		/// month through GetContext.
		/// </summary>
		public VisibleMonth VisibleMonth { get { return (VisibleMonth)PrimaryContext; } internal set { PrimaryContext = value; } }

		public override UIElementBorderStyle BorderStyle { get { return ((UltraMonthViewMultiBase)Control).BorderStyleCalendar; } }

		protected override void DrawBackColor(ref UIElementDrawParams drawParams) { }

		protected override void PositionChildElements()
		{
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			UltraMonthViewMultiBase view = (UltraMonthViewMultiBase)Control;
			UltraMonthViewMultiBase.MetricInfo m = view.MonthSizeInfo;
			Rectangle inside = RectInsideBorders;
			// The day grid is seven day widths wide and centred in the month. For example, a day
			// width of 20 gives 140, and in an inner width of 160 it starts 10 in. The header
			// still spans the full width.
			int width = m.DaySize.Width * 7, left = inside.Left + (inside.Width - width) / 2;
			MonthHeaderUIElement header = (MonthHeaderUIElement)ExtractExistingElement(old, typeof(MonthHeaderUIElement), true) ?? new MonthHeaderUIElement(this);
			header.Rect = new Rectangle(inside.Left, inside.Top, inside.Width, m.HeaderHeight);
			header.DirtyChildElements(false);
			ChildElements.Add(header);
			int top = inside.Top + m.HeaderHeight;
			DayOfWeekHeaderAreaUIElement days = (DayOfWeekHeaderAreaUIElement)ExtractExistingElement(old, typeof(DayOfWeekHeaderAreaUIElement), true) ?? new DayOfWeekHeaderAreaUIElement(this);
			days.Rect = new Rectangle(left, top, width, m.DaySize.Height);
			days.DirtyChildElements(false);
			ChildElements.Add(days);
			// top moves down one day height before each week, so the first week sits just under
			// the day-of-week row.
			for (int i = 0; i < VisibleMonth.Weeks.Length; i++)
			{
				top += m.DaySize.Height;
				WeekUIElement week = (WeekUIElement)ExtractExistingElement(old, typeof(WeekUIElement), true) ?? new WeekUIElement(this);
				// The row index 0 to 5 is kept as the week's visible number and is passed on to
				// its day area.
				week.Init(VisibleMonth.Weeks[i], i);
				week.Rect = new Rectangle(left, top, width, m.DaySize.Height);
				week.DirtyChildElements(false);
				ChildElements.Add(week);
			}
		}
	}

	/// <summary>A week of a month: the area of its days.</summary>
	public class WeekUIElement : UIElement
	{
		int visibleWeekNumber;

		public WeekUIElement(UIElement parent) : base(parent) { }

		public Week Week { get; private set; }
		internal int VisibleWeekNumber { get { return visibleWeekNumber; } }

		internal void Init(Week week, int visibleWeekNumber)
		{
			Week = week;
			this.visibleWeekNumber = visibleWeekNumber;
		}

		protected override void DrawBackColor(ref UIElementDrawParams drawParams) { }

		protected override void PositionChildElements()
		{
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			// A reused area is Reset to the week number it now shows; a new one gets that number
			// in its constructor.
			DayAreaUIElement area = (DayAreaUIElement)ExtractExistingElement(old, typeof(DayAreaUIElement), true);
			if (area == null) area = new DayAreaUIElement(this, visibleWeekNumber);
			else area.Reset(visibleWeekNumber);
			area.Rect = RectInsideBorders;
			area.DirtyChildElements(false);
			ChildElements.Add(area);
		}
	}

	/// <summary>The month's name and year; the first month has the button back, the last the button forward.</summary>
	public class MonthHeaderUIElement : UIElement
	{
		public MonthHeaderUIElement(UIElement parent) : base(parent) { }

		public override UIElementBorderStyle BorderStyle { get { return ((UltraMonthViewMultiBase)Control).BorderStyleMonthHeader; } }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			((UltraMonthViewMultiBase)Control).ResolveMonthHeaderAppearance(ref appearance, ref requestedProps);
		}

		protected override void PositionChildElements()
		{
			childElementsCollection = null;
			UltraMonthViewMultiBase view = (UltraMonthViewMultiBase)Control;
			VisibleMonth month = (VisibleMonth)GetContext(typeof(VisibleMonth));
			Rectangle inside = RectInsideBorders;
			// The buttons are square, at most 16 pixels, and shrink with a shorter header.
			int size = Math.Min(inside.Height, 16);
			// The title is formatted as month name and year in the current culture.
			ChildElements.Add(new TextUIElement(this, new DateTime(month.Month.Year.YearNumber, month.Month.MonthNumber, 1).ToString("MMMM yyyy")) { Rect = inside });
			// IndexOf matches by reference. When only one month is visible it gets both buttons,
			// and a month not found in the collection (-1) gets neither.
			int index = Array.IndexOf(view.VisibleMonths.All, month);
			if (index == 0)
				ChildElements.Add(new ScrollButtonUIElement(this, -1) { Rect = new Rectangle(inside.Left + 2, inside.Top + (inside.Height - size) / 2, size, size) });
			if (index == view.VisibleMonths.Count - 1)
				ChildElements.Add(new ScrollButtonUIElement(this, 1) { Rect = new Rectangle(inside.Right - size - 2, inside.Top + (inside.Height - size) / 2, size, size) });
		}
	}

	/// <summary>A button that scrolls the year view a month back or forward.</summary>
	public class ScrollButtonUIElement : UIElement
	{
		/// <summary>
		/// Negative scrolls back and positive scrolls forward; the value is passed to ScrollMonths
		/// on a click.
		/// </summary>
		readonly int months;

		public ScrollButtonUIElement(UIElement parent, int months) : base(parent) { this.months = months; }

		protected override void DrawBackColor(ref UIElementDrawParams drawParams) { }

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			Rectangle r = RectInsideBorders;
			// h is half the arrow's height and at least 2. The triangle points left when months is
			// negative and right otherwise, filled in the fore color.
			int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2, h = Math.Max(2, r.Height / 4);
			Point[] arrow = months < 0
				? new[] { new Point(cx + h / 2, cy - h), new Point(cx + h / 2, cy + h), new Point(cx - h / 2 - 1, cy) }
				: new[] { new Point(cx - h / 2, cy - h), new Point(cx - h / 2, cy + h), new Point(cx + h / 2 + 1, cy) };
			using (SolidBrush brush = new SolidBrush(drawParams.AppearanceData.ForeColor)) drawParams.Graphics.FillPolygon(brush, arrow);
		}

		protected override void OnClick() { ((UltraMonthViewMultiBase)Control).ScrollMonths(months); }
	}

	/// <summary>The year view's keys: the arrows move the active day by a day or a week.</summary>
	public class KeyActionMappings : KeyActionMappingsBase
	{
		public KeyActionMappings() : base(4) { }

		public override void LoadDefaultMappings()
		{
			// The four arrow keys map to the four actions, each requiring the ActiveDay state.
			Add(new KeyActionMapping(Keys.Right, MonthViewMultiAction.NextDay, 0, MonthViewMultiState.ActiveDay, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Left, MonthViewMultiAction.PreviousDay, 0, MonthViewMultiState.ActiveDay, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Down, MonthViewMultiAction.NextWeek, 0, MonthViewMultiState.ActiveDay, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Up, MonthViewMultiAction.PreviousWeek, 0, MonthViewMultiState.ActiveDay, SpecialKeys.Alt, 0));
		}

		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// No action-state mappings are defined.
			return new ActionStateMappingsCollection(new ActionStateMapping[0]);
		}
	}
}
