using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Renrero.Shared.GroupsBar;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
    /// <summary>
    /// Represents a group and holds a collection of CalendarBarItems.
    /// </summary>
    ///	Bug 4392: Calendar groups responds when right clicking
    public class CalendarGroup : CalendarBarItem, IOpenable, ISelectable
    {
		/// <summary>
		/// Subscribe to this event to be notified when the group is selected.
		/// </summary>
        public delegate void OnGroupSelected(object sender, GroupSelectedEventArgs e);


        ///<summary>
        /// Height of the collapsed group.
        ///</summary>
        private const int OriginalSize = 20;

		/// <summary>
		/// Uses the statically loaded group arrow images in place of the base placeholders.
		/// </summary>
		protected override Bitmap MenuOverBitmap
		{
			get
			{
				return groupmenuover;
			}
		}

		protected override Bitmap MenuBitmap
		{
			get
			{
				return groupmenuoff;
			}
		}

		protected override int DividerLocation
		{
			get
			{
				// Keeps the divider under the 20 pixel header even when the group is expanded and
				// taller.
				return OriginalSize;
			}
		}

		private bool open;
		public bool Open
		{
			get
			{
				return open;
			}
			set
			{
				// The field is set before SetOpen because SetOpen reads it, writes it to the group
				// record and resizes the control.
				open = value;
				SetOpen();
			}
		}

		private ICGroup group;
		public ICGroup Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
				// The label is filled from the incoming value, so a null group throws here.
				lblName.Text = value.Title;
			}
		}

		ArrayList items = new ArrayList();
		public ArrayList Items
		{
			get
			{
				return items;
			}
		}

		private static Bitmap groupmenuover;
		private static Bitmap groupmenuoff;
		static CalendarGroup()
		{
			string prefix = "Renrero.Shared.CalendarAgent.CalendarBar.Images.";
			// Both images come from the resources of the assembly holding CalendarItem. A missing
			// resource makes the static constructor fail, and the type then cannot be used.
			groupmenuoff = new Bitmap(Assembly.GetAssembly(typeof(CalendarItem)).GetManifestResourceStream(prefix + "GroupMenuArrowOff.png"));
			groupmenuover = new Bitmap(Assembly.GetAssembly(typeof(CalendarItem)).GetManifestResourceStream(prefix + "GroupMenuArrowOn.png"));
		}

		public override bool Selected
		{
			get
			{
				// Only valid while the parent is a CalendarBar. CalBar casts Parent, so an
				// unparented group throws.
				return this.CalBar.SelectedGroup == this;
			}
			set
			{
				if (value)
				{
					// Selecting a group clears the selected calendar, so only one kind of
					// selection is active at a time.
					this.CalBar.SelectedGroup = this;
					this.CalBar.SelectedCalendar = null;
				}
				else
				{
					this.CalBar.SelectedGroup = null;
				}

				if (GroupSelected != null)
				{
					GroupSelected(this, new GroupSelectedEventArgs(this));
				}
			}
		}

		public event OnGroupSelected GroupSelected;

		internal override CalendarBar CalBar
		{
			get
			{
				return (CalendarBar) this.Parent;
			}
		}

		public override bool Indicated
		{
			get
			{

				// A group shows the indicator when the indicated calendar belongs to it. The null
				// checks cover an indicated calendar with no group.
				return CalBar.IndicatedCalendar != null && CalBar.IndicatedCalendar.Group != null && CalBar.IndicatedCalendar.Group.Group == Group;
			}
			set
			{
				//Noop.
			}
		}

		public override Brush IndicatedBrush
		{
			get
			{
				if (CalBar.IndicatedCalendar != null)
				{
					return CalBar.IndicatedCalendar.IndicatedBrush;
				}

				return null;
			}
		}

		/// <summary>
		/// Subscribe to be notified of calendar selections.
		/// </summary>
		public event CalendarItem.OnCalendarSelected CalendarSelected;

		/// <summary>
		/// Subscribe to be notified of calendar mark changes.
		/// </summary>
		public event CalendarItem.OnCalendarMarked CalendarMarked;

		/// <summary>
        /// Subscribe to this event to be notified of optionclick events on item 
        /// since they're in a collection in the group, the parent bar.
		/// </summary>
		public event CalendarBar.OnShowProperties ShowProperties;



        private OpenGroupButton openButton;
        private SelectableLabel lblName;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_group"></param>
        public CalendarGroup(ICGroup _group)
        {
            InitializeComponent();
            // The open button is created after InitializeComponent and before Group and Open are
            // set, because SetOpen invalidates it.
            this.openButton = new OpenGroupButton(this);
            openButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            openButton.Location = new Point(128, 0);
            openButton.Name = "openButton";
            this.Controls.Add(openButton);
            Group = _group;
            // Setting Open also writes Expanded back to the group record.
            Open = _group.Expanded;
            lblName.Selector = this;
        }

        /// <summary>
        /// Dispose of the calendar
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarGroup));
            this.lblName = new SelectableLabel();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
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
            this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseDown);
            // 
            // CalendarGroup
            // 
            this.AllowDrop = true;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "CalendarGroup";
            this.Size = new System.Drawing.Size(160, 20);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.CalendarGroup_DragEnter);
            this.DragLeave += new System.EventHandler(this.CalendarGroup_DragLeave);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.CalendarGroup_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.CalendarGroup_DragOver);
            this.ResumeLayout(false);

        }
        #endregion


		private void SetOpen()
		{
			//Set DB store
			group.Expanded = open;

			//Set state
			SuspendLayout();
			int size = 0;
		    
			// Hidden items become visible with the group but add no height. When open, for example
			// with three items of 18 pixels and one hidden, the height is 20 + 36 = 56.
			foreach (CalendarItem item in items)
			{
				item.Visible = open;
				if (!item.Hidden && open)
				{
					size += item.Height;
				}
			}

			if (open)
			{
				Height = OriginalSize + size;
			}
			else
			{
				Height = OriginalSize;
			}
			ResumeLayout(true);

            openButton.Invalidate();
		}

		public CalendarItem AddItem(ICCalendar calendar)
		{
			return AddItem(calendar, this.Controls.Count, false);
		}

		public CalendarItem AddItem(ICCalendar calendar, CalendarItem after)
		{
			// An item not found in Controls inserts at index 0; otherwise the new item goes right
			// after it.
			int idx = this.Controls.IndexOf(after);
			if (idx < 0)
			{
				idx = 0;
			}
			else
			{
				idx ++;
			}

			return AddItem(calendar, idx, true);
		}

		public CalendarItem AddItem(ICCalendar calendar, int index)
		{
			return AddItem(calendar, index, true);
		}

		private CalendarItem AddItem(ICCalendar calendar, int index, bool open)
		{
			//Add to database
			this.Group.Add(calendar);

			CalendarItem item = new CalendarItem(calendar);
			item.Dock = DockStyle.Bottom;

			//Manage collections
			this.Controls.Add(item);
			// Docked to the bottom, under the group's name, child order decides stacking: a higher
			// index is lower in the group.
			this.Controls.SetChildIndex(item, index);
			items.Add(item);
	
			//Set Expansion
			item.Visible = this.Open;

			//Listen for selections
			item.CalendarSelected += new CalendarItem.OnCalendarSelected(OnCalendarSelected);
			item.CalendarMarked += new CalendarItem.OnCalendarMarked(OnCalendarMarked);

			//For forwarding to our container
			item.ShowProperties += new CalendarBar.OnShowProperties(item_ShowProperties);

			//If it needs to be checked then check it.
			if (item.Marked)
			{
				// An item that is already marked reports the mark upward and becomes selected as
				// soon as it is added.
				OnCalendarMarked(item, new CalendarMarkedEventArgs(item.Calendar, true));
				item.Selected = true;
			}

			// Public overloads expand the group. The append-only overload keeps the current state
			// and only refreshes the size.
			if (open)
			{
				Open = true;
			}
			SetOpen();

			return item;
		}

		public void RemoveItem(CalendarItem item, bool fromDB)
		{
            this.Cursor = Cursors.WaitCursor;
		    // fromDB false updates only the in-memory list, as when a calendar moves between
		    // groups and is already re-added in the database.
		    if (fromDB)
		    {
                this.group.Calendars.Remove(item.Calendar);
		    }
		    else
		    {
                this.group.Calendars.RemoveNoDb(item.Calendar);
		    }

			this.Controls.Remove(item);
			items.Remove(item);
			item.Dispose();
            // Setting Open recomputes the height after the removal and leaves the group expanded.
            Open = true;
            this.Cursor = Cursors.Default;
		}

		public void RemoveItem(ICCalendar calendar, bool fromDb)
		{
			CalendarItem oldItem = null;
			// If several items match, the last one wins. If none match, null is passed to
			// RemoveItem.
			foreach (CalendarItem cItem in items)
			{
				if (cItem.Calendar == calendar)
				{
					oldItem = cItem;
				}
			}
			RemoveItem(oldItem, fromDb);
		}



		public void UpdateInfo()
		{
			lblName.Text = group.Title;
		}

		private void OnCalendarSelected(object sender, CalendarSelectedEventArgs e)
		{
			CalendarItem item = (CalendarItem)sender;

			//Might as well mark it since they want to select it.
			if (!item.Marked)
			{
				// Selecting an item marks it first, which raises CalendarMarked before
				// CalendarSelected is forwarded.
				item.Marked = true;
			}

			if (CalendarSelected != null)
			{
                CalendarSelected(this, e);
			}
		}

		private void OnCalendarMarked(object sender, CalendarMarkedEventArgs e)
		{
			if (CalendarMarked != null)
			{
                CalendarMarked(this, e);
			}
		}

		private void CalendarGroup_DragOver(object sender, DragEventArgs e)
		{
			CalBar.RequestHotScroll(e);
		}

		private void CalendarGroup_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(CalendarDragObject)))
			{
				CalendarDragObject drag = (CalendarDragObject)e.Data.GetData(typeof(CalendarDragObject));

				// Removes from the source without a database write, then adds to this group, so a
				// calendar dropped on its own group stays in it. The dragged row goes to the top.
				drag.Group.RemoveItem(drag.Item, false);
				this.AddItem(drag.Item.Calendar, 0);
                Open = true;
			}
			LightenDivider();
		}

		private void CalendarGroup_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(CalendarDragObject)))
			{
				CalendarDragObject drag = (CalendarDragObject)e.Data.GetData(typeof(CalendarDragObject));
				// Only CalendarDragObject data gets a Move effect and the drop highlight; other
				// data is refused.
				e.Effect = DragDropEffects.Move;
				DarkenDivider();
			}
		}


        /// <summary>
        /// For forwarding to parent for proper propogation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_ShowProperties(object sender, ShowPropertiesEventArgs e)
        {
            if (ShowProperties != null)
            {
                ShowProperties(sender, e);
            }
        }

		private void CalendarGroup_DragLeave(object sender, EventArgs e)
		{
			LightenDivider();
		}

		protected override void PaintDivider(Graphics gc)
		{
			base.PaintDivider(gc);
		}

        /// <summary>
        /// Override the base for the option
        /// </summary>
        /// <param name="click"></param>
		protected override void OnMenuClicked(Point click)
		{
			// The menu event carries the screen point where the popup should open.
			base.OnMenuClicked(click);
			if (GroupSelected != null)
			{
				GroupSelected(this, new GroupSelectedEventArgs(this, true, click));
			}
		}

		private void lblName_MouseDown(object sender, MouseEventArgs e)
		{
			// Selecting already raises GroupSelected once, so a label click raises it a second
			// time, with menu details for a right click.
			Selected = true;
			if (GroupSelected != null)
			{
				if (e.Button == MouseButtons.Right)
				{
					GroupSelected(this, new GroupSelectedEventArgs(this, true, lblName.PointToScreen(new Point(e.X, e.Y))));
				}
				else
				{
					GroupSelected(this, new GroupSelectedEventArgs(this));
				}
			}

			// A double click toggles expansion, and that choice is saved through SetOpen.
			if (e.Clicks > 1)
			{
				Open = !Open;
			}
		}	
	}
}
