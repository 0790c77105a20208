using System;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace SynoNor.Properties
{
	/// <summary>
	/// Which part of a calendar the properties pane changed.
	/// </summary>
	public enum CalendarChangedEventType { General }

	/// <summary>
	/// A calendar changed in the properties pane.
	/// </summary>
	public class CalendarChangedEventArgs : EventArgs
	{
		public readonly CalendarChangedEventType Pane;
		public readonly ICCalendar Calendar;

		public CalendarChangedEventArgs(ICCalendar calendar, CalendarChangedEventType pane)
		{
			Calendar = calendar;
			Pane = pane;
		}
	}

	/// <summary>
	/// A group changed in the properties pane.
	/// </summary>
	public class GroupChangedEventArgs : EventArgs
	{
		public readonly ICGroup Group;

		public GroupChangedEventArgs(ICGroup group)
		{
			Group = group;
		}
	}

	/// <summary>
	/// A new event asked for over a date range: its range, whether it lasts all day, and its subject.
	/// </summary>
	public class DateRangeChangedEventArgs : EventArgs
	{
		public readonly ICDateRange Range;
		public readonly bool AllDayEvent;
		public readonly string Text;

		public DateRangeChangedEventArgs(ICDateRange range, bool allDayEvent, string text)
		{
			Range = range;
			AllDayEvent = allDayEvent;
			Text = text;
		}
	}

	/// <summary>
	/// An appointment is about to change; a handler sets Cancel to keep it as it is.
	/// </summary>
	public class CancelAppointmentEventArgs : EventArgs
	{
		public Appointment Appointment;
		public bool Cancel;

		public CancelAppointmentEventArgs(Appointment appointment)
		{
			Appointment = appointment;
		}
	}

	/// <summary>
	/// A range of dates and times selected in a view, shown in the properties pane.
	/// </summary>
	public class ICDateRange
	{
		public DateTime StartDate;
		public DateTime EndDate;

		public ICDateRange(DateTime date) : this(date, date)
		{
		}

		public ICDateRange(DateTime startDate, DateTime endDate)
		{
			StartDate = startDate;
			EndDate = endDate;
		}

		public ICDateRange(DateRange range) : this(range.StartDate, range.EndDate)
		{
		}
	}
}
