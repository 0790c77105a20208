using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.BeforeScroll event.
	/// </summary>
	public class BeforeScrollEventArgs : CancelEventArgs
	{
        /// <summary>
        /// Zero means no scroll action until the constructor sets one. Setting Cancel lets a
        /// handler stop the scroll.
        /// </summary>
        private ScrollEventType scrollAction = 0;
        private UltraMonthViewSingleBase control = null;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.BeforeScrollEventArgs">BeforeScrollEventArgs</see>.
		/// </summary>
		public BeforeScrollEventArgs(UltraMonthViewSingleBase control, ScrollEventType scrollAction)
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
