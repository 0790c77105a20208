using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.BeforeNoteEdit event.
	/// </summary>
	public class BeforeNoteEditEventArgs : CancelEventArgs
	{
        private UltraMonthViewSingleBase control = null;
        /// <summary>
        /// Setting Cancel stops the edit of the note. Only the note is exposed; the control stays
        /// private.
        /// </summary>
        private Note note = null;

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.BeforeNoteEditEventArgs">BeforeNoteEditEventArgs</see>.
		/// </summary>
		public BeforeNoteEditEventArgs(UltraMonthViewSingleBase control, Note note)
		{
			this.control = control;
			this.note = note;
		}

		/// <summary>
		/// Returns the <see cref="Note"/> associated with this event arg.
		/// </summary>
		public Note Note { get { return this.note; } }
	}
}
