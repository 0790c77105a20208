/*
 * Provides an owner-drawn arrow button that shows and toggles the open state of an IOpenable. It
 * reads and writes Open only through that opener, and drawing picks one of six embedded images
 * from the open state and the pressed and hover flags. Mouse events update the flags and repaint,
 * and a click flips the opener's state and selects it. Its size comes from the bitmaps, which the
 * static constructor loads before any instance is built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Renrero.Shared.BaseLayer;

namespace Renrero.Shared.GroupsBar
{
	[Designer(typeof(NoSizeDesigner))]
	public class OpenGroupButton : Control
	{
		private static Bitmap groupupoff;
		private static Bitmap groupupover;
		private static Bitmap groupupdown;
		private static Bitmap groupdownoff;
		private static Bitmap groupdownover;
		private static Bitmap groupdowndown;
		/// <summary>
		/// Can be null when the parameterless constructor is used; the button then always draws the
		/// closed images and clicks change nothing.
		/// </summary>
		private IOpenable opener;		
		/// <summary>
		/// Hover and pressed flags, set by the mouse handlers and read only by OnPaint.
		/// </summary>
		private bool over;
		private bool down;

		public bool Open 
		{
			// With no opener, Open reads as false and writes are ignored.
			get {return ((this.opener != null) && this.opener.Open);}
			set {if (this.opener != null) {this.opener.Open = value;}}
		}
		
		private void SetSelected()
		{
			if (this.opener != null)
			{
				this.opener.Selected = true;
			}
		}

		static OpenGroupButton()
		{
			LoadBitmaps();
		}

		public OpenGroupButton()
            : this(null)
		{
           
		}

		public OpenGroupButton(IOpenable _opener)
		{
			this.opener = _opener;
			this.over = false;
			this.down = false;

			// Takes its size from the up-arrow image so that image coordinates match control
			// coordinates in OnPaint.
			this.Size = OpenGroupButton.groupupoff.Size;

            // User painting with all painting in WM_PAINT and double buffering lets OnPaint draw
            // the whole face without a separate background erase.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
						
			// Pressed wins over hover: when the mouse is both over the button and pressed, the
			// down image is drawn.
			if (this.Open)
			{
				if (down)
				{
					// Source and destination are the same clip rectangle, so a partial repaint
					// copies only the matching part of the image; for example, a clip of (4, 0, 8,
					// 10) copies that region of the bitmap to the same place.
					e.Graphics.DrawImage(OpenGroupButton.groupupdown, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
				else if (over)
				{
					e.Graphics.DrawImage(OpenGroupButton.groupupover, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
				else
				{
					e.Graphics.DrawImage(OpenGroupButton.groupupoff, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
			}
			else
			{
				if (down)
				{
					e.Graphics.DrawImage(OpenGroupButton.groupdowndown, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
				else if (over)
				{
					e.Graphics.DrawImage(OpenGroupButton.groupdownover, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
				else
				{
					e.Graphics.DrawImage(OpenGroupButton.groupdownoff, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				}
			}
		}
		
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// The toggle goes through the opener; a GroupsBarGroup opener reruns SetOpen, which
			// resizes the group and invalidates this button.
			this.Open = !this.Open;
			// Runs after the toggle, so listeners of the selection already see the new open state.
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

		/// <summary>
		/// Each stream is read from the assembly that contains GroupsBarGroupItem, and a missing
		/// resource makes the type initializer fail.
		/// </summary>
		private static void LoadBitmaps()
		{
				string rootname = @"Renrero.Shared.GroupsBar.Images.";
				OpenGroupButton.groupupoff = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowUp_Off.png"));
				OpenGroupButton.groupupover = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowUp_Over.png"));
				OpenGroupButton.groupupdown = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowUp_Down.png"));
				OpenGroupButton.groupdownoff = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowDown_Off.png"));
				OpenGroupButton.groupdownover = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowDown_Over.png"));
				OpenGroupButton.groupdowndown = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(rootname+"GroupExpandArrowDown_Down.png"));
		}
	}
}
