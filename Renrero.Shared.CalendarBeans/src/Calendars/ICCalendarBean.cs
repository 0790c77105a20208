using System;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Recurrence;

namespace Renrero.Shared.CalendarBeans.Calendars
{
	/// <summary>
	/// A calendar as the collections, the importer and the DAO see it; ICCalendar is the one implementation.
	/// </summary>
	public interface ICCalendarBean
	{
		string AuthenticationUsername { get; }
		string AuthenticationPassword { get; }
		ICTimeZone TZ { get; set; }
		string Name { get; set; }
		string Method { get; set; }
		ICCalendar.Types Type { get; set; }
		string SubscribedLocation { get; set; }
		ICAppointmentsBean AppointmentsBean { get; }
		Guid GroupId { get; set; }
	}

	/// <summary>A list of calendars; ICCalendars is the one implementation.</summary>
	public interface ICCalendarsBean { }

	/// <summary>Marks a calendar whose changes are tracked; ICCalendar is the one implementation.</summary>
	public interface ICCalendarDirty { }
}
