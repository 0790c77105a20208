using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides information for the UltraMonthViewSingle.AfterNoteEdit event.
	/// </summary>
	public class AfterNoteEditEventArgs : EventArgs
	{
        private UltraMonthViewSingleBase control = null;
        private Note note = null;
        /// <summary>
        /// Holds the note's text as it was before the edit. Any null passed in is stored as it is.
        /// </summary>
        private string oldValue = "";

		/// <summary>
		/// Initializes a new <see cref="Infragistics.Win.UltraWinSchedule.AfterNoteEditEventArgs">AfterNoteEditEventArgs</see>.
		/// </summary>
		public AfterNoteEditEventArgs(UltraMonthViewSingleBase control, Note note, string oldValue)
		{
			this.control = control;
			this.note = note;
			this.oldValue = oldValue;
		}

		/// <summary>
		/// Returns the <see cref="Note"/> object associated with this event.
		/// </summary>
		public Note Note { get { return this.note; } }
		
		/// <summary>
		/// Returns the previous text of the note.
		/// </summary>
		public string OldValue { get { return this.oldValue; } }
	}
}
