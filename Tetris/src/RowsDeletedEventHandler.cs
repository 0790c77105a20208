/*
 * Signature of the board's row-clearing events, which carry a row index and a row count.
 */
namespace Tetris
{
	public delegate void RowsDeletedEventHandler(object sender, RowsDeletedEventArgs args);
}
