/*
 * Provides a collapsible group header for the groups bar: a title label and an OpenGroupButton,
 * with the group's items stacked below it as bottom-docked child controls. The IGroup passed in
 * holds the data and the expanded flag, and the AddItem overloads and RemoveItem update it
 * alongside the control list and the local items list. After each change, SetOpen resizes the
 * header to 20 pixels plus the height of each shown item. Pressing the title selects the group,
 * raises GroupSelected, toggles it on double-click and starts a drag. GroupsBarDragObject drops on
 * the header are tagged with this group and forwarded through GroupsBarItemDragDrop.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using Renrero.Shared.BaseLayer;

namespace Renrero.Shared.GroupsBar
{
	public class GroupsBarGroup : Renrero.Shared.GroupsBar.GroupsBarItem, Renrero.Shared.GroupsBar.IOpenable
	{
		#region Constants and Static Fields
		/// <summary>
		/// Height in pixels of the bare header; it is the collapsed height, the base of the open
		/// height and the divider position.
		/// </summary>
		private const int OriginalSize = 20;
		private static Bitmap groupmenuover;
		private static Bitmap groupmenuoff;
		/// <summary>
		/// Loads the two menu-arrow images once from embedded resources; a missing resource stream
		/// makes the type initializer fail.
		/// </summary>
		static GroupsBarGroup()
		{
			string rootname = @"Renrero.Shared.GroupsBar.Images.";
			GroupsBarGroup.groupmenuoff = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarItem)).GetManifestResourceStream(rootname+"GroupMenuArrowOff.png"));
			GroupsBarGroup.groupmenuover = new Bitmap(Assembly.GetAssembly(typeof(GroupsBar)).GetManifestResourceStream(rootname+"GroupMenuArrowOn.png"));
		}
		#endregion

		#region Creation and Disposal, and Non-Disposing methods
		/// <summary>
		/// Holds the GroupsBarGroupItem controls only, while Controls also contains lblName and
		/// openButton.
		/// </summary>
		private ArrayList items = new ArrayList();
		private OpenGroupButton openButton;
		private SelectableLabel lblName;

		public GroupsBarGroup(IGroup _group)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.openButton = new Renrero.Shared.GroupsBar.OpenGroupButton(this);
			// The top-right anchor keeps the button at the right edge when the header is resized
			// from its 160 pixel design width.
			this.openButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.openButton.Location = new Point(128, 0);
			this.openButton.Name = "openButton";
			this.Controls.Add(this.openButton);

			// Order matters: the Group setter writes lblName.Text, so InitializeComponent must run
			// first, and Open below calls SetOpen, which writes group.Expanded and invalidates
			// openButton, so both must already be set.
			this.Group = _group;
			this.Open = _group.Expanded;

			lblName.Selector = this;
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupsBarGroup));
			this.lblName = new Renrero.Shared.GroupsBar.SelectableLabel();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
			this.lblName.BackColor = System.Drawing.Color.Transparent;
			this.lblName.ChangeBoldness = true;
			this.lblName.ChangeColour = false;
			this.lblName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblName.Location = new System.Drawing.Point(0, 4);
			this.lblName.Name = "lblName";
			this.lblName.SelectedColour = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			this.lblName.Selector = null;
			this.lblName.Size = new System.Drawing.Size(127, 16);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblName.UnSelectedColour = System.Drawing.Color.Transparent;
			this.lblName.MouseDown += new MouseEventHandler(lblName_MouseDown);
			// 
			// GroupsBarGroup
			// 
			this.AllowDrop = true;
			this.BackgroundImage = (System.Drawing.Image)(resources.GetObject("$this.BackgroundImage"));
			this.Controls.Add(this.lblName);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "GroupsBarGroup";
			this.Size = new System.Drawing.Size(160, OriginalSize);

			base.DragEnter += new DragEventHandler(GroupsBarGroup_DragEnter);
			base.DragLeave += new EventHandler(GroupsBarGroup_DragLeave);
			base.DragDrop += new DragEventHandler(GroupsBarGroup_DragDrop);
			base.DragOver += new DragEventHandler(GroupsBarGroup_DragOver);


			this.ResumeLayout(false);

		}
		#endregion

		#region  Initialisation and setting of properties
		/// <summary>
		/// Brings item visibility and header height in line with the open flag and stores that flag
		/// back into the IGroup. For example, an open group with two shown items of the default
		/// height 17 becomes 20 + 17 + 17 = 54 pixels tall, and a closed group is 20.
		/// </summary>
		private void SetOpen()
		{
			group.Expanded = open;
			
			this.SuspendLayout();

			int addedheight = 0;
			foreach(GroupsBarGroupItem item in items)
			{
				// This goes through GroupsBarGroupItem.Visible, which keeps hidden items invisible
				// even when the group is open.
				item.Visible = open;
				if (!item.Hidden && open)
				{
                    addedheight += item.Height;
				}
			}

			if (open)
			{
				this.Height = OriginalSize + addedheight;
			}
			else
			{
				this.Height = OriginalSize;
			}
			this.ResumeLayout(true);
			// The button draws an up or down arrow from Open, so it is repainted after every
			// change.
			this.openButton.Invalidate();
		}
		
		
		public GroupsBarGroupItem AddItem(GroupsBarGroupItem item)
		{
			return this.AddItem(item, 0, false);
		}
		
		/// <summary>
		/// Inserts directly after the given item in z-order. If `after` is not a child the item
		/// goes to index 0; if it is at index 2 the new item gets index 3. The index counts every
		/// child control, including the label and button.
		/// </summary>
		public GroupsBarGroupItem AddItem(GroupsBarGroupItem item, GroupsBarGroupItem after)
		{
			int index = this.Controls.IndexOf(after);
			if (index < 0) 
			{
				index = 0;
			}
			else
			{
				index++;
			}

			return this.AddItem(item, index, true);
		}
		
		public GroupsBarGroupItem AddItem(GroupsBarGroupItem item, int index)
		{
			// Only the item's data is passed on, so the private overload builds a new
			// GroupsBarGroupItem, and that new control is what is returned and shown.
			return this.AddItem(item.ItemData, index, true);
		}
		
		public void RemoveItem(GroupsBarGroupItem item)
		{			
			this.Group.Remove(item.ItemData);

			this.Controls.Remove(item);
			this.items.Remove(item);
			// Setting Open reruns SetOpen, so the group is expanded and its height shrinks to fit
			// the remaining items.
			this.Open = true;
		}


		/// <summary>
		/// Registers the data with the IGroup, then adds the control at the given z-order position,
		/// which decides where it stacks among the bottom-docked items. l_open = false does not
		/// keep the item hidden when the group is already open, because SetOpen then sets every
		/// item's visibility to the group's open flag.
		/// </summary>
		public GroupsBarGroupItem AddItem(GroupsBarGroupItem item, int index, bool l_open)
		{
			this.Group.Add(item.ItemData);

			item.Dock = DockStyle.Bottom;
			this.Controls.Add(item);
			this.Controls.SetChildIndex(item, index);
			this.items.Add(item);			
			item.Visible = l_open;
			item.ItemSelected += new GroupsBarGroupItem.OnItemSelected(OnGroupItemSelected);
			item.Focus();
			// Assigns the field rather than Open so that SetOpen runs only once, on the next line.
			if (l_open) {this.open = true;}
			this.SetOpen();

			return item;
		}
		
		
		/// <summary>
		/// Appends at the end of the z-order, using the current child count as the index, without
		/// forcing the group open.
		/// </summary>
		private GroupsBarGroupItem AddItem(object itemData)
		{
			return this.AddItem(itemData, this.Controls.Count, false);
		}
		
		private GroupsBarGroupItem AddItem(object itemData, GroupsBarGroupItem after)
		{
			int index = this.Controls.IndexOf(after);
			if (index < 0) 
			{
				index = 0;
			}
			else
			{
				index++;
			}

			return this.AddItem(itemData, index, true);
		}
		
		private GroupsBarGroupItem AddItem(object itemData, int index)
		{
			return this.AddItem(itemData, index, true);
		}
		

		private GroupsBarGroupItem AddItem(object itemData, int index, bool l_open)
		{
			this.Group.Add(itemData);

			GroupsBarGroupItem item = new GroupsBarGroupItem(itemData);
			item.Dock = DockStyle.Bottom;
			this.Controls.Add(item);
			this.Controls.SetChildIndex(item, index);
			this.items.Add(item);			
			item.Visible = l_open;
			item.ItemSelected += new GroupsBarGroupItem.OnItemSelected(OnGroupItemSelected);
			item.Focus();
			if (l_open) {this.open = true;}
			this.SetOpen();

			return item;
		}


		/// <summary>
		/// Removes only the controls and the local list; the IGroup contents, the item event
		/// subscriptions and the header height are left as they were.
		/// </summary>
		public void ClearItems()
		{
			foreach(GroupsBarGroupItem item in items)
			{
				this.Controls.Remove(item);
			}
			items.Clear();
		}

		public void RemoveItemWithData(object _itemData)
		{
			GroupsBarGroupItem itemtoremove = null;
			foreach(GroupsBarGroupItem item in items)
			{
				// Matches by reference equality on the data object and removes only the first
				// match; with no match nothing happens.
				if (item.ItemData == _itemData)
				{
					itemtoremove = item;
					break;
				}
			}
			if (itemtoremove != null)
			{
				this.RemoveItem(itemtoremove);
			}
		}


		public void UpdateInfo()
		{
			// Rereads the title from the IGroup, for when it has changed after construction.
			this.lblName.Text = group.Title;
		}
		#endregion


		#region Presentation
		protected override void PaintDivider(Graphics gc)
		{
			base.PaintDivider(gc);
		}
		#endregion


		#region Public Properties
		private bool open = false;
		public bool Open
		{
			set 
			{
				this.open = value;
				this.SetOpen();
			}
			get {return this.open;}
		}
		

		private IGroup group;
		/// <summary>
		/// The setter dereferences value, so assigning null throws.
		/// </summary>
		public IGroup Group
		{
			set 
			{
				this.group = value;
				this.lblName.Text = value.Title;
			}
			get {return this.group;}
		}		


		/// <summary>
		/// Returns the live list rather than a copy, so changes made by callers bypass the IGroup
		/// and SetOpen.
		/// </summary>
		public ArrayList Items
		{
			get {return this.items;}
		}
		#endregion


		#region Inherited from GroupsBarItem
		public delegate void OnGroupSelected(object sender, GroupSelectedEventArgs e);
		public event OnGroupSelected GroupSelected;
		public event GroupsBarGroupItem.OnItemSelected GroupItemSelected;
		public event GroupsBar.OnShowProperties ShowProperties;
		public event OnGroupsBarItemDragDrop GroupsBarItemDragDrop;

		protected override Bitmap MenuOverBitmap
		{
			get { return GroupsBarGroup.groupmenuover; }
		}
		
		protected override Bitmap MenuBitmap
		{
			get { return GroupsBarGroup.groupmenuoff; }
		}

		public override bool Selected
		{
			// Selection is stored on the parent bar rather than in this control, so the group must
			// be parented to a GroupsBar.
			get {return (this.GroupsBar.SelectedGroup == this);}
			set 
			{
				if (value) 
				{
					this.GroupsBar.SelectedGroup = this;
					// Selecting a group clears any selected item.
					this.GroupsBar.SelectedGroupItem = null;
				}
				else
				{
					this.GroupsBar.SelectedGroup = null;
				}
				// GroupSelected is raised on both selecting and deselecting.
				if (GroupSelected != null)
				{
					GroupSelected(this, new GroupSelectedEventArgs(this));
				}
			}
		}


		protected override int DividerLocation
		{
			get {return GroupsBarGroup.OriginalSize;}
		}

		internal override GroupsBar GroupsBar
		{
			// The explicit cast throws if the parent is any other kind of control.
			get {return (GroupsBar) Parent;}
		}

		public override bool Indicated
		{
			// True when the bar's indicated item belongs to a group with the same IGroup instance;
			// the setter ignores assignments.
			get {return ((this.GroupsBar.IndicatedBarItem != null)
					&& (this.GroupsBar.IndicatedBarItem.Group != null)
					&& (this.GroupsBar.IndicatedBarItem.Group.Group == this.Group));}
			set {}
		}

		public override Brush IndicatedBrush
		{
			get 
			{
				if(this.GroupsBar.IndicatedBarItem != null)
				{
					// The header borrows the indicated item's brush so the two are drawn alike;
					// with nothing indicated it returns null.
					return this.GroupsBar.IndicatedBarItem.IndicatedBrush;
				}
				else
				{
					return null;
				}
			}
		}

		#endregion

		#region Inherited from GroupsBarGroupItem
		/// <summary>
		/// Re-raises an item's selection with this group as the sender, so listeners subscribe once
		/// per group rather than once per item.
		/// </summary>
		public void OnGroupItemSelected(object sender, GroupsBarItemSelectedEventArgs e)
		{
			if (GroupItemSelected != null)
			{
				GroupItemSelected(this, e);
			}
		}
		public string LabelName
		{
			get {return this.lblName.Text;}
			set {this.lblName.Text = value;}
		}
		#endregion
		#region Inherited from GroupsBarGroupItem (Overriden)

		protected override void OnMenuClicked(Point click)
		{
			base.OnMenuClicked (click);
			if (GroupSelected != null)
			{
				GroupSelected(this, new GroupSelectedEventArgs(this, true, click));
			}
		}		
		#endregion

		private void lblName_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.ShowProperties != null)
			{
				this.ShowProperties(this, new ShowPropertiesEventArgs(this.group));
			}
		}

		private void GroupsBarGroup_DragOver(object sender, DragEventArgs e)
		{
			this.GroupsBar.RequestHotScroll(e);
		}

		private void GroupsBarGroup_DragDrop(object sender, DragEventArgs e)
		{
			// Nothing is forwarded unless the data is a GroupsBarDragObject and a handler is
			// attached; the divider is lightened either way.
			if (e.Data.GetDataPresent(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject)) && (this.GroupsBarItemDragDrop != null))
			{
				Renrero.Shared.GroupsBar.GroupsBarDragObject bardrag = (Renrero.Shared.GroupsBar.GroupsBarDragObject) e.Data.GetData(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject));
				// Tags the dragged object with the target group before handlers read it.
				bardrag.NewGroup = this;
				this.GroupsBarItemDragDrop(this, e);
			}
			this.LightenDivider();
		}

		private void GroupsBarGroup_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject)))
			{
				Renrero.Shared.GroupsBar.GroupsBarDragObject bardrag = (Renrero.Shared.GroupsBar.GroupsBarDragObject) e.Data.GetData(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject));
				// Only GroupsBarDragObject data gets an effect and a darkened divider; other data
				// keeps the default effect.
				e.Effect = DragDropEffects.Copy;
				this.DarkenDivider();
			}
		}

		private void GroupsBarGroup_DragLeave(object sender, EventArgs e)
		{
			this.LightenDivider();
		}

		/// <summary>
		/// Handles the mouse down event. If the user held the left mouse button down, it starts
		/// the drag drop procedure.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void lblName_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus();

			// The Selected setter already raises GroupSelected, so the event fires once there and
			// again below, this time with menu details.
			this.Selected = true;
			if (GroupSelected != null)
			{
				if (e.Button == MouseButtons.Right)
				{
					// Converts the label-relative click to screen coordinates, so a menu can be
					// shown where the right button was pressed.
					GroupSelected(this, new GroupSelectedEventArgs(this, true, lblName.PointToScreen(new Point(e.X, e.Y))));
				}
				else
				{
					GroupSelected(this, new GroupSelectedEventArgs(this));
				}
			}
			// A double press toggles the group open or closed and requests its properties.
			if (e.Clicks > 1)
			{
				this.Open = !this.Open;
				if (this.ShowProperties != null)
				{
					this.ShowProperties(this, new ShowPropertiesEventArgs(this.group));
				}
			}

			if(e.Button == MouseButtons.Left)
			{
				GroupsBarDragObject draggroup = new GroupsBarDragObject(this, null);
				// DoDragDrop does not return until the drag ends, so every left press, including a
				// double-click, starts a move drag of the group with no item.
				this.DoDragDrop(draggroup, DragDropEffects.Move);
			}
		}
	}
}
