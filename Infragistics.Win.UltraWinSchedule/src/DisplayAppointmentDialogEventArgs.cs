using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Similar to System.EventArgs but eventual handlers may cancel this arg's event.
	/// Appointment is not readonly however because it's useful for a handlers to create
	/// a new appointment that will be used to add the appointment that was canceled.
	/// </summary>
	public class DisplayAppointmentDialogEventArgs : CancelableAppointmentEventArgs
	{
		#region Private Variables

		private bool		isExistingAppointment;

		#endregion Private Variables

		#region Constructors

		/// <summary>
		/// The base constructor runs before this null check, but the exception still prevents a
		/// null appointment from reaching handlers.
		/// </summary>
		public DisplayAppointmentDialogEventArgs(Appointment appointment, bool isExistingAppointment)
			: base(appointment)
		{
			if(appointment == null)
			{
				throw new ArgumentNullException();
			}

			// This tells handlers whether they are editing an existing appointment or creating a
			// new one.
			this.isExistingAppointment = isExistingAppointment;
		}

		#endregion Constructors

		#region Public Properties

		public bool IsExistingAppointment
		{
			get
			{
				return this.isExistingAppointment;
			}
		}

		#endregion Public Properties
	}
}
