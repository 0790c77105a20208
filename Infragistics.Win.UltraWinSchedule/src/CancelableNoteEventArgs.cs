namespace Infragistics.Win.UltraWinSchedule
	{
	public class CancelableNoteEventArgs : System.ComponentModel.CancelEventArgs
	{
		// Default constructor property storage
		private Note note = null;

		/// <summary>
		/// Setting Cancel stops the note action. The note itself may be null.
		/// </summary>
		public CancelableNoteEventArgs(Note note)
		{
			this.note = note;
		}

		/// <summary>
		/// The note object.  This can be null if EnableActivationEvents was not called or
		/// if there is no Note currently active.
		/// </summary>
		public Note Note
		{
			get { return note; }
		}
	}
}
