namespace Renrero.Shared.CalendarBeans.Reminders
{
	/// <summary>How far before the start a reminder shows. The names are stored as text; the order is the order of the lists the forms offer.</summary>
	public enum ICDisplayIntervalUnits { Minutes, Hours, Days, Weeks, Months }

	/// <summary>How long a reminder is snoozed: from now, or (the Before units) back from the start. The names are stored as text.</summary>
	public enum ICSnoozeIntervalUnits { Minutes, Hours, Days, Months, MinutesBefore, HoursBefore, DaysBefore, MonthsBefore }
}
