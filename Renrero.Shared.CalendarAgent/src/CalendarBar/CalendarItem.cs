/*
 * Displays one calendar as a row in the calendar bar: a coloured check box, a wrapped name label
 * and a small status icon. The check box is built with this row as its IMarkable, so toggling it
 * goes through Marked, which writes the calendar's Checked flag and raises CalendarMarked. Presses
 * on the label, or a double click on the icon, select the row through the CalendarBar reached via
 * the parent CalendarGroup and raise CalendarSelected; a double press on the label also raises
 * ShowProperties. Rows can be dragged onto other rows to move calendars between groups, and the
 * calendar's Update event swaps the status icon.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;

using Renrero.Shared.CalendarAgent.Filters;
using Renrero.Shared.GroupsBar;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for CalendarItem.
	/// </summary>
	public class CalendarItem : CalendarBarItem, IMarkable
	{
		// Private static member bitmaps
		private static Bitmap published;
		/// <summary>
		/// Like the other static bitmaps here, filled once by LoadBitmaps from the static
		/// constructor and shared by every CalendarItem.
		/// </summary>
		private static Bitmap publishedupdate;

		private static Bitmap itemmenu;
		private static Bitmap itemmenuover;

		private static Bitmap subscribe;
		private static Bitmap subscribeupdate;
		private static Bitmap sync;

		// Bitmaps
		protected override Bitmap MenuOverBitmap
		{
			get {return CalendarItem.itemmenuover;}
		}
		protected override Bitmap MenuBitmap
		{
			get {return CalendarItem.itemmenu;}
		}
		
		// Marking - delegated to the checkbox
		private bool marked;
		/// <summary>
		/// Reading returns the local copy; SetCalendar and the constructor refresh that copy from
		/// the calendar without raising CalendarMarked, so only assignments through this setter
		/// notify listeners.
		/// </summary>
		public bool Marked
		{
			get {return this.marked;}
			set 
			{
				// Set marked locally
				this.marked = value;
				// Written through to the calendar so its Checked flag and this row agree;
				// Invalidate(true) also repaints the check box child, which reads Marked back
				// through its IMarkable.
				this.Calendar.Checked = value;
				this.Invalidate(true);
				// The event carries the new value, e.g. unticking sends Marked false together with
				// this row's calendar.
				if(this.CalendarMarked!=null) this.CalendarMarked(this, new CalendarMarkedEventArgs(Calendar, this.Marked));   
			}
		}

		// The checkbox
		private ColouredCheckBox cb;
		
		// Selecting
		protected Brush indicatedBrush;
		/// <summary>
		/// Assigning Calendar calls SetCalendar, which writes the name into lblName, so lblName
		/// must already exist when the setter runs.
		/// </summary>
		private ICCalendar calendar;
		public ICCalendar Calendar
		{
			get {return this.calendar;}
			set 
			{
				this.calendar = value;
				this.SetCalendar();
			}
		}
		// When true, this is the current CalendarItem - changes its colour accordingly
		public override bool Selected
		{
			// Selection lives on the CalendarBar, not on the row: a row counts as selected only
			// while it is the bar's SelectedCalendar.
			get {return this==CalBar.SelectedCalendar;}
			set
			{
				if(value) 
				{
					// Selecting a row also selects its group; deselecting clears only the calendar
					// and leaves SelectedGroup as it was.
					CalBar.SelectedGroup = Group;
					CalBar.SelectedCalendar = this;
				}
				else CalBar.SelectedCalendar = null;
			}
		}

		// "Turning off" the checkbox
		public bool Visible
		{
			get {return base.Visible;}
			set
			{
				// A row whose calendar is Internal stays hidden whatever is assigned, e.g. Visible
				// = true on such a row still sets base.Visible false.
				if(this.Hidden) base.Visible = false;
				else base.Visible = value;
			}
		}
		public bool Hidden
		{
			get {return this.Calendar.Type == ICCalendar.Types.Internal;}
		}

		// Properties
		public CalendarGroup Group
		{
			// Null until the row is added to a group; CalBar, Selected and Indicated all go
			// through it, so they need the row to be inside a CalendarGroup.
			get {return ((CalendarGroup)this.Parent);}
		}
		internal override CalendarBar CalBar
		{
			get
			{
				return Group.CalBar;
			}
		}
		// IndicatedCalendar property and member
		public override bool Indicated
		{
			get {return this.CalBar.IndicatedCalendar == this;}
			set {this.CalBar.IndicatedCalendar = this;}
		}
		public override Brush IndicatedBrush
		{
			get {return indicatedBrush;}
		}

		// Event Handlers
		public delegate void OnCalendarMarked(object sender, CalendarMarkedEventArgs e);
		public delegate void OnCalendarSelected(object sender, CalendarSelectedEventArgs e);

		public event OnCalendarSelected CalendarSelected;
		public event OnCalendarMarked CalendarMarked;
		public event CalendarBar.OnShowProperties ShowProperties;

		// Static construction
		static CalendarItem()
		{
			CalendarItem.LoadBitmaps();
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox paneInfo;
		private SelectableLabel lblName;

		/// <summary>
		/// Order matters: InitializeComponent creates lblName, which the Calendar setter and
		/// ResizeNameLabel use, and the check box is built from the calendar's colour with this row
		/// as its marker so its clicks toggle Marked.
		/// </summary>
		public CalendarItem(ICCalendar _calendar)
		{
			InitializeComponent();

			this.cb = new ColouredCheckBox(_calendar.Colour, this);
			this.cb.Anchor = AnchorStyles.Left|AnchorStyles.Top;
			this.cb.Location = new Point(1, 1);
			this.cb.Name = "check";

			this.Controls.Add(this.cb);
			
			this.Calendar = _calendar;
			this.indicatedBrush = new SolidBrush(_calendar.Colour);
			
			// From here on, update progress reported by the calendar switches the status icon
			// through calendar_Update.
			this.Calendar.Update += new ICCalendar.OnUpdate(this.calendar_Update);

			this.marked = _calendar.Checked;

			// No parent is set yet, so ResizeNameLabel only sets the height and leaves any group
			// alone.
			this.ResizeNameLabel();

			// Selectable
			this.lblName.Selector = this;

			// Set up the info pane
			this.UpdateInfoPane();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new Renrero.Shared.CalendarAgent.CalendarBar.SelectableLabel();
			this.paneInfo = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblName.ChangeBoldness = false;
			this.lblName.ChangeColour = true;
			this.lblName.Location = new System.Drawing.Point(18, 0);
			this.lblName.Name = "lblName";
			this.lblName.SelectedColour = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(200)), ((System.Byte)(24)));
			this.lblName.Selector = null;
			this.lblName.Size = new System.Drawing.Size(109, 16);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name";
			this.lblName.UnSelectedColour = System.Drawing.Color.Transparent;
			this.lblName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseMove);
			this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseDown);
			// 
			// paneInfo
			// 
			this.paneInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.paneInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.paneInfo.Location = new System.Drawing.Point(127, -1);
			this.paneInfo.Name = "paneInfo";
			this.paneInfo.Size = new System.Drawing.Size(16, 15);
			this.paneInfo.TabIndex = 3;
			this.paneInfo.TabStop = false;
			this.paneInfo.DoubleClick += new System.EventHandler(this.paneInfo_Click);
			// 
			// CalendarItem
			// 
			this.AllowDrop = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.paneInfo);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CalendarItem";
			this.Size = new System.Drawing.Size(160, 17);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void lblName_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Select this calendar
			this.Selected = true;
			if(this.CalendarSelected!=null)
			{
				// A right click passes the press point in screen coordinates with ShowMenu true,
				// e.g. label point (5, 3) shifted by the label's screen position; any other button
				// sends ShowMenu false and Point.Empty.
				if(e.Button==MouseButtons.Right) this.CalendarSelected(this, new CalendarSelectedEventArgs(this, Calendar, true, this.lblName.PointToScreen(new Point(e.X, e.Y))));
				else this.CalendarSelected(this, new CalendarSelectedEventArgs(this, Calendar));
			}
			// A second press arrives here as Clicks greater than 1; properties are asked for here
			// alone, as the label's DoubleClick follows the same press.
			if(e.Clicks>1)
			{
				// Double Click
				if(this.ShowProperties!=null) this.ShowProperties(this, new ShowPropertiesEventArgs(this.calendar));
			}
		}
		// Setup drag & drop
		private void lblName_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any movement with the left button held starts a drag carrying this row and its
			// current group; DoDragDrop does not return until the drag ends.
			if (e.Button==MouseButtons.Left) 
			{
				// Start a drag drop action only if the left mouse button is down
				CalendarDragObject dragobject = new CalendarDragObject(this.Group, this);
				this.DoDragDrop(dragobject, DragDropEffects.Move);
			}   
		}
		private void lblName_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.ShowProperties!=null) this.ShowProperties(this, new ShowPropertiesEventArgs(this.calendar));
		}

		private void calendar_Update(object sender, UpdateEventArgs e)
		{
			// Finished refreshes the icon from the calendar's state, NotFound goes to Failed with
			// the message, and every other update type shows the sync icon until a later Finished
			// replaces it.
			if(e.Type == UpdateEventArgs.Types.Finished) this.UpdateInfoPane();
			else if(e.Type == UpdateEventArgs.Types.NotFound) this.Failed(e.Message);
			else
			{
				this.paneInfo.Image = sync;
				this.paneInfo.Invalidate();
			}
		}
		
		/// <summary>
		/// Wired to the icon's DoubleClick in InitializeComponent. After selecting the row it
		/// republishes a published calendar or refreshes subscriptions for a subscribed one;
		/// Published is tested first, so a calendar with both flags only publishes.
		/// </summary>
		private void paneInfo_Click(object sender, System.EventArgs e) 
		{
			this.Selected = true;
			if(this.CalendarSelected!=null) this.CalendarSelected(this, new CalendarSelectedEventArgs(this, this.Calendar));
			if(this.calendar.Published)
			{
				this.Group.CalBar.Publish(this.calendar.Secure, false);
				this.UpdateInfo();
			}
			else if(this.calendar.Subscribed)
			{
				this.Group.CalBar.UpdateSubscribed();
				this.UpdateInfo();
			}
		}

		// Overriden to add the "Selected" property
		protected override void OnMenuClicked(System.Drawing.Point click)
		{
			// Selection is raised after the base menu handling, with ShowMenu true and the click
			// point passed on unchanged.
			base.OnMenuClicked (click);
			if(this.CalendarSelected!=null) this.CalendarSelected(this, new CalendarSelectedEventArgs(this, this.Calendar, true, click));
		}

		// Add drag-drop functionality
		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
		{
			base.OnDragDrop (e);
			if(e.Data.GetDataPresent(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarDragObject)))
			{
				// The item is removed from its source group without a database write, then added
				// next to this one, so a calendar dropped in its own group keeps its place there.
				CalendarDragObject t = (CalendarDragObject)e.Data.GetData(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarDragObject));
				t.Group.RemoveItem(t.Item, false);
				this.Group.AddItem(t.Item.Calendar, this);
			}
			// Runs whether or not the data was a calendar, clearing the divider that OnDragEnter
			// darkened.
			this.LightenDivider();
		}
		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs e)
		{
			base.OnDragEnter (e);
			if(e.Data.GetDataPresent(typeof(CalendarDragObject)))
			{
				e.Effect = DragDropEffects.Move;
				CalendarDragObject t = (CalendarDragObject)e.Data.GetData(typeof(CalendarDragObject));
				// Dropping a row on itself is refused with effect None, so WinForms raises no
				// DragDrop for it and the divider is never darkened.
				if(t.Item==this)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				this.DarkenDivider();
			}
		}
		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave (e);
			this.LightenDivider();
		}
		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			base.OnDragOver (e);
			// Every drag movement over a row is passed to the bar's RequestHotScroll.
			this.Group.CalBar.RequestHotScroll(e);
		}

		// Customisable Methods
		// The calendar itself is an important attribute
		private void SetCalendar()
		{
			this.lblName.Text = calendar.Name;
			this.ResizeNameLabel();
			this.marked = this.calendar.Checked;
			if(this.calendar.Type == ICCalendar.Types.Internal) this.Visible = false;
		}
		private void ResizeNameLabel()
		{
			int prevheight = this.Height;
			Graphics g = this.CreateGraphics();
			// The name is measured wrapped to the label width, then clamped to 16..54 pixels; e.g.
			// one line of 13.6 becomes 16, three lines of 41.2 become 41 after the int cast, and
			// six lines of 82 stop at 54.
			SizeF namesize = g.MeasureString(this.calendar.Name, this.lblName.Font, this.lblName.Width);
			if(namesize.Height < CalendarItem.BaseHeight) namesize.Height = CalendarItem.BaseHeight;
			else if(namesize.Height > CalendarItem.MaxLabelHeight) namesize.Height = CalendarItem.MaxLabelHeight;
			// Only a real height change resizes the row and sets the group's Open flag to true, so
			// an unchanged height causes no relayout.
			if(namesize.Height != prevheight)
			{
				this.Size = new Size(this.Width, (int)namesize.Height);			
				if(this.Group!=null) this.Group.Open = true;
			}
		}

		public void UpdateInfo()
		{
			this.lblName.Text = calendar.Name;
			this.ResizeNameLabel();
			// Colour work happens only on a change: the check box remaps its bitmap, a new
			// indicated brush is made, and both the row and its group repaint.
			if(this.cb.Colour != this.calendar.Colour) 
			{
				this.cb.Colour = this.calendar.Colour;
				this.indicatedBrush = new SolidBrush(this.calendar.Colour);
				this.Invalidate();
				this.Group.Invalidate(false);
			}
			this.UpdateInfoPane();
		}

		/// <summary>
		/// Height limits in pixels for a row, applied by ResizeNameLabel.
		/// </summary>
		private const int BaseHeight = 16;
		private const int MaxLabelHeight = 54;

		//*************************** INFO PANE STUFF ***********************************

		private void UpdateInfoPane()
		{
			// Subscribed and System calendars show the subscribe icon; any other type shows
			// publishedupdate when Published and Web, published when only Published, and no image
			// otherwise.
			switch(this.calendar.Type)
			{
				// If it's a remote subscription, use the correct type
				case ICCalendar.Types.Subscribed: 
				case ICCalendar.Types.System: this.paneInfo.Image = subscribe; break;
				// If it's internal to Outlook, then elect to show whether it is published
				default: 
					if(this.calendar.Published) 
					{
						if(this.calendar.Web) this.paneInfo.Image = publishedupdate;
						else this.paneInfo.Image = published;
					}
					else this.paneInfo.Image = null;
					break;
			}
		}

		private void Failed(string message)
		{
		}

		/// <summary>
		/// Runs once per process before first use of the type; a missing resource makes the Bitmap
		/// constructor throw, and the type then fails to initialise.
		/// </summary>
		private static void LoadBitmaps()
		{
			CalendarItem.itemmenu = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.ItemMenuArrowOff.png"));
            CalendarItem.itemmenuover = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.ItemMenuArrowOn.png"));
            CalendarItem.subscribe = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.SubscribeIcon.bmp"));
            CalendarItem.subscribeupdate = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.SubscribeIconHot.bmp"));
            CalendarItem.published = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.PublishIcon.gif"));
            CalendarItem.publishedupdate = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.PublishIconHot.gif"));
            CalendarItem.sync = new Bitmap(Assembly.GetAssembly(typeof(Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.CalendarBar.Images.SynchIcon.gif"));
		}
	}

	// Event Handler classes

	public class CalendarMarkedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Both values are fixed at construction; Marked is the state the row was set to when the
		/// event was raised.
		/// </summary>
		private ICCalendar calendar;
		private bool marked;
		
		// Properties
		public ICCalendar Calendar
		{
			get {return this.calendar;}
		}
		public bool Marked
		{
			get {return marked;}
		}
		
		public CalendarMarkedEventArgs(ICCalendar _calendar, bool _marked)
		{
			calendar = _calendar;
			marked = _marked;
		}
	}
	/// <summary>
	/// The calendar row that was chosen; a right click also asks for its menu at the given point.
	/// </summary>
	public class CalendarSelectedEventArgs
	{
		/// <summary>
		/// The short form means a plain selection: ShowMenu false and Click Point.Empty.
		/// </summary>
		public CalendarSelectedEventArgs(CalendarItem _item, ICCalendar _calendar) : this(_item, _calendar, false, System.Drawing.Point.Empty)
		{
		}
		public CalendarSelectedEventArgs(CalendarItem _item, ICCalendar _calendar, bool _showmenu, System.Drawing.Point _click)
		{
			item = _item;
			calendar = _calendar;
			showmenu = _showmenu;
			click = _click;
		}
		// Members
		private CalendarItem item;
		private ICCalendar calendar;
		private bool showmenu;
		private System.Drawing.Point click;
		
		// Properties
		public CalendarItem Item
		{
			get {return this.item;}
		}
		public ICCalendar Calendar
		{
			get {return this.calendar;}
		}
		public bool ShowMenu
		{
			get {return this.showmenu;}
		}
		public System.Drawing.Point Click
		{
			get {return this.click;}
		}
	}
}
