/*
 * Event data carrying one appointment, given at construction and replaceable through the settable
 * Appointment property; null is accepted as is.
 */
using System;

using Infragistics.Win.UltraWinSchedule;


namespace Renrero.Shared.CalendarAgent.Reminders
{
	/// <summary>
	/// Summary description for AppointmentSelectedEventArgs.
	/// </summary>
	public class AppointmentSelectedEventArgs : EventArgs
	{

        private Appointment appointment;
        public Appointment Appointment
        {
            get{return appointment;}
            set{appointment = value;}
        }

        public AppointmentSelectedEventArgs (Appointment _appointment)
        {
            appointment = _appointment;
        }
	}
}
