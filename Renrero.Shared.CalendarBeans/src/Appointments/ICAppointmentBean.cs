using System;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	/// <summary>
	/// An appointment as the importer, the reminders and the views see it; ICAppointment is the one implementation.
	/// </summary>
	public interface ICAppointmentBean
	{
		string Subject { get; set; }
		string Description { get; set; }
		bool AllDayEvent { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime EndDateTime { get; set; }
		ICCalendar Calendar { get; set; }
		ICTimeZone TZ { get; set; }
		DateTime RecurrenceId { get; set; }
		ICRecurrence RecurrenceRule { get; set; }
		int Sequence { get; set; }
		string Status { get; set; }
		string UID { get; set; }
		Invitee Organizer { get; set; }
		bool HasReminder { get; }
		ICReminder Reminder { get; set; }
		Attachments Attachments { get; }
		void Update(ICAppointmentBean appt);
	}

	/// <summary>The appointments of one calendar; ICAppointments is the one implementation.</summary>
	public interface ICAppointmentsBean
	{
		ICAppointmentBean CreateAppointment();
		int Add(ICAppointmentBean appt);
	}

	/// <summary>Marks an appointment whose changes are tracked; ICAppointment is the one implementation.</summary>
	public interface ICAppointmentDirty { }

	/// <summary>Marks an appointment list whose changes are tracked; ICAppointments is the one implementation.</summary>
	public interface ICAppointmentsDirty { }
}
