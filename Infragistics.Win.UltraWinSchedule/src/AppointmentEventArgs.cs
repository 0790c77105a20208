using System;

namespace Infragistics.Win.UltraWinSchedule
	{
	/// <summary>
	/// Summary description for AppointmentEventArgs.
	/// </summary>
	public class AppointmentEventArgs : System.EventArgs
	{
		// Default constructor property storage
		private Appointment appointment = null;

		/// <summary>
		/// The appointment is stored without a null check, so handlers must allow for null.
		/// </summary>
		public AppointmentEventArgs(Appointment appointment)
		{
			this.appointment = appointment;
		}

		/// <summary>
		/// The appointment object.  This can be null if EnableActivationEvents was not called or
		/// if there is no appointment currently active.
		/// </summary>
		public Appointment Appointment
		{
			get { return appointment; }
		}
	}
}
