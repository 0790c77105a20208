/*
 * Small dialog with one text box; UserName returns its text once the caller has shown the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	/// <summary>
	/// Asks the player for the name a new high score is kept under.
	/// </summary>
	public class NewHighScoreForm : Form
	{
		private TextBox name = new TextBox();

		public NewHighScoreForm()
		{
			Text = "New High Score";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new Size( 260, 90 );

			Label label = new Label();
			label.Text = "Your name:";
			label.SetBounds( 10, 12, 240, 20 );
			name.SetBounds( 10, 34, 240, 20 );
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 175, 60, 75, 24 );
			Controls.AddRange( new Control[] { label, name, ok } );
			// Pressing Enter in the name box presses OK, which closes the dialog with
			// DialogResult.OK.
			AcceptButton = ok;
		}

		public string UserName
		{
			// Returned exactly as typed, so it may be empty or padded with spaces.
			get { return name.Text; }
		}
	}
}
