/*
 * Shows the upcoming piece in a black, navy-bordered box, painted double-buffered and redrawn
 * whenever Shape is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	public class PreviewBox : Control
	{
		/// <summary>
		/// 97 pixels fits a 4 by 4 grid of 24-pixel cells plus one pixel of border.
		/// </summary>
		private const int PreviewBoxWidth  = 97,
		                  PreviewBoxHeight = 97;
		
		private Shape shape;
		
		private IBlockDrawer blockDrawer;
		
		public PreviewBox()
		{
			Size = new Size ( PreviewBoxWidth,
			                 PreviewBoxHeight
			                 );
			
			SetStyle ( ControlStyles.AllPaintingInWmPaint |
			          ControlStyles.DoubleBuffer |
			          ControlStyles.UserPaint,
			          true );
			
			blockDrawer = new GradientBlockDrawer();
		}
		
		public Shape Shape
		{
			get
			{
				return shape;
			}
			
			set
			{
				shape = value;
				Invalidate();
			}
		}
		
		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			
			g.FillRectangle ( Brushes.Black,
			                 1, 1,
			                 Width - 1, Height - 1
			                 );
			
			g.DrawRectangle ( Pens.Navy,
			                 0, 0,
			                 Width - 1, Height - 1
			                 );
			
			if ( shape != null )
			{
				// Drawing at grid origin 0,0 places cell (i,j) at pixel i*24+1, just inside the
				// border.
				shape.Draw ( g, blockDrawer, 0, 0 );
			}
		}
	}
}
