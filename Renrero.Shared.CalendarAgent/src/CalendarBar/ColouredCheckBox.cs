using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Renrero.Shared.GroupsBar;
using System.Reflection;

using Renrero.Shared.CalendarAgent.Filters;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	// Paints a coloured check box give a particular base colour
	// - basically we brighten up one colour, darken another, set the rest
	// Also marks whether an item is checking.
	[Designer(typeof(Renrero.Shared.CalendarAgent.CalendarBar.NoSizeDesigner))]
	public class ColouredCheckBox : System.Windows.Forms.Control
	{
		// Bitmaps
		private static Bitmap checkboxoff;
		private static Bitmap checkboxon;

		// The base colour
		private ImageAttributes attrs = new ImageAttributes();
		// The 'Item'
		private IMarkable marker = null;
		
		// Public accessors
		public bool Marked
		{
			// With no marker the box always reads as unmarked and ignores writes.
			get {return ((this.marker!=null && this.marker.Marked));}
			set {if(this.marker!=null) this.marker.Marked = value;}
		}
		
		// Base colour
		private Color baseColour = Color.Black;
		public Color Colour
		{
			get {return this.baseColour;}
			set 
			{
				this.baseColour = value;
				// The remap table is rebuilt on each change so the next paint uses the new colour.
				this.attrs.SetRemapTable(new ColorMaps(this.baseColour).Array);
				this.Invalidate();
			}
		}
		
		// Static Constructor
		static ColouredCheckBox()
		{
			ColouredCheckBox.LoadBitmaps();
		}
		
		/// <summary>
		/// Only for the designer; it remaps to red, has no marker, and leaves the control at its
		/// default size.
		/// </summary>
		public ColouredCheckBox()
		{
			// Create the Imap
			attrs.SetRemapTable(new ColorMaps(Color.Red).Array);
			// Custom painting and transparency settings
			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);        
		}

		// Constructors
		public ColouredCheckBox(Color _baseColour, IMarkable _marker)
		{
			// Set the base members
			this.baseColour = _baseColour;
			
			// Set the marker
			this.marker = _marker;
			
			// Create the Imap
			attrs.SetRemapTable(new ColorMaps(this.baseColour).Array);
			// The control takes the size of the unchecked bitmap; both bitmaps are drawn at their
			// own size from the top left corner.
			this.Size = ColouredCheckBox.checkboxoff.Size; 
			
			// Custom painting and transparency settings
			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);            
		}
		// Overrides the default paint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if(this.Marked)
			{
				e.Graphics.DrawImage(ColouredCheckBox.checkboxon,
					new Rectangle(new Point(0,0), ColouredCheckBox.checkboxon.Size),
					0, 0, ColouredCheckBox.checkboxon.Width,
					ColouredCheckBox.checkboxon.Height,
					GraphicsUnit.Pixel, this.attrs);
			}
			else e.Graphics.DrawImage(ColouredCheckBox.checkboxoff,
				     new Rectangle(new Point(0,0), ColouredCheckBox.checkboxoff.Size),
					 0, 0, ColouredCheckBox.checkboxoff.Width,
					 ColouredCheckBox.checkboxoff.Height,
				     GraphicsUnit.Pixel, this.attrs);
			base.OnPaint (e);
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// The state is kept by the marker, not this control, so a click goes through the
			// item's Marked setter and its event.
			this.Marked = !this.Marked;		
		}
		
		// Load bitmap resources
		private static void LoadBitmaps()
		{
			ColouredCheckBox.checkboxoff = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.ColouredCheckBox)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.CheckBoxOff.bmp"));
            ColouredCheckBox.checkboxon = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.ColouredCheckBox)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.CheckBoxOn.bmp"));
		}
	}
}
