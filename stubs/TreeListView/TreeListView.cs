// Stand-in for the third-party TreeListView control (a ListView whose rows expand into child rows),
// on the WinForms ListView in details view: a row's children are shown indented below it while it
// is expanded. Right arrow or a click on the row's icon expands it, left arrow or another click
// collapses it, each after BeforeExpand/BeforeCollapse, which may cancel.
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
	public delegate void TreeListViewCancelEventHandler(object sender, TreeListViewCancelEventArgs e);

	public class TreeListViewCancelEventArgs : CancelEventArgs
	{
		private TreeListViewItem item;
		public TreeListViewItem Item { get { return item; } }
		public TreeListViewCancelEventArgs(TreeListViewItem _item) { item = _item; }
	}

	public class TreeListView : ListView
	{
		private TreeListViewItemCollection items;
		private Color plusMinusLineColor;
		public event TreeListViewCancelEventHandler BeforeExpand;
		public event TreeListViewCancelEventHandler BeforeCollapse;

		public TreeListView()
		{
			items = new TreeListViewItemCollection(this, null);
			View = View.Details;
		}

		/// <summary>The top rows; their children are shown while they are expanded.</summary>
		public new TreeListViewItemCollection Items { get { return items; } }

		public Color PlusMinusLineColor { get { return plusMinusLineColor; } set { plusMinusLineColor = value; } }

		/// <summary>Shows the rows again after a change: each expanded row's children below it.</summary>
		internal void Rebuild()
		{
			base.Items.Clear();
			Show(items, 0);
		}

		private void Show(TreeListViewItemCollection rows, int indent)
		{
			foreach (TreeListViewItem row in rows)
			{
				row.IndentCount = indent;
				base.Items.Add(row);
				if (row.IsExpanded)
					Show(row.Items, indent + 1);
			}
		}

		private void Toggle(TreeListViewItem row, bool expand)
		{
			if (row == null || row.IsExpanded == expand)
				return;
			TreeListViewCancelEventArgs e = new TreeListViewCancelEventArgs(row);
			if (expand && BeforeExpand != null)
				BeforeExpand(this, e);
			else if (!expand && BeforeCollapse != null)
				BeforeCollapse(this, e);
			if (e.Cancel)
				return;
			row.IsExpanded = expand;
			Rebuild();
			row.Selected = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (SelectedItems.Count > 0 && (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left))
			{
				Toggle(SelectedItems[0] as TreeListViewItem, e.KeyCode == Keys.Right);
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			TreeListViewItem row = GetItemAt(e.X, e.Y) as TreeListViewItem;
			if (row != null && e.X < row.Bounds.Left + 16 * (row.IndentCount + 1))
				Toggle(row, !row.IsExpanded);
			base.OnMouseDown(e);
		}
	}

	public class TreeListViewItem : ListViewItem
	{
		private TreeListViewItemCollection items;
		private bool expanded;

		public TreeListViewItem() { items = new TreeListViewItemCollection(null, this); }
		public TreeListViewItem(string text) : base(text) { items = new TreeListViewItemCollection(null, this); }

		public TreeListViewItemCollection Items { get { return items; } }
		public bool IsExpanded { get { return expanded; } internal set { expanded = value; } }
		internal TreeListViewItemCollection Owner;
	}

	/// <summary>Rows of the control or children of a row; a change shows the rows again.</summary>
	public class TreeListViewItemCollection : CollectionBase
	{
		private TreeListView view;
		private TreeListViewItem parent;

		internal TreeListViewItemCollection(TreeListView _view, TreeListViewItem _parent)
		{
			view = _view;
			parent = _parent;
		}

		public TreeListViewItem this[int index] { get { return (TreeListViewItem)List[index]; } }

		public TreeListViewItem Add(TreeListViewItem item) { return AddLast(item); }
		public TreeListViewItem AddLast(TreeListViewItem item) { return Insert(Count, item); }
		public TreeListViewItem AddFirst(TreeListViewItem item) { return Insert(0, item); }

		private TreeListViewItem Insert(int index, TreeListViewItem item)
		{
			item.Owner = this;
			List.Insert(index, item);
			return item;
		}

		protected override void OnClearComplete() { Changed(); }
		protected override void OnInsertComplete(int index, object value) { Changed(); }
		protected override void OnRemoveComplete(int index, object value) { Changed(); }

		private void Changed()
		{
			TreeListView v = View;
			if (v != null)
				v.Rebuild();
		}

		private TreeListView View
		{
			get
			{
				TreeListViewItemCollection c = this;
				while (c.parent != null)
				{
					if (c.parent.Owner == null)
						return null;
					c = c.parent.Owner;
				}
				return c.view;
			}
		}
	}
}
