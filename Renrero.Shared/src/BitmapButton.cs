using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Renrero.Shared
{
	public class BitmapButton : System.Windows.Forms.Button
	{
		protected Point ptMousePosition;
		protected bool mousePressed;
		protected bool mouseover;

		protected Bitmap off;
		protected Bitmap over;
		protected Bitmap down;

		public BitmapButton()
		{			
			off = null;
			over = null;
			down = null;
			mousePressed = false;
			mouseover    = false;

			TabStop = false;
		}

		#region Properties

		[CategoryAttribute("Images"),DescriptionAttribute("The image that is drawn when the button is pressed"),BrowsableAttribute(true)]        
		public Bitmap Down
		{
			get
			{
				return down;
			}
			set
			{
				down = value;
			}
		}

		[CategoryAttribute("Images"),DescriptionAttribute("The image that is drawn when the mouse is over the button"),BrowsableAttribute(true)]        
		public Bitmap Over
		{
			get
			{
				return over;
			}
			set
			{
				over = value;
			}
		}

		[CategoryAttribute("Images"),DescriptionAttribute("The default button image"),BrowsableAttribute(true)]        
		public Bitmap Off
		{
			get
			{
				return off;
			}
			set
			{
				off = value;
			}
		}
		#endregion
		#region drawing

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			//if the off image, over image, or down image is not filled in, call
			//the base onpaint and let the control draw itself
			//if there was an exception trying to draw, do the same
			if(off == null || over == null || down == null)
			{
				base.OnPaint(e);
			}

			try
			{
				if(mousePressed)
					DrawImage(down, e.Graphics);
				else if(mouseover)
					DrawImage(over, e.Graphics);
				else
					DrawImage(off, e.Graphics);
			}
			catch
			{
				base.OnPaint(e);
			}
		}

		protected virtual void DrawImage(System.Drawing.Image img, Graphics g)
		{
			g.DrawImage(img, 0,0,img.Width, img.Height);
		}

		protected override void OnMouseEnter(EventArgs eventargs)
		{
			mouseover = true;
			Invalidate();

			base.OnMouseEnter(eventargs);
		}

		protected override void OnMouseLeave(EventArgs eventargs)
		{
			mouseover = false;
			Invalidate();

			base.OnMouseLeave(eventargs);
		}
		#endregion

		#region mouse events
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			//if the left button is clicked, change the mouseclicked flag to true as well
			//as setting the current location to the x and y of the mouse pointer
			if(e.Button == MouseButtons.Left)
			{
				mousePressed = true;
				ptMousePosition.X = e.X;
				ptMousePosition.Y = e.Y;
			}

		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			//if the mouse goes up while pressed, release and redraw
			if(mousePressed)
			{
				mousePressed = false;
				
				Invalidate();
				Update();
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			//if the button is pressed and the escape key is pressed, cancel the press
			//and redraw
			if(mousePressed && e.KeyChar == (char)Keys.Escape)
			{
				mousePressed = false;
				Invalidate();
				Update();
			}
		}

		#endregion
	}
}
