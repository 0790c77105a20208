/*
 * Base user control for calendar bar rows. It paints three layers: a menu arrow near the right
 * edge, an optional indicator strip, and a divider line. Mouse moves toggle the menu flag as the
 * pointer enters or leaves the right-hand zone, which swaps between MenuBitmap and MenuOverBitmap.
 * A mouse-down in that zone selects the item and passes a screen point to the virtual
 * OnMenuClicked. Subclasses supply the bitmaps, selection, indication and owning bar; the defaults
 * here do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.GroupsBar;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	public class CalendarBarItem : System.Windows.Forms.UserControl, ISelectable
	{
		/// <summary>
		/// The menu hit test in the mouse handlers compares e.X against this offset from the right
		/// edge, where PaintMenu draws the arrow this far in from the right edge.
		/// </summary>
		protected const int menuOffsetX = 11;
		protected const int menuOffsetY = 0;
		protected const int indicatorWidth = 2;
		
		protected bool darkDivider = false;
		protected bool menu = false;

		private static Pen darkDividerPen = new Pen(System.Drawing.Color.Black, 2.0f);
		private static Pen normalDividerPen = new Pen(Color.FromArgb(173, 173, 173));

		protected CalendarBarItem()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			// Double buffering, with all painting done in WM_PAINT, lets the layered OnPaint draw
			// without flicker.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		
		public virtual bool Selected
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		protected virtual void DarkenDivider()
		{
			darkDivider = true;
			// Invalidate(false) repaints this control only, not its children.
			Invalidate(false);
		}

		protected virtual void LightenDivider()
		{
			darkDivider = false;
			Invalidate(false);
		}

		protected virtual Bitmap MenuOverBitmap
		{
			get
			{
				return new Bitmap(1, 1);
			}
		}

		protected virtual Bitmap MenuBitmap
		{
			get
			{
				return new Bitmap(1, 1);
			}
		}

		protected virtual void OnMenuClicked(Point click)
		{
		}

		internal virtual CalendarBar CalBar
		{
			get
			{
				return null;
			}
		}

		public virtual bool Indicated
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public virtual Brush IndicatedBrush
		{
			get
			{
				return null;
			}
		}

		protected virtual void PaintIndicator(Graphics gc)
		{
			if (Indicated)
			{
				// Example: with Width 160, the strip fills x 158–159 and the black edge line is
				// drawn at x 157.
				gc.FillRectangle(IndicatedBrush, Width - indicatorWidth, 0, indicatorWidth, Height);
				gc.DrawLine(Pens.Black, Width - indicatorWidth-1, 0, Width - indicatorWidth-1, Height);
			}
		}

		protected virtual int DividerLocation
		{
			get
			{
				return this.Height;
			}
		}

		protected virtual void PaintDivider(Graphics gc)
		{
			if (darkDivider)
			{
				// The line sits one pixel above DividerLocation so it stays inside the control; a
				// height of 20 draws at y 19.
				gc.DrawLine(CalendarBarItem.darkDividerPen, 0, DividerLocation - 1, Width, DividerLocation-1);
			}
			else
			{
				gc.DrawLine(CalendarBarItem.normalDividerPen, 0, DividerLocation - 1, Width, DividerLocation-1);
			}
		}

		protected void OnMenuClicked()
		{
			Point click = this.PointToScreen(new Point(this.Right, 0));
			// Selection is set before the virtual hook runs, so overrides see the item as
			// selected.
			this.Selected = true;
			this.OnMenuClicked(click);
		}

		protected void PaintMenu(Graphics gc)
		{
			gc.DrawImage(menu ? MenuOverBitmap : MenuBitmap, Width - CalendarBarItem.menuOffsetX, CalendarBarItem.menuOffsetY, MenuBitmap.Width, MenuBitmap.Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
            base.OnMouseDown(e);
			// With Width 160, a press at X 149 or more counts as a menu click.
			if (e.X >= Width - CalendarBarItem.menuOffsetX)
			{
				this.OnMenuClicked();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The control repaints only when the hover state flips, not on every mouse move.
			if (e.X >= Width - CalendarBarItem.menuOffsetX && !menu)
			{
				menu = true;
				Invalidate(false);
			}
			else if (e.X < Width - CalendarBarItem.menuOffsetX && menu)
			{
				menu = false;
				Invalidate(false);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// No mouse move arrives once the pointer has left, so the hover state is cleared here.
			menu = false;
			Invalidate(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Later layers draw over earlier ones: first the menu, then the indicator, then the
			// divider.
			this.PaintMenu(e.Graphics);
            this.PaintIndicator(e.Graphics);
            this.PaintDivider(e.Graphics);
		}
    }
}
