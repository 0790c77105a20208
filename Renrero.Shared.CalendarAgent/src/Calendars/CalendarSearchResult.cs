using System;
using System.Collections;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Appointments;

namespace Renrero.Shared.CalendarAgent.Calendars
{
	/// <summary>
	/// A search hit in the result list: subject, calendar, start date and description. A repeating
	/// hit expands into its dates a page at a time; the end date of each page shown is kept, so the
	/// list can page forward from the last one and back by popping.
	/// </summary>
	public class CalendarSearchResult : TreeListViewItem
	{
		private ICAppointment appointment;
		private Stack shownDates = new Stack();

		public CalendarSearchResult(ICAppointment _appointment) : base(_appointment.Subject)
		{
			appointment = _appointment;
			SubItems.Add(_appointment.Calendar == null ? "" : _appointment.Calendar.Name);
			SubItems.Add(_appointment.StartDate.ToShortDateString());
			SubItems.Add(_appointment.Description);
		}

		public ICAppointment Appointment
		{
			get {return appointment;}
		}

		public bool HasShownDate
		{
			get {return shownDates.Count > 0;}
		}

		/// <summary>
		/// The last date of the page shown; setting it starts a new page.
		/// </summary>
		public DateTime LastDateShown
		{
			get {return (DateTime)shownDates.Peek();}
			set {shownDates.Push(value);}
		}

		public void Pop()
		{
			if (shownDates.Count > 0)
				shownDates.Pop();
		}
	}

	/// <summary>
	/// The row above a page of dates that leads to the page before.
	/// </summary>
	public class MoreItemTop : TreeListViewItem
	{
		private CalendarSearchResult item;
		public CalendarSearchResult Item
		{
			get {return item;}
		}

		public MoreItemTop(CalendarSearchResult _item) : base("Earlier...")
		{
			item = _item;
		}
	}

	/// <summary>
	/// The row below a page of dates that leads to the next page.
	/// </summary>
	public class MoreItemBottom : TreeListViewItem
	{
		private CalendarSearchResult item;
		public CalendarSearchResult Item
		{
			get {return item;}
		}

		public MoreItemBottom(CalendarSearchResult _item) : base("More...")
		{
			item = _item;
		}
	}
}
