// Stand-in for the component library's control base (Infragistics.Win.UltraControlBase): a WinForms control
// whose display is its element tree. It paints the tree (double-buffered, through the draw filter), lays it
// out again on resize, routes the mouse to the elements (enter/leave/hover, down/up/move with capture, click,
// double click, the element's cursor), drives a selection gesture to its end, and turns keys into actions
// through the root element's key mappings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public abstract class UltraControlBase : Control
	{
		IUIElementDrawFilter drawFilter;
		IUIElementCreationFilter creationFilter;
		UIElement captured, downElement;
		List<UIElement> chain = new List<UIElement>();
		internal SelectionStrategyBase activeStrategy;
		Timer hoverTimer;
		bool elementCursor;
		Cursor savedCursor;

		protected UltraControlBase()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>The root of the display.</summary>
		protected abstract ControlUIElementBase ControlUIElement { get; }

		/// <summary>The draw filter every element's drawing is offered to.</summary>
		public IUIElementDrawFilter DrawFilter
		{
			get { return drawFilter; }
			set { drawFilter = value; Invalidate(); }
		}

		/// <summary>The creation filter consulted around every element's creation of its children.</summary>
		public IUIElementCreationFilter CreationFilter
		{
			get { return creationFilter; }
			set
			{
				creationFilter = value;
				((UIElement)ControlUIElement).DirtyChildElements(true);
			}
		}

		UIElement Root
		{
			get
			{
				UIElement root = ControlUIElement;
				if (root.Rect != ClientRectangle) root.Rect = ClientRectangle;
				return root;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle client = ClientRectangle;
			if (client.Width <= 0 || client.Height <= 0) return;
			using (Bitmap buffer = new Bitmap(client.Width, client.Height))
			{
				using (Graphics g = Graphics.FromImage(buffer))
				{
					g.Clear(BackColor);
					Root.Draw(g, e.ClipRectangle, Font, drawFilter);
				}
				e.Graphics.DrawImageUnscaled(buffer, 0, 0);
			}
			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			((UIElement)ControlUIElement).DirtyChildElements(true);
		}

		#region Mouse routing

		UIElement Hit(Point p) { return Root.ElementFromPoint(p); }

		static bool InAdjustableArea(UIElement e, Point p)
		{
			AdjustableUIElement a = e as AdjustableUIElement;
			return a != null && a.Adjustable && a.PointInAdjustableArea(p);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (CanFocus && !ContainsFocus) Focus();
			Point p = new Point(e.X, e.Y);
			UIElement hit = Hit(p);
			downElement = hit;
			UIElement capture = null;
			activeStrategy = null;
			for (UIElement el = hit; el != null; el = el.Parent)
				if (el.RaiseMouseDown(e, InAdjustableArea(el, p), ref capture)) break;
			captured = capture;
			if (captured != null) Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (captured != null)
			{
				captured.RaiseMouseMove(e);
				if (activeStrategy != null) activeStrategy.OnMouseMove(e);
				return;
			}
			Track(new Point(e.X, e.Y));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Point p = new Point(e.X, e.Y);
			UIElement c = captured;
			SelectionStrategyBase s = activeStrategy;
			captured = null;
			activeStrategy = null;
			if (c != null)
			{
				Capture = false;
				c.RaiseMouseUp(e);
			}
			if (s != null) s.OnMouseUp(e);
			UIElement hit = Hit(p);
			if (downElement != null && hit == downElement && e.Button == MouseButtons.Left) downElement.RaiseClick();
			downElement = null;
			Track(p);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Point p = PointToClient(MousePosition);
			UIElement hit = Hit(p);
			if (hit != null) hit.RaiseDoubleClick(InAdjustableArea(hit, p));
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (captured == null) Track(new Point(-1, -1));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			if (e.KeyCode == Keys.Escape && activeStrategy != null)
			{
				activeStrategy.Cancel();
				activeStrategy = null;
				captured = null;
				Capture = false;
				e.Handled = true;
				return;
			}
			if (ControlUIElement.ProcessKey(e.KeyData)) e.Handled = true;
		}

		/// <summary>Sends leave and enter to the elements the mouse left and entered, outermost entered first,
		/// and shows the cursor of the deepest element that has one.</summary>
		void Track(Point p)
		{
			List<UIElement> now = new List<UIElement>();
			for (UIElement el = ClientRectangle.Contains(p) ? Hit(p) : null; el != null; el = el.Parent) now.Add(el);
			bool changed = false;
			foreach (UIElement old in chain.ToArray())
				if (!now.Contains(old)) { old.RaiseMouseLeave(); changed = true; }
			for (int i = now.Count - 1; i >= 0; i--)
				if (!chain.Contains(now[i])) { now[i].RaiseMouseEnter(); changed = true; }
			chain = now;
			if (changed) RestartHover();

			Cursor cursor = null;
			foreach (UIElement el in now)
			{
				AdjustableUIElement a = el as AdjustableUIElement;
				cursor = a != null && a.Adjustable && a.PointInAdjustableArea(p) ? a.GetAdjustableCursor(p) : el.Cursor;
				if (cursor != null) break;
			}
			if (cursor != null)
			{
				if (!elementCursor) { savedCursor = base.Cursor; elementCursor = true; }
				if (base.Cursor != cursor) base.Cursor = cursor;
			}
			else if (elementCursor)
			{
				elementCursor = false;
				base.Cursor = savedCursor;
			}
		}

		void RestartHover()
		{
			if (hoverTimer == null)
			{
				hoverTimer = new Timer();
				hoverTimer.Interval = Math.Max(1, SystemInformation.MouseHoverTime);
				hoverTimer.Tick += delegate
				{
					hoverTimer.Stop();
					foreach (UIElement el in chain.ToArray())
						if (el.WantsHover) el.RaiseMouseHover();
				};
			}
			hoverTimer.Stop();
			if (chain.Count > 0) hoverTimer.Start();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && hoverTimer != null)
			{
				hoverTimer.Dispose();
				hoverTimer = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>The designer of the library's controls.</summary>
	public class UltraControlDesigner : System.Windows.Forms.Design.ControlDesigner
	{
	}

	/// <summary>An owner of an in-place text box told of its focus changes.</summary>
	public interface IInPlaceTextBoxOwner
	{
		bool OnGotFocus();
		bool OnLostFocus();
	}

	/// <summary>An owner an in-place text box passes its keys to.</summary>
	public interface ISilentTextBoxOwner
	{
		void OnKeyDown(KeyEventArgs e);
		void OnKeyPress(KeyPressEventArgs e);
		void OnKeyUp(KeyEventArgs e);
		bool ShouldProcessDialogKey(Keys keyData);
	}
}
