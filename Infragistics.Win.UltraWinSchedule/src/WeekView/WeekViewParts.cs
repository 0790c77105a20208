/*
 * Lays out the week view's elements and maps its keys. The root element places one week area
 * inside its borders. The area splits its interior into two columns of three rows and places seven
 * day elements, starting from the Monday of the active day's week. Each day element puts its
 * heading at the top and then fills a shrinking activity area with holidays, appointments and
 * notes. Every PositionChildElements sets the old children aside and takes back elements of the
 * needed type from them before making new ones. Key presses reach the control through the root
 * element, which reports a single Day state and forwards each mapped action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.WeekView
{
	/// <summary>Where a day sits in its cell: the whole cell, or the top or bottom half (the weekend).</summary>
	internal enum DaySizeAndPositionInfo { FullRow, TopHalfOfRow, BottomHalfOfRow }

	/// <summary>The root of the week view: the week area inside the control's border.</summary>
	public class UltraWeekViewUIElement : ControlUIElementBase
	{
		public UltraWeekViewUIElement(UltraWeekView weekView) : base(weekView, weekView) { }

		public override UIElementBorderStyle BorderStyle { get { return ((UltraWeekView)Control).GetResolvedBorderStyle(); } }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			((UltraWeekView)Control).ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		protected override void PositionChildElements()
		{
			// The old children are set aside and the collection is cleared, so ChildElements
			// starts empty. The week area is then taken back from the old set if there is one, or
			// made new.
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			WeekAreaUIElement area = (WeekAreaUIElement)ExtractExistingElement(old, typeof(WeekAreaUIElement), true) ?? new WeekAreaUIElement(this);
			area.Rect = RectInsideBorders;
			// The area's children are dirtied so the days are placed again even when only the
			// area's rectangle changed.
			area.DirtyChildElements(false);
			ChildElements.Add(area);
		}

		protected override KeyActionMappingsBase KeyActionMappings { get { return ((UltraWeekView)Control).KeyActionMappings; } }
		/// <summary>
		/// Day is the only state reported, so mappings tied to Day are the only ones that apply.
		/// </summary>
		protected override long CurrentState { get { return (long)UltraWeekViewState.Day; } }
		protected override bool PerformKeyAction(Enum actionCode, bool shiftKeyDown, bool ctlKeyDown)
		{
			// Action codes come from the mappings below, all of type UltraWeekViewAction; the
			// control turns them into moves of ±1 or ±7 days.
			return ((UltraWeekView)Control).PerformKeyAction((UltraWeekViewAction)actionCode);
		}
	}

	/// <summary>The seven days of the week in two columns of three rows, Saturday and Sunday sharing the last cell.</summary>
	public class WeekAreaUIElement : UIElement
	{
		public WeekAreaUIElement(UIElement parent) : base(parent) { }

		internal int GetNumberOfColumns() { return 2; }
		internal int GetNumberOfRows() { return 3; }

		/// <summary>Adjacent days share one line when their borders are plain lines.</summary>
		internal bool CanMergeAdjacentBorders()
		{
			UIElementBorderStyle style = ((UltraWeekView)Control).GetResolvedBorderStyleDay();
			// Other border styles keep a separate border for each day.
			return style == UIElementBorderStyle.Solid || style == UIElementBorderStyle.Dashed || style == UIElementBorderStyle.Dotted;
		}

		/// <summary>
		/// Empty on purpose, so the area paints no back colour of its own.
		/// </summary>
		protected override void DrawBackColor(ref UIElementDrawParams drawParams) { }

		protected override void PositionChildElements()
		{
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			DateTime first = ((UltraWeekView)Control).FirstDayOfWeek;
			Rectangle inside = RectInsideBorders;
			int columnWidth = inside.Width / 2, rowHeight = inside.Height / 3;
			for (int i = 0; i < 7; i++)
			{
				// Days 0 to 2 (Monday to Wednesday) fill rows 0 to 2 on the left. Days 3 and 4
				// take rows 0 and 1 on the right, and days 5 and 6 both clamp to row 2.
				int col = i < 3 ? 0 : 1, row = i < 3 ? i : Math.Min(i - 3, 2);
				// Saturday (index 5) takes the top half of the last right cell and Sunday (index
				// 6) the bottom half.
				DaySizeAndPositionInfo position = i == 5 ? DaySizeAndPositionInfo.TopHalfOfRow : i == 6 ? DaySizeAndPositionInfo.BottomHalfOfRow : DaySizeAndPositionInfo.FullRow;
				int left = inside.Left + col * columnWidth, top = inside.Top + row * rowHeight;
				int width = col == 1 ? inside.Right - left : columnWidth, height = row == 2 ? inside.Bottom - top : rowHeight;
				if (position == DaySizeAndPositionInfo.TopHalfOfRow) height /= 2;
				else if (position == DaySizeAndPositionInfo.BottomHalfOfRow) { top += height / 2; height -= height / 2; }
				// An element taken back from the old set is given its new date and place through
				// Init.
				DayUIElement day = (DayUIElement)ExtractExistingElement(old, typeof(DayUIElement), true);
				if (day == null) day = new DayUIElement(this, first.AddDays(i), row, col, position);
				else day.Init(first.AddDays(i), row, col, position);
				day.Rect = new Rectangle(left, top, width, height);
				day.DirtyChildElements(false);
				ChildElements.Add(day);
			}
		}
	}

	public partial class DayUIElement
	{
		internal DayUIElement(UIElement parent, DateTime date, int row, int col, DaySizeAndPositionInfo position) : base(parent)
		{
			Init(date, row, col, position);
		}

		internal void Init(DateTime date, int row, int col, DaySizeAndPositionInfo position)
		{
			// The held day object is dropped when the date changes, so it does not stay tied to
			// the previous date.
			if (date.Date != this.date) day = null;
			this.date = date.Date;
			this.row = row;
			this.col = col;
			this.position = position;
		}

		/// <summary>The part of the day below its heading not yet taken by activities.</summary>
		internal Rectangle ActivityArea { get { return activityArea; } }

		internal void DecreaseActivityAreaHeight(int height)
		{
			// The height is clamped, so asking for more than is left takes the whole rest and
			// leaves an area of zero height, never a negative one.
			height = Math.Min(height, activityArea.Height);
			activityArea = new Rectangle(activityArea.Left, activityArea.Top + height, activityArea.Width, activityArea.Height - height);
		}

		/// <summary>The heading, then the day's holidays, appointments and notes from the top while they fit; the
		/// more-activity indicator when some did not.</summary>
		protected override void PositionChildElements()
		{
			UIElementsCollection old = childElementsCollection;
			childElementsCollection = null;
			UltraWeekView view = (UltraWeekView)Control;
			Rectangle inside = RectInsideBorders;
			// The heading is as tall as the font plus 2 or the image, whichever is larger.
			int headerHeight = Math.Max(view.Font.Height + 2, GetImageHeight());
			CreateDayNumberUIElement(old, new Rectangle(inside.Left, inside.Top, inside.Width, headerHeight), GetDisplayString());
			// The activity area starts below the heading and the padding. Its height is floored at
			// zero when the day is shorter than these.
			activityArea = new Rectangle(inside.Left, inside.Top + headerHeight + defaultPadding, inside.Width, Math.Max(0, inside.Height - headerHeight - defaultPadding));
			// The flag is cleared before the add calls and read after them, so the indicator
			// appears only if it was set during this layout.
			moreActivityIndicatorVisible = false;
			UltraCalendarInfo info = view.CalendarInfo;
			// Holidays are added first, then appointments, then notes, each taking space from the
			// top of the activity area.
			foreach (Holiday holiday in info.Holidays) AddHolidayUIElement(holiday);
			for (int i = 0; i < info.Appointments.Count; i++) AddAppointmentUIElement(info.Appointments[i]);
			foreach (Note note in info.Notes) AddNoteUIElement(note);
			if (moreActivityIndicatorVisible) AddMoreActivityUIElement();
		}
	}

	/// <summary>The week view's keys: the arrows move by a day, Page Up and Page Down by a week.</summary>
	public class KeyActionMappings : KeyActionMappingsBase
	{
		public KeyActionMappings() : base(8) { }

		public override void LoadDefaultMappings()
		{
			// Right and Down both give NextDay, and Left and Up both give PreviousDay.
			Add(new KeyActionMapping(Keys.Right, UltraWeekViewAction.NextDay, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Down, UltraWeekViewAction.NextDay, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Left, UltraWeekViewAction.PreviousDay, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.Up, UltraWeekViewAction.PreviousDay, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.PageDown, UltraWeekViewAction.NextWeek, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
			Add(new KeyActionMapping(Keys.PageUp, UltraWeekViewAction.PreviousWeek, 0, UltraWeekViewState.Day, SpecialKeys.Alt, 0));
		}

		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// All four actions are allowed only in the Day state, the state the root element
			// always reports.
			return new ActionStateMappingsCollection(new ActionStateMapping[]
			{
				new ActionStateMapping(UltraWeekViewAction.NextDay, 0, (long)UltraWeekViewState.Day),
				new ActionStateMapping(UltraWeekViewAction.PreviousDay, 0, (long)UltraWeekViewState.Day),
				new ActionStateMapping(UltraWeekViewAction.NextWeek, 0, (long)UltraWeekViewState.Day),
				new ActionStateMapping(UltraWeekViewAction.PreviousWeek, 0, (long)UltraWeekViewState.Day),
			});
		}
	}
}
