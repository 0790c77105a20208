using System;

namespace Tetris
{
	/// <summary>
	/// Signature for handlers of the event raised when full rows are removed.
	/// </summary>
	public delegate void RowsDeletedHandler(
		object sender,
		RowsDeletedEventArgs evt
		);

	/// <summary>
	/// Class for event triggered when lines are deleted from the tetris screen.
	/// </summary>
	public class RowsDeletedEventArgs : EventArgs
	{
		/// <summary>
		/// Index of the first removed row; numRows counts from there.
		/// </summary>
		private int row;
		private int numRows;

		/// <summary>
		/// initialize the instance
		/// </summary>
		/// <param name="row">The first deleted row</param>
		/// <param name="numRows">The number of rows deleted</param>
		/// <returns>Returns a new instance of this class</returns>
		public RowsDeletedEventArgs(
			int row,
			int numRows
			)
		{
			this.row = row;
			this.numRows = numRows;
		}

		/// <summary>
		/// The number of the first row that has been deleted.
		/// </summary>
		public int Row
		{
			get
			{
				return row;
			}
		}

		/// <summary>
		/// The number of rows deleted
		/// </summary>
		public int NumRows
		{
			get
			{
				return numRows;
			}
		}

	}
}
