namespace Infragistics.Win.UltraWinSchedule
	{
	/// <summary>
	/// Summary description for CancelableAppointmentEventArgs.
	/// </summary>
	public class CancelableAppointmentEventArgs : System.ComponentModel.CancelEventArgs
		{
		// Default constructor property storage
		private Appointment appointment = null;

		/// <summary>
		/// This is the base for the dialog arguments. It accepts null here, while the derived class
		/// rejects null.
		/// </summary>
		public CancelableAppointmentEventArgs(Appointment appointment)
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
