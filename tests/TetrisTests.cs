/*
 * Tests a Tetris board, its game and its high-score table. The constructor makes a new temporary
 * directory the current directory, builds a game on a new board and makes it the static current
 * game; Dispose restores the previous directory. Fill sets cells in a row through the board's
 * private line array, obtained by reflection, so tests can build full or nearly full rows without
 * playing. The game-over test pauses the game's timer and then polls with short sleeps, because
 * that timer can move the shape at the same time as the test.
 */
using System;
using System.IO;
using System.Reflection;
using Tetris;
using Xunit;

namespace Tests
{
    public class TetrisTests : IDisposable
    {
        /// <summary>
        /// A new directory per test instance keeps saved high scores from one test out of another.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "tetris-" + Guid.NewGuid());
        readonly string oldDir = Environment.CurrentDirectory;
        readonly TetrisBoard board = new TetrisBoard();
        readonly TetrisGame game;

        public TetrisTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            game = new TetrisGame(board, new PreviewBox(), new ScoreBox());
            // CurrentGame is static, so each test replaces the game the previous test put there.
            TetrisGame.CurrentGame = game;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
        }

        void Fill(int row, int cells)
        {
            // Reads the private "lines" array; row runs from 0 to NumLines - 1.
            Line line = ((Line[])typeof(TetrisBoard).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board))[row];
            // Sets columns 0 to cells - 1; a count of 10 fills the whole width.
            for (int i = 0; i < cells; i++)
                line[i] = 1;
        }

        [Fact]
        public void AFullRowClearsAndScores()
        {
            Fill(TetrisBoard.NumLines - 1, 10);
            board.NewShape();
            // Drops the shape until MoveDown returns false; it lands, the full bottom row clears
            // and the score becomes 100.
            while (board.MoveDown()) { }
            Assert.Equal(100, game.Score);
        }

        [Fact]
        public void GameEndsWhenANewShapeCannotBePut()
        {
            // The game's timer ticks from its construction on; one falling inside StartGame would put the
            // shape it makes. Held until StartGame sets it to the level again, as when the window shows later.
            ((System.Threading.Timer)typeof(TetrisGame).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game)).Change(System.Threading.Timeout.Infinite, 0);
            System.Threading.Thread.Sleep(100);
            game.StartGame();
            Assert.Equal(TetrisGame.GameState.Started, game.State);
            // Nine of ten cells in every row: no row is full, and no new shape fits.
            for (int row = 0; row < TetrisBoard.NumLines; row++)
                Fill(row, 9);
            // The game's timer may make the move first.
            for (int i = 0; i < 20 && board.MoveDown(); i++)
                System.Threading.Thread.Sleep(100);
            // Waits at most two seconds for the game to notice that no new shape fits.
            for (int i = 0; i < 20 && game.State == TetrisGame.GameState.Started; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(TetrisGame.GameState.Stopped, game.State);
        }

        [Fact]
        public void HighScoresAreKeptBestFirstAndReadBack()
        {
            HighScores scores = game.HighScores;
            Assert.True(scores.IsHighScore(10));
            // AddHighScore returns the new entry's place: the first 500 goes to 0, an equal 500
            // goes after it to 1, and 900 goes to the top.
            Assert.Equal(0, scores.AddHighScore("first", 500, 2));
            Assert.Equal(1, scores.AddHighScore("tie", 500, 3));
            Assert.Equal(0, scores.AddHighScore("best", 900, 4));
            Assert.True(scores.Save());

            HighScores loaded = new HighScores();
            Assert.True(loaded.Load());
            // The order read back is best, first, tie, with tie's level 3 at place 2.
            Assert.Equal("best", loaded[0].Name);
            Assert.Equal("first", loaded[1].Name);
            Assert.Equal(3, loaded[2].Level);
            // The table holds more places than entries; place 3 has no name.
            Assert.Null(loaded[3].Name);
        }
    }
}
