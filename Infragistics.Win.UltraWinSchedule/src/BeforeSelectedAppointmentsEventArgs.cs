namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for BeforeSelectedAppointmentsEventArgs.
	/// </summary>
	public class BeforeSelectedAppointmentsEventArgs : System.ComponentModel.CancelEventArgs
	{
		// Default constructor property storage
		private SelectedAppointmentsCollection newSelectedAppointments = null;

		/// <summary>
		/// Setting Cancel rejects the proposed appointment selection, which may be null.
		/// </summary>
		public BeforeSelectedAppointmentsEventArgs(SelectedAppointmentsCollection newSelectedAppointments)
		{
			this.newSelectedAppointments = newSelectedAppointments;
		}

		/// <summary>
		/// The appointments being added and removed.  May be null if non were selected.
		/// </summary>
		public SelectedAppointmentsCollection	NewSelectedAppointments
		{
			get { return newSelectedAppointments; }
		}
	}
}
