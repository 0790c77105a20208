using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Renrero.Shared
{
	/// <summary>
	/// A BitmapButton that also keeps an on/off state and picks its image from that state together
	/// with the mouse state.
	/// </summary>
	public class BitmapToggleButton : BitmapButton
	{
		protected Bitmap on;
		protected Bitmap onover;
		protected bool ison;

		public BitmapToggleButton()
		{			
			ison = false;
			on = null;
			onover = null;
		}

		#region Properties
		[CategoryAttribute("Images"),DescriptionAttribute("The image that is drawn when the button is toggled on and the mouse is over it"),BrowsableAttribute(true)]        
		public Bitmap Onover
		{
			get
			{
				return onover;
			}
			set
			{
				onover = value;
			}
		}

		[CategoryAttribute("Images"),DescriptionAttribute("The image that is drawn when the button is toggled on"),BrowsableAttribute(true)]        
		public Bitmap On
		{
			get
			{
				return on;
			}
			set
			{
				on = value;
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
				// The pressed state wins over hover and toggle state, so the down image shows
				// while the button is held whether it is on or off.
				if(mousePressed)
					DrawImage(down, e.Graphics);
				else if(mouseover)
				{
					if(Checked)
						DrawImage(onover, e.Graphics);
					else
						DrawImage(over, e.Graphics);
				}
				else if(Checked)
					DrawImage(on, e.Graphics);
				else
					DrawImage(off, e.Graphics);
			}
			catch
			{
				base.OnPaint(e);
			}
		}

		public bool Checked
		{
			get{return ison;}
			set 
			{ 
				ison = value;
				// Invalidate so the matching on/off image is drawn at once.
				Invalidate();
			}
		}
		#endregion

		#region mouse events

		/// <summary>
		/// The state flips before base.OnClick, so Click handlers already read the new Checked
		/// value. Writing the field skips the Invalidate that the Checked setter does.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			ison = !ison;
			base.OnClick (e);
		}
		#endregion
	}
}
