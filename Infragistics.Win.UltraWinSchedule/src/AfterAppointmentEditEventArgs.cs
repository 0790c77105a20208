using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.AfterAppointmentEdit event.
	/// </summary>
	public class AfterAppointmentEditEventArgs : EventArgs
	{
        private UltraMonthViewSingleBase control = null;
        private Appointment appointment = null;
        /// <summary>
        /// Defaults to empty, but the constructor always overwrites it, so a null passed by the
        /// caller stays null.
        /// </summary>
        private string oldValue = "";

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.AfterAppointmentEditEventArgs">AfterAppointmentEditEventArgs</see>.
		/// </summary>
		public AfterAppointmentEditEventArgs(UltraMonthViewSingleBase control, 
			Appointment appointment, string oldValue)
		{
			this.control = control;
			this.appointment = appointment;
			this.oldValue = oldValue;
		}

		/// <summary>
		/// Returns the <see cref="Appointment"/> object associated with this event.
		/// </summary>
		public Appointment Appointment { get { return this.appointment; } }

		/// <summary>
		/// Returns the previous text of the appointment.
		/// </summary>
		public string OldValue { get { return this.oldValue; } }
	}
}
