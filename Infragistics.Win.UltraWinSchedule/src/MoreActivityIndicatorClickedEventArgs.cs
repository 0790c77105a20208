using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.MoreActivityIndicatorClicked event.
	/// </summary>
	public class MoreActivityIndicatorClickedEventArgs : EventArgs
	{
		private UltraMonthViewSingleBase control = null;
		private DateTime date = new DateTime();

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.MoreActivityIndicatorClickedEventArgs">MoreActivityIndicatorEventArgs</see>.
		/// </summary>
		public MoreActivityIndicatorClickedEventArgs(UltraMonthViewSingleBase control, 
			DateTime date)
		{
			this.control = control;
			this.date = date;
		}

		/// <summary>
		/// Returns the <see cref="Day"/> that caused the event to fire.
		/// </summary>
		public Day Day { get { return this.control.CalendarInfo.GetDay(this.date, true); } }
	}
}
