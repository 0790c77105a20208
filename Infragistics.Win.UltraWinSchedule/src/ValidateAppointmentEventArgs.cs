using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Similar to System.CancelEventArgs but used to provide data to the BeforeValidateAppointment event.
	/// </summary>
	public class ValidateAppointmentEventArgs : EventArgs
	{
		#region Private Variables

		/// <summary>
		/// If true, close the dialog
		/// </summary>
		private bool closeDialog;
		/// <summary>
		/// The appointment is required. The original appointment may be null.
		/// </summary>
		private Appointment appointment;
		private Appointment originalAppointment;

		// Indicates whether the changes to the appointment are to be saved.
		//
		private bool saveChanges = true;

		#endregion Private Variables

		#region Constructors

		public ValidateAppointmentEventArgs(Appointment appointment, Appointment originalAppointment, bool closeDialog)
		{
			if(appointment == null)
			{
				throw new ArgumentNullException();
			}

			this.closeDialog = closeDialog;
			this.appointment = appointment;
			this.originalAppointment = originalAppointment;
		}

		#endregion Constructors

		#region Public Properties

		#region SaveChanges
		public bool SaveChanges
		{
			get
			{
				return this.saveChanges;
			}
			set
			{
				this.saveChanges = value;
			}
		}
		#endregion // SaveChanges

		#region CloseDialog
		/// <summary>
		/// Set close to true to cancel the appointment and close the dialog.
		/// Set close to false to cancel the edit of the appointment but don't close the dialog.
		/// </summary>
		public bool CloseDialog
		{
			get
			{
				return this.closeDialog;
			}
			set
			{
				this.closeDialog = value;
			}
		}
		#endregion CloseDialog

		#region OriginalAppointment

		/// <summary>
		/// Returns the original appointment.
		/// </summary>
		public Appointment OriginalAppointment
		{
			get
			{
				return this.originalAppointment;
			}
		}

		#endregion // OriginalAppointment

		#region Appointment
		/// <summary>
		/// Returns the appointment being validated.
		/// </summary>
		public Appointment Appointment
		{
			get
			{
				return this.appointment;
			}
		}
		#endregion Appointment

		#endregion Public Properties
	}
}
