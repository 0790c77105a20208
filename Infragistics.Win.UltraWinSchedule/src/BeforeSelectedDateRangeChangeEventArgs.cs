using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for BeforeSelectedDateRangeChangeEventArgs.
	/// </summary>
	public class BeforeSelectedDateRangeChangeEventArgs : CancelEventArgs
{
		/// <summary>
		/// WasMaxSelectedDaysExceeded is fixed when the object is built, but handlers may change
		/// DisplayMaxSelectedDaysErrorMsg.
		/// </summary>
		private SelectedDateRanges newSelectedDateRanges = null;
		private bool wasMaxSelectedDaysExceeded = false;

		/// <summary>
		/// A handler can set this to false to suppress the error message while still allowing or
		/// cancelling the change.
		/// </summary>
		private bool displayMaxSelectedDaysErrorMsg = false;

		public BeforeSelectedDateRangeChangeEventArgs( SelectedDateRanges newSelectedDateRanges,
			bool wasMaxSelectedDaysExceeded, bool displayMaxSelectedDaysErrorMsg)
		{
			this.newSelectedDateRanges = newSelectedDateRanges;
			this.wasMaxSelectedDaysExceeded = wasMaxSelectedDaysExceeded;
			this.displayMaxSelectedDaysErrorMsg = displayMaxSelectedDaysErrorMsg;
		}

		/// <summary>
		/// The date ranges being select..
		/// </summary>
		public SelectedDateRanges NewSelectedDateRanges
		{
			get { return newSelectedDateRanges; }
		}

		/// <summary>
		/// Indicates if when the selection changed the max selected days was exceeded.  In other
		/// words, the selection had more days than the number specified in SelectionLimit (UltraCalendarLook).
		/// </summary>
		public bool WasMaxSelectedDaysExceeded
		{
			get { return this.wasMaxSelectedDaysExceeded; }
		}

		/// <summary>
		/// Indicates if the calendar should display an error message when the MaxSelectedDays is exceeded.
		/// </summary>
		public bool DisplayMaxSelectedDaysErrorMsg 
		{
			get { return this.displayMaxSelectedDaysErrorMsg; }
			set { this.displayMaxSelectedDaysErrorMsg = value; }
		}		
	}
}
