// Stand-in for the component library's selection engine (Infragistics.Win): a control implements
// ISelectionManager, and the strategy it hands out for an item turns clicks (with Shift and Ctrl), drags and
// keyboard moves into calls on it: select, unselect, select a range from the pivot, start/move/end a drag,
// and scroll while the mouse is held near an edge.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public interface ISelectionManager
	{
		bool ActivateItem(ISelectableItem item);
		void ClearInitialSelection();
		void EnterSnakingMode(ISelectableItem item);
		void DoDragScrollVertical(int timerInterval);
		void DoDragScrollHorizontal(int timerInterval);
		bool DoesDragNeedScrollVertical(Point mouseLoc, ref int timerInterval);
		bool DoesDragNeedScrollHorizontal(Point mouseLoc, ref int timerInterval);
		void OnMouseUp(ref MouseMessageInfo msginfo);
		Control GetControl();
		ISelectableItem GetPivotItem(ISelectableItem item);
		ISelectionStrategy GetSelectionStrategy(ISelectableItem item);
		bool IsItemSelectableWithCurrentSelection(ISelectableItem item);
		bool IsMaxSelectedItemsExceeded(ISelectableItem item);
		ISelectableItem ItemNearestPoint(Point point, ISelectableItem lastItem);
		bool OnDragStart(ISelectableItem item, Point mousePosition);
		void OnDragMove(ref MouseMessageInfo msginfo);
		void OnDragEnd(bool cancelled);
		bool SelectItem(ISelectableItem item, bool clearExistingSelection);
		bool UnselectItem(ISelectableItem item, bool clearExistingSelection);
		void SetPivotItem(ISelectableItem item, bool isRangeSelect);
		void SetInitialSelection(ISelectableItem item);
		void TranslateItem(ref ISelectableItem item);
		bool SelectRange(ISelectableItem item, bool clearExistingSelection);
		bool UnselectRange(ISelectableItem item, bool clearExistingSelection);
	}

	public interface ISelectionStrategy
	{
		/// <summary>Moves the selection to the item as a keyboard move does (with Shift: a range from the pivot).</summary>
		bool ProcessKeyBoardItem(ISelectableItem item, bool shift, bool control);
	}

	/// <summary>The common work of the strategies: one mouse gesture from press to release.</summary>
	public abstract class SelectionStrategyBase : ISelectionStrategy
	{
		protected readonly ISelectionManager manager;
		ISelectableItem pressed, last;
		Point downPoint;
		bool dragging, deferredSelect;
		Timer scrollTimer;

		protected SelectionStrategyBase(ISelectionManager manager) { this.manager = manager; }

		/// <summary>Whether pressing and moving the mouse drags the (draggable) selected items.</summary>
		protected virtual bool CanDrag { get { return true; } }
		/// <summary>Whether pressing and moving the mouse over other items selects the range up to them.</summary>
		protected virtual bool DragSelectsRange { get { return false; } }
		protected virtual bool AllowsMultiple { get { return true; } }
		protected virtual bool SelectsAnything { get { return true; } }

		public virtual bool ProcessKeyBoardItem(ISelectableItem item, bool shift, bool control)
		{
			if (item == null || !SelectsAnything) return false;
			manager.TranslateItem(ref item);
			if (shift && AllowsMultiple)
			{
				manager.SetPivotItem(item, true);
				manager.SelectRange(item, true);
			}
			else
			{
				manager.SelectItem(item, true);
				manager.SetPivotItem(item, false);
			}
			manager.ActivateItem(item);
			return true;
		}

		/// <summary>A press on the item; true when the strategy follows the gesture (mouse captured).</summary>
		internal bool OnMouseDown(ISelectableItem item, MouseEventArgs e)
		{
			if (!SelectsAnything || !item.IsSelectable) return false;
			manager.ActivateItem(item);
			Keys mods = Control.ModifierKeys;
			bool shift = (mods & Keys.Shift) != 0 && AllowsMultiple, ctl = (mods & Keys.Control) != 0 && AllowsMultiple;
			pressed = last = item;
			downPoint = new Point(e.X, e.Y);
			dragging = deferredSelect = false;
			if (e.Button == MouseButtons.Right)
			{
				if (!item.IsSelected) { manager.SelectItem(item, true); manager.SetPivotItem(item, false); }
				return false;
			}
			if (shift && manager.GetPivotItem(item) != null)
			{
				manager.SetPivotItem(item, true);
				manager.SelectRange(item, !ctl);
			}
			else if (ctl)
			{
				if (item.IsSelected) manager.UnselectItem(item, false);
				else manager.SelectItem(item, false);
				manager.SetPivotItem(item, false);
			}
			else if (item.IsSelected && item.IsDraggable && CanDrag)
			{
				// the selection stays as it is for a drag; a click without one selects the item alone
				deferredSelect = true;
				manager.SetPivotItem(item, false);
			}
			else
			{
				manager.SelectItem(item, true);
				manager.SetPivotItem(item, false);
			}
			return true;
		}

		internal void OnMouseMove(MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			MouseMessageInfo msg = new MouseMessageInfo(e.X, e.Y, e.Button);
			if (dragging) { manager.OnDragMove(ref msg); return; }
			Size drag = SystemInformation.DragSize;
			bool moved = Math.Abs(p.X - downPoint.X) > drag.Width / 2 || Math.Abs(p.Y - downPoint.Y) > drag.Height / 2;
			if (!moved) return;
			if (CanDrag && pressed.IsDraggable && pressed.IsSelected)
			{
				deferredSelect = false;
				dragging = manager.OnDragStart(pressed, p);
				if (dragging) { manager.OnDragMove(ref msg); return; }
			}
			if (DragSelectsRange) ExtendTo(p);
			CheckScroll(p);
		}

		void ExtendTo(Point p)
		{
			ISelectableItem item = manager.ItemNearestPoint(p, last);
			if (item == null || item.Equals(last)) return;
			last = item;
			manager.SelectRange(item, true);
		}

		void CheckScroll(Point p)
		{
			int interval = 0;
			bool v = manager.DoesDragNeedScrollVertical(p, ref interval);
			bool h = !v && manager.DoesDragNeedScrollHorizontal(p, ref interval);
			if (!v && !h) { StopScroll(); return; }
			if (scrollTimer == null)
			{
				scrollTimer = new Timer();
				scrollTimer.Tick += delegate
				{
					Control c = manager.GetControl();
					Point m = c.PointToClient(Control.MousePosition);
					int iv = 0;
					if (manager.DoesDragNeedScrollVertical(m, ref iv)) manager.DoDragScrollVertical(iv);
					else if (manager.DoesDragNeedScrollHorizontal(m, ref iv)) manager.DoDragScrollHorizontal(iv);
					else StopScroll();
				};
			}
			scrollTimer.Interval = Math.Max(1, interval);
			scrollTimer.Start();
		}

		void StopScroll()
		{
			if (scrollTimer == null) return;
			scrollTimer.Stop();
			scrollTimer.Dispose();
			scrollTimer = null;
		}

		internal void OnMouseUp(MouseEventArgs e)
		{
			StopScroll();
			if (dragging) manager.OnDragEnd(false);
			else if (deferredSelect) manager.SelectItem(pressed, true);
			dragging = deferredSelect = false;
			MouseMessageInfo msg = new MouseMessageInfo(e.X, e.Y, e.Button);
			manager.OnMouseUp(ref msg);
		}

		/// <summary>The gesture is given up (Escape, or capture lost): a drag is cancelled.</summary>
		internal void Cancel()
		{
			StopScroll();
			if (dragging) manager.OnDragEnd(true);
			dragging = deferredSelect = false;
		}
	}

	/// <summary>One block of items: a click selects one, Shift or dragging over items selects the range from the pivot.</summary>
	public class SelectionStrategyContiguous : SelectionStrategyBase
	{
		public SelectionStrategyContiguous(ISelectionManager manager) : base(manager) { }
		protected override bool CanDrag { get { return false; } }
		protected override bool DragSelectsRange { get { return true; } }
	}

	/// <summary>Any set of items: Ctrl toggles one, Shift selects a range; selected items can be dragged.</summary>
	public class SelectionStrategyExtended : SelectionStrategyBase
	{
		public SelectionStrategyExtended(ISelectionManager manager) : base(manager) { }
	}

	public class SelectionStrategyExtendedAutoDrag : SelectionStrategyExtended
	{
		public SelectionStrategyExtendedAutoDrag(ISelectionManager manager) : base(manager) { }
	}

	/// <summary>One item at a time, which can be dragged.</summary>
	public class SelectionStrategySingle : SelectionStrategyBase
	{
		public SelectionStrategySingle(ISelectionManager manager) : base(manager) { }
		protected override bool AllowsMultiple { get { return false; } }
	}

	public class SelectionStrategySingleAutoDrag : SelectionStrategySingle
	{
		public SelectionStrategySingleAutoDrag(ISelectionManager manager) : base(manager) { }
	}

	/// <summary>Nothing is selected.</summary>
	public class SelectionStrategyNone : SelectionStrategyBase
	{
		public SelectionStrategyNone(ISelectionManager manager) : base(manager) { }
		protected override bool SelectsAnything { get { return false; } }
	}
}
