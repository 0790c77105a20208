using System;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// What a search looks for: a text, found in an appointment's subject, description or location whatever its case,
	/// and which calendars to look in (one calendar, or the marked, subscribed or published ones).
	/// </summary>
	public class SearchCriteria
	{
		private string text;

		public ICCalendar Calendar;
		public bool MarkedCalendars;
		public bool SubscribedCalendars;
		public bool PublishedCalendars;

		public SearchCriteria(string text)
		{
			this.text = text == null ? "" : text.Trim();
		}

		public bool Search(ICAppointment appointment)
		{
			return Contains(appointment.Subject) || Contains(appointment.Description) || Contains(appointment.Location);
		}

		private bool Contains(string field)
		{
			return field != null && field.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}
	}
}
