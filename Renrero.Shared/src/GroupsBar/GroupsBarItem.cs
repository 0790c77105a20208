/*
 * A base control for bar rows that paints, in order, a menu image at the right edge, an indicator
 * stripe and a divider along the bottom. Subclasses override the virtual bitmaps, Selected,
 * Indicated, IndicatedBrush, DividerLocation and OnMenuClicked(Point). The defaults here draw a
 * 1x1 bitmap and no indicator. Mouse moves toggle the menu flag so the hover image appears over
 * the rightmost 11 pixels, and a press there selects the item and calls the menu hook with a
 * screen point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using gPoint = System.Drawing.Point;

namespace Renrero.Shared.GroupsBar
{
	/// <summary>
	/// Summary description for GroupsBarItem.
	/// </summary>
	public class GroupsBarItem: UserControl, ISelectable
	{
		public delegate void OnGroupsBarItemDragDrop(object sender, DragEventArgs e);

		protected virtual Bitmap MenuOverBitmap { get { return new Bitmap(1, 1); } }
		protected virtual Bitmap MenuBitmap { get { return new Bitmap(1, 1); } }

		protected const int menuOffsetX = 11;
		protected const int menuOffsetY = 0;
		protected const int indicatorWidth = 2;

		protected bool darkDivider = false;
		protected bool menu = false;

		/// <summary>
		/// Created once by the static constructor and shared by every item; the dark pen is 2
		/// pixels wide.
		/// </summary>
		private static Pen darkDividerPen;
		private static Pen normalDividerPen;

		public virtual bool Selected 
		{ 
			get { return false; } 
			set { return; } 
		}

		protected virtual void OnMenuClicked(gPoint click) {}

		internal virtual GroupsBar GroupsBar
		{
			get { return null; }
		}

		public virtual bool Indicated 
		{ 
			get { return false; } 
			set { return; } 
		}

		public virtual Brush IndicatedBrush { get { return null; } }

		protected virtual int DividerLocation
		{
			get { return Height; }
		}

		static GroupsBarItem()
		{
			darkDividerPen = new Pen(Color.Black, 2);
			normalDividerPen = new Pen(Color.FromArgb(173, 173, 173));
		}



		protected GroupsBarItem()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		protected virtual void DarkenDivider()
		{
			darkDivider = true;
			Invalidate(false);
		}

		protected virtual void LightenDivider()
		{
			darkDivider = false;
			Invalidate(false);
		}

		protected virtual void PaintIndicator(Graphics gc)
		{
			if (Indicated)
			{
				// With Width 160, this fills x 158 and 159, and the black line falls at x 157.
				// IndicatedBrush must be non-null whenever Indicated is true.
				gc.FillRectangle(IndicatedBrush, Width - indicatorWidth, 0, indicatorWidth, Height);
				gc.DrawLine(Pens.Black, Width - indicatorWidth - 1, 0, Width - indicatorWidth - 1, Height);
			
			}
		}

		protected virtual void PaintDivider(Graphics gc)
		{
			// Drawn one pixel above DividerLocation so that, with the default of Height, the line
			// lies on the control's last row.
			if (darkDivider)
				gc.DrawLine(darkDividerPen, 0, DividerLocation-1, Width, DividerLocation-1);
			else
				gc.DrawLine(normalDividerPen, 0, DividerLocation-1, Width, DividerLocation-1);
		}

		protected void OnMenuClicked()
		{
			gPoint click = PointToScreen(new Point(Right, menuOffsetY));

			// Selected is set before the hook runs, so an override sees the item already selected.
			Selected = true;
			OnMenuClicked(click);
		}

		protected void PaintMenu(Graphics gc)
		{
			// Picks the hover image while the pointer is over the menu, but sizes both images by
			// MenuBitmap.
			gc.DrawImage(menu ? MenuOverBitmap : MenuBitmap, Width - menuOffsetX, menuOffsetY, MenuBitmap.Width, MenuBitmap.Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			Focus();

			// Any press at X of Width - 11 or more counts as a menu click, so that test covers only
			// the rightmost 11 pixels of the item, where the menu image is drawn.
			if (e.X >= Width - menuOffsetX)
				OnMenuClicked();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Invalidates only when the flag actually flips, not on every mouse move.
			if (e.X >= Width - menuOffsetX && !menu)
			{
				menu = true;
				Invalidate(false);
			}

			else if (e.X < Width - menuOffsetX && menu)
			{
				menu = false;
				Invalidate(false);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			// Leaving the control always clears the hover image.
			menu = false;
			Invalidate(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The layers are painted in this order, so the indicator and divider draw over the
			// menu image.
			base.OnPaint (e);
			PaintMenu(e.Graphics);
			PaintIndicator(e.Graphics);
			PaintDivider(e.Graphics);
		}
	}
}
