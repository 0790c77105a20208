using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.BeforeActivitiesDeleted event.
	/// </summary>
	public class BeforeActivitiesDeletedEventArgs : CancelEventArgs
	{
		private UltraMonthViewSingleBase control = null;
        /// <summary>
        /// True by default, so a prompt is shown unless a handler turns it off. Cancel stops the
        /// deletion itself.
        /// </summary>
        private bool displayPromptMsg = true;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.BeforeActivitiesDeletedEventArgs">BeforeActivitiesDeletedEventArgs</see>.
		/// </summary>
		public BeforeActivitiesDeletedEventArgs(UltraMonthViewSingleBase control)
		{
			this.control = control;
		}

        /// <summary>
        /// Controls whether to display a <see cref="System.Windows.Forms.MessageBox"/> prompting the user
        /// what to do before deleting activitites.
        /// </summary>
        public bool DisplayPromptMsg
        {
            get { return this.displayPromptMsg; }
            set { this.displayPromptMsg = value; }
        }
	}
}
