using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.BeforeAppointmentEdit event.
	/// </summary>
	public class BeforeAppointmentEditEventArgs : CancelEventArgs
	{
        /// <summary>
        /// A handler can set Cancel to stop the edit. The control reference is kept but not
        /// exposed.
        /// </summary>
        private UltraMonthViewSingleBase control = null;
        private Appointment appointment = null;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventArgs">BeforeAppointmentEditEventArgs</see>.
		/// </summary>
		public BeforeAppointmentEditEventArgs(UltraMonthViewSingleBase control, Appointment appointment)
		{
			this.control = control;
			this.appointment = appointment;
		}

		/// <summary>
		/// Returns the <see cref="Appointment"/> associated with this event args.
		/// </summary>
		public Appointment Appointment { get { return this.appointment; } }
	}
}
