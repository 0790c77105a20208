using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for NoteEventArgs.
	/// </summary>
	public class NoteEventArgs : System.EventArgs
	{
		// Default constructor property storage
		private Note note = null;

		/// <summary>
		/// This carries the note for non-cancelable note events, and it may be null.
		/// </summary>
		public NoteEventArgs(Note note)
		{
			this.note = note;
		}

		/// <summary>
		/// The note object.  This can be null if EnableActivationEvents was not called or
		/// if there is no note currently active.
		/// </summary>
		public Note Note
		{
			get { return note; }
		}
	}
}
