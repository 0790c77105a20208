namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for BeforeSelectedHolidaysEventArgs.
	/// </summary>
	public class BeforeSelectedHolidaysEventArgs : System.ComponentModel.CancelEventArgs
	{
		// Default constructor property storage
		private SelectedHolidaysCollection newSelectedHolidays = null;

		/// <summary>
		/// Setting Cancel rejects the proposed holiday selection, which may be null.
		/// </summary>
		public BeforeSelectedHolidaysEventArgs(SelectedHolidaysCollection newSelectedHolidays)
		{
			this.newSelectedHolidays = newSelectedHolidays;
		}

		/// <summary>
		/// The holidays being added and removed.  May be null if non were selected.
		/// </summary>
		public SelectedHolidaysCollection	NewSelectedHolidays
		{
			get { return newSelectedHolidays; }
		}
	}
}
