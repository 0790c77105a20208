/*
 * Holds the rotation grids of one piece, the index of the current rotation and a colour value, and
 * draws the current grid through a block drawer.
 */
namespace Tetris
{
	public class Shape
	{
		private Block[] blocks;
		private int cur;
		private int val; 

		public Shape(Block[] blocks)
		{
			cur = 0;
			this.blocks = blocks;
		}

		public int Value
		{
			get
			{
				return val;
			}
		}
		
		/// <summary>
		/// Rotation wraps: left from 0 goes to the last grid, and right from the last grid goes
		/// back to 0.
		/// </summary>
		public void RotateLeft()
		{
			if(cur == 0)
			{
				cur = blocks.Length - 1;
				return;
			}
	
			--cur; 
		}

		public void RotateRight()
		{
			if(cur == blocks.Length - 1)
			{
				cur = 0;
				return;
			}
	
			++cur;
		}

		public Block Block
		{
			get
			{
				return blocks[cur];
			}
		}

		public Shape Copy( int val )
		{
			// The copy shares the grid array but has its own rotation index and value.
			Shape retVal = new Shape( blocks );
			retVal.val = val;
			retVal.cur = 0;
			return retVal;
		}

		public void Draw(
			System.Drawing.Graphics g,
			IBlockDrawer blockDrawer,
			int shapeX,
			int shapeY
			)
		{
			Block block = this.Block;

			for(int i = 0; i < block.Width; i ++)
			{
				for ( int j = 0; j < block.Height; j ++ )
				{
					int x = (shapeX + i) * Block.BlockSize + 1;
					int y = (shapeY + j) * Block.BlockSize + 1;
					
					if ( block[ i, j ] )
					{
						blockDrawer.Draw ( g, this.Value, x, y);
					}
				}
			}
		}
	}
}
