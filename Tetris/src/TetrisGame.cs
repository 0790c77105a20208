/*
 * Drives a game on a TetrisBoard: a thread-pool timer makes the shape fall, board events spawn new
 * shapes and award points and levels, and the score and preview boxes show the results. Ticks and
 * key handling act only while Started. A board click starts a stopped game or toggles pause, and a
 * new shape that can't be placed ends the game and may ask for a high-score name.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Tetris
{
    public class TetrisGame
    {
		/// <summary>
		/// Tick interval in milliseconds per level, starting at 700 for level 1; SetTimeToLevel
		/// keeps using the last entry, 90, past level 22.
		/// </summary>
		private static int[] GameSpeeds =
		{
			700, 610, 540, 480, 430, 390, 350, 320, 290, 270, 255, 225, 200, 180, 160, 145, 130, 120, 110, 100, 95, 90
		};
		public enum GameState
		{
			Stopped,
			Paused,
			Started
		};

        GameState state;
        TetrisBoard board;
        PreviewBox preview;
		ScoreBox scoreBox;
		System.Threading.Timer timer;
        HighScores highScores;

		int score;
		int level;
		int rowsDeleted;
		public static TetrisGame CurrentGame;

		public TetrisGame(TetrisBoard board, PreviewBox preview, ScoreBox scoreBox)
        {
            this.board = board;
            this.preview = preview;
			this.scoreBox = scoreBox;

            this.state = GameState.Stopped;
            this.board.AfterShapePut += new EventHandler(board_AfterShapePut);
			this.board.AfterRowsDeleted += new RowsDeletedEventHandler(board_AfterRowsDeleted);
			this.board.BeforeRowDeleted += new RowsDeletedEventHandler(board_BeforeRowDeleted);
			this.board.Click += new EventHandler(board_Click);

			timer = new System.Threading.Timer(new TimerCallback(GameTick), null, 0, 500);

			score = 0;
			level = 1;

			highScores = new HighScores();
			highScores.Load();
        }

        public TetrisBoard Board
        {
            get { return board; }
        }

        public HighScores HighScores
        {
            get { return highScores; }
        }


		public GameState State
		{
			get { return state; }
		}
		public void StartGame()
		{
			state = GameState.Started;
            board.Clear();
			Score = 0;
			level = 1;
			rowsDeleted = 0;
			scoreBox.Level = level;

			board_AfterShapePut(this, EventArgs.Empty);
			SetTimeToLevel();
		}

		public void PauseGame()
		{
			if (state == GameState.Paused)
			{
				state = GameState.Started;
				scoreBox.ShowMessage("Game Resumed", 500*10);
			}
			else if (state == GameState.Started)
			{
				state = GameState.Paused;
				scoreBox.ShowMessage("Game Paused", 500*10);
			}
		}

		/// <summary>
		/// A timer callback runs on a pool thread, so it re-posts itself to the board's UI thread
		/// with BeginInvoke and returns; the second call performs the move.
		/// </summary>
		protected void GameTick(object status)
        {
            if (state != GameState.Started)
                return;
			if (board.InvokeRequired)
			{
				board.BeginInvoke(new TimerCallback(GameTick), new object[] { status });
				return;
			}
			board.MoveDown();

			board.Invalidate();
        }
		#region High Scores
		private delegate void HighScoreDelegate();

		private void EndGame()
		{
			Sound.Play(Sound.GameOver);
			state = GameState.Stopped;

			scoreBox.ShowMessage("Game Over", 5000);
			// The high-score dialogs are marshalled to the active form's thread with a blocking
			// Invoke.
			if (highScores.IsHighScore(score))
			{
				// Without an active form there is nothing to invoke on
				if (Form.ActiveForm == null)
					return;
				// Show the dialogs on the UI thread
				Form.ActiveForm.Invoke(new HighScoreDelegate(EnterHighScore));
			}
		}

		private void EnterHighScore()
		{
            // Collect the user's name
			NewHighScoreForm nhsf = new NewHighScoreForm();
		    nhsf.ShowDialog();

            // Add the highscore
			int selectedIndex = highScores.AddHighScore(nhsf.UserName, score, level);
			highScores.Save();

            // Show the high scores
			HighScoresForm hsform = new HighScoresForm(highScores);
			hsform.SelectedHighscore = selectedIndex; // Selects the new high score
			hsform.ShowDialog();
        }

        #endregion

		#region Score Handling

		/// <summary>
		/// Also the game-over check: if the freshly created shape overlaps the grid, the game ends.
		/// </summary>
		private void board_AfterShapePut(object sender, EventArgs e)
		{
            // Create a new shape and peek it
			board.NewShape(BlockFactory.Factory.NextShape());
			preview.Shape = BlockFactory.Factory.Peek();

			if (!board.CanPut())
			{
				EndGame();
			}
		}

		private void board_AfterRowsDeleted(object sender, RowsDeletedEventArgs args)
		{
			// Bonus on top of the per-row points: n rows give (n*n - 1) * 10 * level. So one row
			// gives 0, and four rows at level 2 give 15 * 10 * 2 = 300.
			int points = (args.NumRows * args.NumRows - 1)*10 * level;
			Score += points;
			if (args.NumRows > 1)
			{
				scoreBox.ShowMessage("Multi-line bonus: +" + points.ToString(), 500*6);
			}
		}

		/// <summary>
		/// Runs once per cleared row. Every tenth row raises the level first, so that row already
		/// earns the new rate of 100 + (level - 1) * 20, e.g. 140 at level 3.
		/// </summary>
		private void board_BeforeRowDeleted(object sender, RowsDeletedEventArgs args)
		{
			rowsDeleted++;
			if (rowsDeleted % 10 == 0)
			{
				NextLevel();
			}

			int points = 100 + (level - 1) * 20;
			scoreBox.ShowMessage("+" + points.ToString() + " points", 1000);
			Score += points;
		}

		private void NextLevel()
		{
			level++;
			scoreBox.Level = level;
			scoreBox.ShowMessage("Advanced to level " + level.ToString(), 500*4);
			SetTimeToLevel();
		}

		private void SetTimeToLevel()
		{
			// Uses index level - 1, clamped to the table's end, so level 5 gives 430 ms. A due
			// time of 0 makes the next tick fire at once.
			int timerLength = GameSpeeds[(level - 1 < GameSpeeds.Length) ? level - 1 : GameSpeeds.Length - 1];
			timer.Change(0, timerLength);
		}

		public int Score
		{
			get { return score; }
			set
			{
				score = value;
				scoreBox.Score = score;
                scoreBox.Refresh();
			}
		}

		private void board_Click(object sender, EventArgs e)
		{
			if (state == GameState.Stopped)
				StartGame();
			else
				PauseGame();
		}
		#endregion
    }
}
