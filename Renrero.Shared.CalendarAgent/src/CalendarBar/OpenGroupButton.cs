/*
 * Draws a small open/close toggle for an IOpenable, flips its Open flag on click and then selects
 * the opener. Mouse enter, leave, down and up only set the over and down flags and repaint, and
 * OnPaint picks one of six shared bitmaps from Open, down and over. The bitmaps are loaded once by
 * the static constructor before any button is built, which matters because the instance
 * constructor sizes itself from one of them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using Renrero.Shared.GroupsBar;
using System.Reflection;

using Renrero.Shared.CalendarAgent.Filters;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	// A button on a group to open or close it
	[Designer(typeof(Renrero.Shared.CalendarAgent.CalendarBar.NoSizeDesigner))]
	public class OpenGroupButton : System.Windows.Forms.Control
	{
		// Bitmaps
		private static Bitmap groupupoff;
		private static Bitmap groupupover;
		private static Bitmap groupupdown;
		private static Bitmap groupdownoff;
		private static Bitmap groupdownover;
		private static Bitmap groupdowndown;

		// The base colour
		private IOpenable opener = null;
		/// <summary>
		/// Pointer state for painting; down wins over over, e.g. pressing while hovering an open
		/// button draws groupupdown.
		/// </summary>
		private bool over;
		private bool down;
		
		// Public accessors
		public bool Open
		{
			// With no opener, Open reads false and assignments are dropped, so a button built
			// without one always paints the closed images.
			get {return ((this.opener!=null && this.opener.Open));}
			set {if(this.opener!=null) this.opener.Open = value;}
		}
		
		// Selected
		private void SetSelected()
		{
			this.opener.Selected = true;
		}

		// Static Constructor
		static OpenGroupButton()
		{
			OpenGroupButton.LoadBitmaps();
		}
		
		public OpenGroupButton() : this(null)
		{
		}

		// Constructors
		public OpenGroupButton(IOpenable _opener)
		{
			// Set the members
			this.opener = _opener;
			this.over = false;
			this.down = false;
			// The control takes the size of the open-state off bitmap, and every image is then
			// drawn unscaled into it.
			this.Size = OpenGroupButton.groupupoff.Size; 
			
			// Custom painting and transparency settings
			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);            
		}

		// Overrides the default paint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			if(this.Open)
			{
				// The clip rectangle is both source and target, so only the invalid part is copied
				// pixel for pixel, e.g. a clip of (0,0,8,8) copies just that corner of the chosen
				// bitmap.
				if(this.down)
				    e.Graphics.DrawImage(OpenGroupButton.groupupdown, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				else if(this.over)
				    e.Graphics.DrawImage(OpenGroupButton.groupupover, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				else e.Graphics.DrawImage(OpenGroupButton.groupupoff, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
			}
			else
			{
				if(this.down)
					e.Graphics.DrawImage(OpenGroupButton.groupdowndown, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				else if(this.over)
					e.Graphics.DrawImage(OpenGroupButton.groupdownover, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				else e.Graphics.DrawImage(OpenGroupButton.groupdownoff, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
			}
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// Open is toggled before the opener is selected, so the opener already holds its new
			// state when Selected is set.
			this.Open = !this.Open;	
			this.SetSelected();	
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			this.down = true;
			this.Invalidate();
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			this.over = true;
			this.Invalidate();
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.over = false;
			this.Invalidate();
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			this.down = false;
			this.Invalidate();
		}
		
		// Load bitmap resources
		private static void LoadBitmaps()
		{
			string root = "Renrero.Shared.CalendarAgent.CalendarBar.Images.";
			// Each resource name is the shared root plus a file name, looked up in CalendarItem's
			// assembly.
			OpenGroupButton.groupupoff = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowUp_Off.png"));
            OpenGroupButton.groupupover = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowUp_Over.png"));
            OpenGroupButton.groupupdown = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowUp_Down.png"));
            OpenGroupButton.groupdownoff = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowDown_Off.png"));
            OpenGroupButton.groupdownover = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowDown_Over.png"));
            OpenGroupButton.groupdowndown = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream(root + "GroupExpandArrowDown_Down.png"));
		}
	}
}
