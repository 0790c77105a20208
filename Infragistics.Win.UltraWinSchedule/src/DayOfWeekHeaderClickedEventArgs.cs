using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.DayOfWeekHeaderClicked event.
	/// </summary>
	public class DayOfWeekHeaderClickedEventArgs : EventArgs
	{
		/// <summary>
		/// control is stored here, but only DayOfWeek is exposed.
		/// </summary>
		private DayOfWeek dayOfWeek = null;
		private UltraMonthViewSingle control = null;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.DayOfWeekHeaderClickedEventArgs">DayOfWeekHeaderClickedEventArgs</see>.
		/// </summary>
		public DayOfWeekHeaderClickedEventArgs(UltraMonthViewSingle control, DayOfWeek dayOfWeek)
		{
			this.dayOfWeek = dayOfWeek;
			this.control = control;
		}

		/// <summary>
		/// Returns the <see cref="Infragistics.Win.UltraWinSchedule.DayOfWeek"/> object that the user clicked on.
		/// </summary>
		public DayOfWeek DayOfWeek { get { return this.dayOfWeek; } }
	}
}
