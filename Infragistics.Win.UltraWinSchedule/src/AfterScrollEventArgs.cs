using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.AfterScroll event.
	/// </summary>
	public class AfterScrollEventArgs : EventArgs
	{
        /// <summary>
        /// This is reported after the scroll, so it cannot be cancelled. The control is stored but
        /// not exposed.
        /// </summary>
        private ScrollEventType scrollAction = 0;
        private UltraMonthViewSingleBase control = null;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.AfterScrollEventArgs">AfterScrollEventArgs</see>.
		/// </summary>
		public AfterScrollEventArgs(UltraMonthViewSingleBase control, ScrollEventType scrollAction)
		{
			this.control = control;
			this.scrollAction = scrollAction;
		}

		/// <summary>
		/// Returns the <see cref="System.Windows.Forms.ScrollEventType"/> that caused the scrolling action.
		/// </summary>
		public ScrollEventType ScrollAction { get { return this.scrollAction; } }
	}
}
