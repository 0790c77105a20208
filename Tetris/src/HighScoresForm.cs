/*
 * Dialog that fills a five-column list from a HighScores collection, numbering the rows from 1.
 * The caller can highlight one row through SelectedHighscore.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	/// <summary>
	/// Lists the kept high scores, best first; the entries still empty are not shown.
	/// </summary>
	public class HighScoresForm : Form
	{
		private ListView list = new ListView();

		public HighScoresForm( HighScores highScores )
		{
			Text = "High Scores";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new Size( 420, 300 );

			list.View = View.Details;
			list.FullRowSelect = true;
			// Keeps the row picked by SelectedHighscore highlighted while the list does not have
			// focus.
			list.HideSelection = false;
			list.SetBounds( 10, 10, 400, 246 );
			list.Columns.Add( "#", 40 );
			list.Columns.Add( "Name", 150 );
			list.Columns.Add( "Score", 80 );
			list.Columns.Add( "Level", 50 );
			list.Columns.Add( "Date", 76 );
			// Stops at the first entry without a name, so any named entries after an empty one are
			// not listed.
			for ( int i = 0; i < highScores.Count && highScores[ i ].Name != null; i++ )
			{
				HighScoreEntry entry = highScores[ i ];
				list.Items.Add( new ListViewItem( new string[] { ( i + 1 ).ToString(), entry.Name,
					entry.Score.ToString(), entry.Level.ToString(), entry.Date.ToShortDateString() } ) );
			}

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 335, 266, 75, 24 );
			Controls.AddRange( new Control[] { list, ok } );
			AcceptButton = ok;
		}

		/// <summary>
		/// Index of the entry to select and show; -1 selects none.
		/// </summary>
		public int SelectedHighscore
		{
			set
			{
				// Indexes outside the rows, such as -1 or one past the last shown entry, select
				// nothing.
				if ( value >= 0 && value < list.Items.Count )
				{
					list.Items[ value ].Selected = true;
					list.EnsureVisible( value );
				}
			}
		}
	}
}
