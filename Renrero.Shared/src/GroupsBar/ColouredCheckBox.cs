/*
 * A custom-drawn check box that paints an image loaded from an embedded resource and, when marked,
 * draws an X across the control. The marked state lives in an IMarkable passed to the constructor.
 * Without one, Marked reads false, writes are ignored, and a click only repaints. The bitmaps are
 * loaded once by the static constructor and are shared by every instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace Renrero.Shared.GroupsBar
{
	[Designer(typeof(Renrero.Shared.GroupsBar.NoSizeDesigner))]
	public class ColouredCheckBox : System.Windows.Forms.Control
	{
		/// <summary>
		/// Inset of the X's ends from the edges, in pixels; on a control 20 wide and 12 high the
		/// strokes run from (5,3) to (15,9) and from (15,3) to (5,9).
		/// </summary>
		private const int XMargin = 5;
		private const int YMargin = 3;
		private static Bitmap checkboxoff;
		private static Bitmap checkboxon;

		private ImageAttributes attrs;
		/// <summary>
		/// Holds the marked state; while it is null, Marked is always false.
		/// </summary>
		private IMarkable marker;
		private Color baseColour;
		private bool complementBlack;

		public bool Marked
		{
			get { return marker != null && marker.Marked; }
			set 
			{ 
				if (marker != null)
					marker.Marked = value; 
			}
		}

		public Color Colour
		{
			get { return baseColour; }
			set 
			{ 
				SetBaseColour(value);
				Invalidate();
			}
		}

		private void SetBaseColour(Color color)
		{
			baseColour = color;
			// Every call sets this to true, so OnPaint draws the X with the black pen.
			complementBlack = true;
		}

		static ColouredCheckBox()
		{
			LoadBitmaps();
		}

		public ColouredCheckBox()
		{
			attrs = new ImageAttributes();
			SetBaseColour(Color.Black);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		public ColouredCheckBox(Color _baseColour, IMarkable _marker)
		{
			marker = _marker;
			SetBaseColour(_baseColour);
			// The control takes the bitmap's size so the image drawn at the origin fills it
			// exactly; the parameterless constructor leaves Size unchanged.
			Size = checkboxoff.Size;
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Draws the bitmap at its native pixel size from the top-left corner, whatever the
			// control's size.
			e.Graphics.DrawImage(checkboxoff, new Rectangle(new System.Drawing.Point(0, 0), checkboxoff.Size),
				0, 0, checkboxoff.Width, checkboxoff.Height,
				GraphicsUnit.Pixel,
				attrs);

			if (Marked)
			{
				Pen pen = complementBlack ? Pens.Black : Pens.White;

				e.Graphics.DrawLine(pen, XMargin, YMargin, Width - XMargin, Height - YMargin);
				e.Graphics.DrawLine(pen, Width - XMargin, YMargin, XMargin, Height - YMargin);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// This goes through the Marked setter, so with no marker nothing toggles, yet the
			// control still repaints.
			Marked = !Marked;
			Invalidate();
		}

		private static void LoadBitmaps()
		{
			// If either resource name is not embedded in the assembly, the stream is null, the
			// static constructor throws, and every later use of the type fails.
			checkboxoff = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.GroupsBar.ColouredCheckBox)).GetManifestResourceStream("Renrero.Shared.GroupsBar.Images.CheckBoxOff.bmp"));
			checkboxon = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.GroupsBar.ColouredCheckBox)).GetManifestResourceStream("Renrero.Shared.GroupsBar.Images.CheckBoxOn.bmp"));
		}
	}
}
