/*
 * Carries the clicked appointment plus flags naming the requested action; every flag starts false
 * and the toolbar sets one per click.
 */
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Filters
{
	public class AppointmentToolbarEventArgs 
	{
		public Appointment Appointment;
		public bool AppointmentMenu = false;
		public bool ShowAlarmProperties = false;
		public bool ShowRecurrenceProperties = false;

		public AppointmentToolbarEventArgs(Appointment _appointment)
		{
			this.Appointment = _appointment;
		}
	}
}
