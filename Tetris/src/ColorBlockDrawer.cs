/*
 * Paints a cell as a flat square in the colour picked by its value, with one brush made per colour
 * up front.
 */
using System.Drawing;

namespace Tetris
{
	public class ColorBlockDrawer : IBlockDrawer
	{
		private Color[] colors;
		
		private Brush[] brushes;
		
		public ColorBlockDrawer()
		{
			colors = new Color[ 6 ];
			brushes = new Brush[ colors.Length ];
			
			colors[ 0 ] = Color.Black;
			colors[ 1 ] = Color.Blue;
			colors[ 2 ] = Color.Green;
			colors[ 3 ] = Color.Yellow;
			colors[ 4 ] = Color.Silver;
			colors[ 5 ] = Color.Red;
			
			for ( int i = 0; i < colors.Length; i++ )
			{
				brushes[ i ] = new SolidBrush ( colors[ i ] );
			}
		}
		
		public void Draw( System.Drawing.Graphics g, int val, int x, int y )
		{
			// Value 0 and anything above 5 draw nothing; the square is 23 pixels wide, so
			// neighbouring cells keep a one-pixel gap.
			if ( val < 1 || val >= colors.Length )
			{
				return;
			}
			
			g.FillRectangle ( brushes[ val ], x, y, Block.BlockSize - 1, Block.BlockSize - 1 );
		}
	}
}
