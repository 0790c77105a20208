/*
 * Prerenders one 24-pixel bitmap for each value from 1 to 5, each shaded diagonally from its
 * colour to white, and then draws a cell by copying the matching bitmap.
 */
using System.Drawing;

namespace Tetris
{
	public class GradientBlockDrawer : IBlockDrawer
	{
		private Image[] images;
		
		public GradientBlockDrawer()
		{
			Color[] colors = new Color[ 6 ];
			images = new Image[ colors.Length ];
			
			colors[ 0 ] = Color.Black;
			colors[ 1 ] = Color.Blue;
			colors[ 2 ] = Color.Green;
			colors[ 3 ] = Color.Orange;
			colors[ 4 ] = Color.Turquoise;
			colors[ 5 ] = Color.Red;
			
			for ( int i = 0; i < colors.Length; i++ )
			{
				if ( i == 0 )
				{
					// Slot 0 stays null; Draw rejects value 0 before it would index it.
					continue;
				}
				
				images[ i ] = new Bitmap ( Block.BlockSize, Block.BlockSize );
				Graphics g = Graphics.FromImage ( images[ i ] );
				
				Brush b = new System.Drawing.Drawing2D.LinearGradientBrush
				(
						new RectangleF ( 0, 0, Block.BlockSize, Block.BlockSize ),
						colors[i],
				        Color.White,
				        System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal
						);

				g.FillRectangle(b, 0, 0, Block.BlockSize, Block.BlockSize);
			}
		}
		
		public void Draw( System.Drawing.Graphics g, int val, int x, int y )
		{
			if ( val < 1 || val >= images.Length )
			{
				return;
			}
			
			// The bitmap is drawn at its own size, so no scaling happens per cell.
			g.DrawImageUnscaled ( images[ val ], x, y, images[ val ].Width, images[ val ].Height );
		}
	}
}
