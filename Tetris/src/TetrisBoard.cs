/*
 * Holds the playfield as a Windows Forms control: NumLines rows of Line cells, zero meaning empty,
 * plus one falling shape at shapeX/shapeY. The game timer calls MoveDown and key presses move or
 * rotate the shape. Every move changes the position, asks CanPut, and undoes itself if that fails.
 * A shape that can't fall is written into the grid, and full rows are blinked and removed. Events
 * then report the cleared rows and the landing, so the listener can spawn the next shape through
 * NewShape.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Tetris
{
    public class TetrisBoard : Control
    {
        public const int NumLines = 20;
		public static Color BgColor = Color.Black;

        Line[] lines;
        IBlockDrawer blockDrawer;

        Shape currentShape;
        int shapeX, shapeY;

		public event EventHandler AfterShapePut;
		public event RowsDeletedEventHandler AfterRowsDeleted;
        public event RowsDeletedEventHandler BeforeRowDeleted;

		/// <summary>
		/// Set during MoveDown so that reentrant ticks and key presses are ignored until it
		/// finishes.
		/// </summary>
		private bool animating = false;

		public TetrisBoard()
        {
            // Double buffering and painting only in OnPaint keep the frequent Refresh calls from
            // flickering.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

			lines = new Line[NumLines];
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = new Line();
			}

			this.Width = 242;
			this.Height = 482;

			blockDrawer = new GradientBlockDrawer();
        }

		public void Clear()
		{
			for (int i = 0; i < lines.Length; i++)
			{
				Line curLine = lines[i];
				for (int j = 0; j < curLine.Size; j++)
				{
					curLine[j] = 0;
				}
			}
			Refresh();
		}

		/// <summary>
		/// Fills rows 10 to the bottom with random values, empty cells included, without
		/// repainting; a later Refresh or Invalidate shows them.
		/// </summary>
		public void Random()
		{
			for (int i = 10; i < lines.Length; i++)
			{
				Line curLine = lines[i];
				for (int j = 0; j < curLine.Size; j++)
				{
					curLine[j] = BlockFactory.Factory.NextValueWithEmpty();
				}
			}
		}

        public void NewShape()
        {
            NewShape(BlockFactory.Factory.NextShape());
        }
        /// <summary>
        /// Starts the shape at the top near the middle: a block 4 wide gets shapeX 5 - 2 = 3, and
        /// one 3 wide gets 5 - 1 = 4. No CanPut check happens here.
        /// </summary>
        public void NewShape(Shape shape)
        {
            currentShape = shape;
            shapeX = 5 - currentShape.Block.Width / 2;
            shapeY = 0;
        }

		#region Event Handling

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
				default:
					return false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BgColor);
            g.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
            for (int i = 0; i < lines.Length; i++)
            {
                Line curLine = lines[i];
                for (int j = 0; j < curLine.Size; j++)
                {
                    int y = i * Block.BlockSize + 1;
                    int x = j * Block.BlockSize + 1;
                    blockDrawer.Draw(g, curLine[j], x, y);
                }
            }

            DrawShape(g);
		}

        protected void DrawShape(Graphics g)
        {
            if (currentShape == null)
                return;

            currentShape.Draw(g, blockDrawer, shapeX, shapeY);
        }

        /// <summary>
        /// Returns true if the shape moved down one row, and false if it landed or a call was
        /// already running. On landing the row step is undone, the shape is burned in, full rows
        /// are cleared, and AfterShapePut follows.
        /// </summary>
        public bool MoveDown()
        {
			if (animating)
			{
				return false;
			}

			animating = true;

            shapeY++;
            if (!CanPut())
            {
                shapeY--;

                PutShape();
				// IsRowComplete plays its own erase sound, so this sound only plays when no row
				// was cleared.
				if (!IsRowComplete())
				{
					Sound.Play(Sound.NewBlock);
				}

				if (AfterShapePut != null)
					AfterShapePut(this, EventArgs.Empty);

				animating = false;
                return false;
            }

			animating = false;
            return true;
        }

        /// <summary>
        /// Scans from the bottom up. A full row blinks, every row above it copies down one step,
        /// and row 0 empties; then i++ makes the loop recheck the same index. Example: if rows 19
        /// and 18 are full, row 19 is removed and old row 18 drops into 19. That row is checked
        /// again and removed too, giving numRows 2 and deletedRow 19.
        /// </summary>
        protected bool IsRowComplete()
        {
			int numRows = 0;
			int deletedRow = -1;
            for (int i = lines.Length-1; i > 0; i--)
            {
                Line curLine = lines[i];
                bool allFilled = true;
                for (int j = 0; j < curLine.Size; j++)
                {
                    if (curLine[j] == 0)
                    {
                        allFilled = false;
                        break;
                    }
                }

                if (allFilled)
                {
					Sound.Play(Sound.EraseLine);
                    // Ein Zeile abgeräumt
					numRows++;
					deletedRow = i;

					if (BeforeRowDeleted != null)
						BeforeRowDeleted(this, new RowsDeletedEventArgs(deletedRow, numRows));

					// Ten 50 ms passes swap the row with Line.Blank and back, blinking it for
					// about half a second before it is restored.
					for (int j = 0; j < 10; j++)
					{
						if (j % 2 == 0)
							lines[i] = Line.Blank;
						else
							lines[i] = curLine;
						Refresh();
						Thread.Sleep(50);
					}

					lines[i] = curLine;

                    Line oldLine;
                    // Values are copied rather than Line objects moved, so each slot keeps its own
                    // Line.
                    for (int j = i; j > 0; j--)
                    {
                        oldLine = lines[j];

                        for (int k = 0; k < oldLine.Size; k++)
                        {
                            oldLine[k] = lines[j - 1][k];
                        }
                    }

                    // Clear out the top line
                    for (int k = 0; k < curLine.Size; k++)
                    {
                        lines[0][k] = 0;
                    }

                    // Wichtig!
                    /* Wir haben eine neue zeile von oben geholt, die muss
                     * auch noch aufgeräumt werden ... */
                    i++;
                }
            }

			if (numRows > 0 && AfterRowsDeleted != null)
			{
				/* Der index der tiefsten komplette Zeile wird im Event
				 * zurückgegeben, da alle kompletten Zeilen auf einmal
				 * abgeräumt werden */
				AfterRowsDeleted(this, new RowsDeletedEventArgs(deletedRow, numRows));
			}

			return numRows > 0;
        }

        /// <summary>
        /// Precondition: the position has passed CanPut, since indexes aren't range-checked here.
        /// Nulling currentShape hides it and stops moves until NewShape is called.
        /// </summary>
        protected void PutShape()
        {
            if (currentShape == null)
                return;

            Block block = currentShape.Block;
            for (int i = 0; i < block.Width; i++)
            {
                for (int j = 0; j < block.Height; j++)
                {
                    if (block[i, j])
                    {
                        int x = i + shapeX;
                        int y = j + shapeY;

                        lines[y][x] = currentShape.Value;
                    }
                }
            }

            currentShape = null;
        }

        /// <summary>
        /// Each key tries its move and reverts it if CanPut fails; Up rotates left and undoes that
        /// with a right rotation. Space repeats MoveDown, repainting every 20 ms step, until the
        /// shape lands, then waits 300 ms.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Don't interrupt an animation
            if (animating)
				return;

            if (TetrisGame.CurrentGame.State != TetrisGame.GameState.Started)
                return;

			if (e.KeyCode == Keys.Left)
			{
				shapeX--;
				if (!CanPut())
					shapeX++;
			}
			else if (e.KeyCode == Keys.Right)
			{
				shapeX++;
				if (!CanPut())
					shapeX--;
			}
			else if (e.KeyCode == Keys.Down)
			{
				shapeY++;
				if (!CanPut())
					shapeY--;
			}
			else if (e.KeyCode == Keys.Up)
			{
				currentShape.RotateLeft();
				if (!CanPut())
					currentShape.RotateRight();
			}
			else if (e.KeyCode == Keys.Space)
			{
				Sound.Play(Sound.FastDrop);
				// do fast move down
				while (this.MoveDown())
				{
					Thread.Sleep(NumLines);
                    this.Refresh();
				}

				// Sleep a bit before going on
				Thread.Sleep(300);
			}

			Invalidate();
        }

        /// <summary>
        /// Returns false without a shape. Otherwise each filled block cell, offset by
        /// shapeX/shapeY, must lie inside Line.LineSize columns and NumLines rows, on a cell whose
        /// value is not above zero.
        /// </summary>
        public bool CanPut()
        {
            if (currentShape == null)
                return false;

            Block block = currentShape.Block;
            for (int i = 0; i < block.Width; i++)
            {
                for (int j = 0; j < block.Height; j++)
                {
                    if (block[i, j])
                    {
                        // Wir prüfen jetzt...
                        int x = i + shapeX;
                        int y = j + shapeY;
                        // Chance #1: Wir sind hinter den Rändern
                        if (x < 0 || x >= Line.LineSize)
                            return false;
                        // Chance #2: Wir sind über der letzten Zeile
                        if (y < 0 || y >= NumLines)
                            return false;
                        // Chance #3: Dort sind schon Bausteine
                        if (lines[y][x] > 0)
                            return false;
                    }
                }
            }

            return true;
        }

		#endregion
    }
}
