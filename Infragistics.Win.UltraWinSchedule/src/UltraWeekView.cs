using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.WeekView;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The week view: the seven days of the active day's week, Monday to Wednesday in the left column, Thursday,
	/// Friday and the weekend (Saturday over Sunday) in the right, each a box with its heading and appointments.
	/// </summary>
	public class UltraWeekView : UltraMonthViewSingleBase
	{
		UltraWeekViewUIElement element;
		KeyActionMappings keyActionMappings;
		UIElementBorderStyle borderStyleDayHeader = UIElementBorderStyle.Solid;

		protected override ControlUIElementBase ControlUIElement { get { return element ?? (element = new UltraWeekViewUIElement(this)); } }

		public UIElementBorderStyle BorderStyleDayHeader { get { return borderStyleDayHeader; } set { borderStyleDayHeader = value; NotifyPropChange(PropertyIds.BorderStyle); } }
		internal UIElementBorderStyle GetResolvedBorderStyleDayHeader() { return borderStyleDayHeader; }

		/// <summary>The Monday of the active day's week.</summary>
		internal DateTime FirstDayOfWeek
		{
			get
			{
				DateTime date = CalendarInfo.ActiveDay.Date;
				return date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
			}
		}

		internal WeekView.DayUIElement FindDayUIElement(DateTime date) { return FindDayUIElement<WeekView.DayUIElement>(date); }
		internal WeekView.DayUIElement GetDayUIElementFromPoint(int x, int y) { return GetDayUIElementFromPoint<WeekView.DayUIElement>(x, y); }

		#region Keys

		internal KeyActionMappings KeyActionMappings { get { return keyActionMappings ?? (keyActionMappings = new KeyActionMappings()); } }

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Moves the active day and the selection by a day or a week.</summary>
		internal bool PerformKeyAction(UltraWeekViewAction action)
		{
			int days = action == UltraWeekViewAction.NextDay ? 1 : action == UltraWeekViewAction.PreviousDay ? -1 : action == UltraWeekViewAction.NextWeek ? 7 : -7;
			DateTime date = CalendarInfo.ActiveDay.Date.AddDays(days);
			if (!CalendarInfo.IsDateSelectable(date)) return false;
			CalendarInfo.ActiveDay = CalendarInfo.GetDay(date, true);
			SelectDates(date, date);
			return true;
		}

		#endregion
	}
}
