namespace Infragistics.Win.UltraWinSchedule
{
	public class CancelableHolidayEventArgs : System.ComponentModel.CancelEventArgs
	{
		// Default constructor property storage
		private Holiday holiday = null;

		/// <summary>
		/// Setting Cancel stops the holiday action. The holiday itself may be null.
		/// </summary>
		public CancelableHolidayEventArgs(Holiday holiday)
		{
			this.holiday = holiday;
		}

		/// <summary>
		/// The holiday object.  This can be null if EnableActivationEvents was not called or
		/// if there is no holiday currently active.
		/// </summary>
		public Holiday Holiday
		{
			get { return holiday; }
		}
	}
}
