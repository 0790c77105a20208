using System;

namespace Infragistics.Win.UltraWinSchedule
{

	/// <summary>
	/// Summary description for HolidayEventArgs.
	/// </summary>
	public class HolidayEventArgs : System.EventArgs
	{
		// Default constructor property storage
		private Holiday holiday = null;

		/// <summary>
		/// This carries the holiday for non-cancelable holiday events, and it may be null.
		/// </summary>
		public HolidayEventArgs(Holiday holiday)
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
