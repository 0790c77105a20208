namespace Infragistics.Win.UltraWinSchedule
	{
	/// <summary>
	/// Summary description for BeforeSelectedNotesEventArgs.
	/// </summary>
	public class BeforeSelectedNotesEventArgs : System.ComponentModel.CancelEventArgs
	{
		// Default constructor property storage
		private SelectedNotesCollection newSelectedNotes = null;

		/// <summary>
		/// Setting Cancel rejects the proposed note selection, which may be null.
		/// </summary>
		public BeforeSelectedNotesEventArgs(SelectedNotesCollection newSelectedNotes)
		{
			this.newSelectedNotes = newSelectedNotes;
		}

		/// <summary>
		/// The Notes being added and removed.  May be null if non were selected.
		/// </summary>
		public SelectedNotesCollection NewSelectedNotes
		{
			get { return newSelectedNotes; }
		}
	}
}
