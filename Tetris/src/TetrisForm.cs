using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	/// <summary>
	/// The game's window: the board, the preview of the next shape and the score box, played by
	/// one TetrisGame. A click on the board pauses and resumes, or starts a new game once over.
	/// </summary>
	public class TetrisForm : Form
	{
		private TetrisBoard board = new TetrisBoard();
		private PreviewBox preview = new PreviewBox();
		private ScoreBox scoreBox = new ScoreBox();

		public TetrisForm()
		{
			Text = "Tetris";
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			board.Location = new Point( 10, 10 );
			preview.Location = new Point( board.Right + 10, 10 );
			scoreBox.Location = new Point( board.Right + 10, preview.Bottom + 10 );
			scoreBox.Size = new Size( 200, 80 );
			ClientSize = new Size( scoreBox.Right + 10, board.Bottom + 10 );
			Controls.AddRange( new Control[] { board, preview, scoreBox } );

			TetrisGame.CurrentGame = new TetrisGame( board, preview, scoreBox );
		}

		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );
			board.Focus();
			TetrisGame.CurrentGame.StartGame();
		}

		[STAThread]
		static void Main()
		{
			Application.Run( new TetrisForm() );
		}
	}
}
