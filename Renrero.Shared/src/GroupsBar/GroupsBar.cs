/*
 * A scrolling user control that stacks GroupsBarGroup controls and tracks a selected group, a
 * selected item and an indicated item. Each change of these invalidates both the old and the new
 * holder so both repaint. Groups live both in Controls and in the groups list, and AddGroup and
 * RemoveGroup keep the two in step. While something is dragged over it, RequestHotScroll nudges
 * the scroll position near the top and bottom edges. Toolbar clicks go to the handleToolBarClick
 * delegate along with the current selection. The static SaveLock guards DeleteGroupItem across all
 * instances.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Renrero.Shared.BaseLayer;
using Infragistics.Win.UltraWinToolbars;

namespace Renrero.Shared.GroupsBar
{
	/// <summary>
	/// Summary description for GroupsBar.
	/// </summary>
	public partial class GroupsBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Hot-scroll tuning: an edge band 8 pixels deep, a scroll only once the delay counter
		/// exceeds 1, and a 4-pixel step per scroll.
		/// </summary>
		private const int HotScrollMargin = 8;
		private const int HotScrollDelayFactor = 1;
		private const int HotScrollSize = 4;

		private GroupsBarGroup selectedGroup;
		private GroupsBarGroupItem selectedGroupItem;
		private GroupsBarGroupItem indicatedGroupItem;
		private UltraToolbarsManager toolbarManager;
		private string groupKey;
		private string itemKey;

		public delegate void OnSelectedGroupChanged(object sender, EventArgs e);
		public delegate void OnSelectedGroupItemChanged(object sender, EventArgs e);
		public delegate void OnShowProperties(object sender, ShowPropertiesEventArgs e);

		public delegate void OnToolBarClick(string key, GroupsBarGroup selectedGroup, GroupsBarGroupItem selectedItem);
		/// <summary>
		/// A public delegate field rather than an event; toolbarManager_ToolClick invokes it with
		/// the tool key and the current selections.
		/// </summary>
		public OnToolBarClick handleToolBarClick;

		public string GroupKey
		{
			get { return groupKey; }
			set { groupKey = value; }
		}
		public string ItemKey
		{
			get { return itemKey; }
			set { itemKey = value; }
		}

		public ArrayList Groups
		{
			get { return this.groups; }
		}

		public bool Editable
		{
			get { return editable; }
			set { editable = value; }
		}

		public GroupsBarGroupItem SelectedGroupItem
		{
			get { return selectedGroupItem; }
			set
			{
				// Both the old and the new item are invalidated along with their children, so the
				// old one drops its highlight and the new one gains it.
				GroupsBarGroupItem old = selectedGroupItem;
				selectedGroupItem = value;
				if (old != null)
					old.Invalidate(true);
				if (selectedGroupItem != null)
					selectedGroupItem.Invalidate(true);
			}
		}

		public GroupsBarGroupItem IndicatedBarItem
		{
			get { return indicatedGroupItem; }
			set
			{
				GroupsBarGroupItem old = indicatedGroupItem;
				indicatedGroupItem = value;
				if (old != null)
				{
					// Besides the item, the owning group's own surface is repainted, without its
					// children.
					old.Invalidate(true);
					if (old.Group != null)
						old.Group.Invalidate(false);
				}
				if (indicatedGroupItem != null)
				{
					indicatedGroupItem.Invalidate(true);
					// Unlike the old item, the new one's Group is not null-checked, so it must be
					// set before the item is indicated.
					indicatedGroupItem.Group.Invalidate(false);
				}
			}

		}

		/// <summary>
		/// A linear search by ID that returns the first match, or null if none matches; each
		/// group's Group must be non-null.
		/// </summary>
		public GroupsBarGroup FindGroup(Guid gid)
		{
			foreach (GroupsBarGroup group in this.groups)
			{
				if (group.Group.ID == gid)
				{
					return group;
				}
			}

			return null;

		}



		public GroupsBarGroup SelectedGroup
		{
			get { return selectedGroup; }
			set
			{
				GroupsBarGroup old = selectedGroup;
				selectedGroup = value;
				if (old != null) 
					old.Invalidate(false);
				if (selectedGroup != null)
					selectedGroup.Invalidate(false);
			}
		}

		public UltraToolbarsManager ToolbarManager
		{
			get { return toolbarManager; }
			set { toolbarManager = value; }
		}

		public event OnShowProperties ShowProperties;

		private bool allowPaint = true;
		/// <summary>
		/// Static and public, so one lock is shared by every GroupsBar and by any other code that
		/// sets it.
		/// </summary>
		public static bool SaveLock = false;
		/// <summary>
		/// Counts DragOver calls since the last hot scroll; it is reset only when a scroll happens.
		/// </summary>
		private int hotScrollDelay = 0;

		private ArrayList groups = new ArrayList();

		private bool editable = true;

		public GroupsBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AllowDrop = true;
			this.AutoScroll = true;
			this.BackColor = Color.FromArgb(250, 250, 250);
			this.Name = "GroupsBar";
			this.Size = new System.Drawing.Size(160, 504);
			this.Click += new System.EventHandler(this.GroupsBar_Click);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.GroupsBar_DragOver);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GroupsBar_MouseDown);

		}
		#endregion

		public void BeginUpdate()
		{
			// Only this control's own OnPaint is suppressed, so child groups still paint. Calls do
			// not nest: one EndUpdate re-enables painting after any number of BeginUpdate calls.
			allowPaint = false;
		}

		public void EndUpdate()
		{
			allowPaint = true;

			Invalidate();
		}
		public GroupsBarGroup ContainsGroup(IGroup group)
		{
			// Matches by reference to the IGroup, whereas FindGroup matches by ID.
			foreach (GroupsBarGroup item in Groups)
			{
				if (item.Group == group)
					return item;
			}

			return null;
		}
		public void RequestHotScroll(DragEventArgs e) 
		{
			// Reacts only when the drag carries a GroupsBarDragObject and the vertical scroll bar
			// is showing.
			if (e.Data.GetDataPresent(typeof(GroupsBarDragObject)) && this.VScroll)
			{
				Point clientLocation = this.PointToClient(new Point(e.X, e.Y));
				Point location = this.AutoScrollPosition;
				// The counter also increases while the pointer is outside the edge bands, so
				// entering a band can scroll on the very first event there.
				hotScrollDelay ++;

				if (clientLocation.Y <= HotScrollMargin && hotScrollDelay > HotScrollDelayFactor)
				{
					// Scroll up
					this.AutoScrollPosition = new System.Drawing.Point(0, -location.Y - HotScrollSize);
					hotScrollDelay = 0;
				}
				else if (clientLocation.Y >= Height - HotScrollMargin && hotScrollDelay > HotScrollDelayFactor)
				{
					// Scroll down
					this.AutoScrollPosition = new System.Drawing.Point(0, -location.Y + HotScrollSize);
					hotScrollDelay = 0;
				}
			}
		}


		public void AddItem(GroupsBarGroup group, GroupsBarGroupItem item)
		{
			group.AddItem(item);
		}

		public void AddItem(GroupsBarGroup group, GroupsBarGroupItem item, GroupsBarGroupItem afterItem)
		{
			group.AddItem(item, afterItem);
		}

		public GroupsBarGroup AddGroup(GroupsBarGroup group)
		{
			// The group is added both to Controls, for display, and to groups, for the lookups
			// below.
			this.Controls.Add(group);
			groups.Add(group);
			group.Dock = DockStyle.Top;
			group.Focus();
			return group;
		}

		public void RemoveGroup(GroupsBarGroup group)
		{
			// A null group is ignored. The group is disposed after removal, so it cannot be added
			// again.
			if (group != null)
			{
				this.Controls.Remove(group);
				groups.Remove(group);
				group.Dispose();
			}
		}

		public void UpdateInfo(GroupsBarGroup group)
		{
			// The update runs only if the group is in this bar's list, compared by reference.
			foreach (GroupsBarGroup g in groups)
			{
				if (g == group)
				{
					g.UpdateInfo();
				}
			}
		}

		/// <summary>
		/// Matches ItemData by reference and stops at the first hit. It sets the field directly,
		/// bypassing the IndicatedBarItem setter, so no repaint is requested. With no match, the
		/// indication is left unchanged.
		/// </summary>
		public void IndicateGroupItem(object itemData)
		{
			foreach (GroupsBarGroup group in groups)
			{
				foreach (GroupsBarGroupItem item in group.Items)
				{
					if (item.ItemData == itemData)
					{
						indicatedGroupItem = item;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The item is selected only if one of this bar's groups holds it; otherwise the selection
		/// is left as it was.
		/// </summary>
		public void SelectGroupItem(GroupsBarGroupItem item)
		{
			foreach (GroupsBarGroup group in groups)
			{
				foreach (GroupsBarGroupItem _item in group.Items)
				{
					if (_item == item)
					{
						this.SelectedGroupItem = _item;
						return;
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (allowPaint)
				base.OnPaint (e);
		}

		public void OnItemDataChanged(object itemData)
		{
		}

		public void DeleteGroupItem(GroupsBarGroup group, GroupsBarGroupItem item)
		{
			// While another operation holds the lock, this shows a notice and returns without
			// removing the item.
			if (SaveLock == true)
			{
				SMessageBox.Show(this, "Your calendars are currently updating or saving, please try again in a few moments","Cannot Delete", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			else
				SaveLock = true;

			group.RemoveItem(item);

			SaveLock = false;
		}

		protected virtual void toolbarManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			if (handleToolBarClick != null)
				handleToolBarClick(e.Tool.Key, this.SelectedGroup, this.SelectedGroupItem);
		}

		private void group_ShowProperties(object sender, ShowPropertiesEventArgs e)
		{
			if (ShowProperties != null)
				ShowProperties(sender, e);
		}

		private void GroupsBar_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.RequestHotScroll(e);
		}

		/// <summary>
		/// Clicking empty space gives the bar focus.
		/// </summary>
		private void GroupsBar_Click(object sender, System.EventArgs e)
		{
			this.Focus();
		}
	}

	/// <summary>
	/// Drag payload: the source group and the dragged item are fixed at construction. The target
	/// group and the item to insert after are set later.
	/// </summary>
	public class GroupsBarDragObject
	{
		private GroupsBarGroup oldGroup;
		private GroupsBarGroup newGroup;
		private GroupsBarGroupItem item;
		private GroupsBarGroupItem afterItem;

		public GroupsBarGroup OldGroup
		{
			get { return oldGroup; }
		}

		public GroupsBarGroup NewGroup
		{
			get { return newGroup; }
			set { newGroup = value; }
		}

		public GroupsBarGroupItem Item
		{
			get { return item; }
		}

		public GroupsBarGroupItem AfterItem
		{
			get { return afterItem; }
			set { afterItem = value; }
		}

		public GroupsBarDragObject(GroupsBarGroup _oldGroup, GroupsBarGroupItem _item)
		{
			oldGroup = _oldGroup;
			item = _item;
		}
	}
}
