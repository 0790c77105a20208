/*
 * Provides one row inside a group: a selectable label showing the item data's text and a small
 * picture box. It finds its GroupsBarGroup through Parent and the GroupsBar through that group,
 * and stores selection and indication on the bar, so it does nothing useful until it is parented.
 * Label presses select it and raise ItemSelected, and a double press raises ShowProperties. A
 * left-button drag sends a GroupsBarDragObject holding its group and itself. Drops on the row
 * record the target group and this item as AfterItem before GroupsBarItemDragDrop is raised.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Drawing;
using Renrero.Shared.BaseLayer;

namespace Renrero.Shared.GroupsBar
{
	/// <summary>
	/// Summary description for GroupsBarGroupItem.
	/// </summary>
	public class GroupsBarGroupItem : Renrero.Shared.GroupsBar.GroupsBarItem
	{
		#region Constants and Static Fields
		private static Bitmap itemmenu;
		private static Bitmap itemmenuover;
		static GroupsBarGroupItem()
		{
			LoadBitmaps();
		}
		/// <summary>
		/// Label height in pixels at construction.
		/// </summary>
		private const int BaseHeight = 16;
		private const int MaxLabelHeight = 54;

		private bool finished = false;
		public bool Finished
		{
			get { return this.finished; }
		}
		private object itemData = null;
		#endregion


		#region Public Properties
		public object ItemData
		{
			get { return this.itemData; }
			set { this.itemData = value; }
		}
		#endregion


		#region Public Properties
		public override bool Selected
		{
			get 
			{
				// Returns false while the item has no group or the group has no bar.
				if (this.GroupsBar == null) return false;
				return (this == this.GroupsBar.SelectedGroupItem);
			}
			set
			{
				if (this.GroupsBar == null) return;
				if (value)
				{					
					// Sets the owning group as the bar's selected group as well, so the item and
					// its group are selected together; no GroupSelected event is raised here.
					this.GroupsBar.SelectedGroup = this.Group;
					this.GroupsBar.SelectedGroupItem = this;
				}
				else
				{
					this.GroupsBar.SelectedGroupItem = null;
				}
			}
		}
		

		/// <summary>
		/// This hides Control.Visible instead of overriding it, so the Hidden check runs only when
		/// the property is used through a GroupsBarGroupItem reference; GroupsBarGroup.SetOpen does
		/// that.
		/// </summary>
		public bool Visible
		{
			get 
			{
				return base.Visible;
			}
			set
			{
				if (this.Hidden)
				{
					base.Visible = false;
				}
				else
				{
					base.Visible = value;
				}
			}
		}
		
		/// <summary>
		/// Always false in this class; a subclass returning true stays invisible and adds no height
		/// to an open group.
		/// </summary>
		public virtual bool Hidden
		{
			get {return false;}
		}
		
		/// <summary>
		/// Null until the item is parented to a GroupsBarGroup.
		/// </summary>
		public GroupsBarGroup Group
		{
			get 
			{
				if (this.Parent is GroupsBarGroup)
				{
					return (GroupsBarGroup) this.Parent;
				}
				return null;
			}
		}

		internal override GroupsBar GroupsBar
		{			
			get 
			{
				if (this.Group == null) return null;
				else
					return this.Group.GroupsBar;
			}
		}

		public override bool Indicated
		{
			get {return ((this.GroupsBar != null)
					&& (this.GroupsBar.IndicatedBarItem == this));}
			// Any assignment, true or false, makes this item the bar's indicated item when a bar
			// is present.
			set {if (this.GroupsBar != null) {this.GroupsBar.IndicatedBarItem = this;}}
		}

		#endregion

		#region Inherited from GroupsBarItem
		public delegate void OnItemSelected(object sender, GroupsBarItemSelectedEventArgs e);
		public event OnItemSelected ItemSelected;
		public virtual string LabelName
		{
			get {return this.lblName.Text;}
			set {this.lblName.Text = value;}
		}
		
		

		public event OnGroupsBarItemDragDrop GroupsBarItemDragDrop;
		public event GroupsBar.OnShowProperties ShowProperties;

		protected override Bitmap MenuOverBitmap
		{
			get { return GroupsBarGroupItem.itemmenuover; }
		}

		protected override Bitmap MenuBitmap
		{
			get { return GroupsBarGroupItem.itemmenu; }
		}
		#endregion

		/// <summary>
		/// Uses a bare object as the data, so the label shows that object's ToString, its type
		/// name.
		/// </summary>
		public GroupsBarGroupItem() 
			: this (new object())
		{
		}
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox paneInfo;
		private SelectableLabel lblName;

		public GroupsBarGroupItem(object _itemData)
		{
			this.InitializeComponent();

			this.finished = false;
			this.ItemData = _itemData;			

			this.ResizeNameLabel();

			this.lblName.Selector = this;
			// The label text comes from the data's ToString, so data must be non-null or the
			// constructor throws.
			this.lblName.Text = _itemData.ToString();

		}

		#region Component Designer Generated Code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.lblName = new Renrero.Shared.GroupsBar.SelectableLabel();
			this.paneInfo = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			this.lblName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblName.ChangeBoldness = false;
			this.lblName.ChangeColour = true;
			this.lblName.Location = new System.Drawing.Point(18, 0);
			this.lblName.Name = "lblName";
			this.lblName.SelectedColour = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(200)), ((System.Byte)(24)));
			this.lblName.Selector = null;
			this.lblName.Size = new System.Drawing.Size(109, BaseHeight);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name";
			this.lblName.UnSelectedColour = System.Drawing.Color.Transparent;
			this.lblName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseMove);
			this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblName_MouseDown);
			this.paneInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.paneInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.paneInfo.Location = new System.Drawing.Point(127, -1);
			this.paneInfo.Name = "paneInfo";
			this.paneInfo.Size = new System.Drawing.Size(16, 15);
			this.paneInfo.TabIndex = 3;
			this.paneInfo.TabStop = false;
			this.paneInfo.DoubleClick += new System.EventHandler(this.paneInfo_Click);
			this.AllowDrop = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
            this.Controls.Add(this.lblName);
			this.Controls.Add(this.paneInfo);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "GroupsBarGroupItem";
			this.Size = new System.Drawing.Size(160, 17);
			this.ResumeLayout(false);
		}
		#endregion

		private void lblName_MouseDown(object sender, MouseEventArgs e)
		{
			// the item becomes the form's active control, as Focus makes it under Windows (under Mono Focus on a
			// container control moves no active control), so the control left gets its Leave first
			Form form = FindForm();
			if (form != null)
				form.ActiveControl = this;
			this.Focus();

			this.Selected = true;
			if (ItemSelected != null)
			{
				if (e.Button == MouseButtons.Right)
				{
					// A right press supplies screen coordinates for a context menu; other buttons
					// raise a plain selection.
					ItemSelected(this, new GroupsBarItemSelectedEventArgs(this, true, lblName.PointToScreen(new Point(e.X, e.Y))));
				}
				else
				{
					ItemSelected(this, new GroupsBarItemSelectedEventArgs(this));
				}
			}
			// A double press asks for the properties of the item's data rather than of the
			// control.
			if ((e.Clicks > 1) && (this.ShowProperties != null))
			{
				this.ShowProperties(this, new ShowPropertiesEventArgs(this.ItemData));
			}
		}

		private void lblName_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// The cast assumes the parent is a GroupsBarGroup and throws for other parent
				// types. DoDragDrop blocks until the drag ends.
				GroupsBarDragObject draggroup = new GroupsBarDragObject((GroupsBarGroup) this.Parent, this);
				this.DoDragDrop(draggroup, DragDropEffects.Copy);
			}
		}

		private void lblName_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.ShowProperties != null)
			{
				this.ShowProperties(this, new ShowPropertiesEventArgs(this.itemData));
			}
		}

		/// <summary>
		/// Attached to the picture box's DoubleClick; it selects the item and raises ItemSelected
		/// without menu information.
		/// </summary>
		private void paneInfo_Click(object sender, System.EventArgs e)
		{
			this.Selected = true;
			if (this.ItemSelected != null)
			{
				this.ItemSelected(this, new GroupsBarItemSelectedEventArgs(this));
			}
		}
		
		protected override void OnMenuClicked(Point click)
		{
			base.OnMenuClicked (click);
			if (this.ItemSelected != null)
			{
				this.ItemSelected(this, new GroupsBarItemSelectedEventArgs(this, true, click));
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop (e);
			if (e.Data.GetDataPresent(typeof(GroupsBarDragObject)) && (this.GroupsBarItemDragDrop != null))
			{
				GroupsBarDragObject draggroup = (GroupsBarDragObject) e.Data.GetData(typeof(GroupsBarDragObject));
				// Records where the drop landed, this item's group with this item as AfterItem,
				// before handlers are called.
				draggroup.NewGroup = this.Group;
				draggroup.AfterItem = this;
				this.GroupsBarItemDragDrop(this, e);
			}
			// Runs whether or not the drop was accepted, undoing the darkening done in
			// OnDragEnter.
			this.LightenDivider();		
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);
			if (e.Data.GetDataPresent(typeof(GroupsBarDragObject)))
			{
				e.Effect = DragDropEffects.Copy;
				this.DarkenDivider();
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			this.LightenDivider();		
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver (e);
			// Hot scrolling is requested only while the item belongs to a group.
			if (this.Group != null)
			{
				this.Group.GroupsBar.RequestHotScroll(e);
			}
		}

		private void ResizeNameLabel()
		{
			Graphics gfx = this.CreateGraphics();
		}

		private static void LoadBitmaps()
		{
			GroupsBarGroupItem.itemmenu = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(@"Renrero.Shared.GroupsBar.Images.ItemMenuArrowOff.png"));
			GroupsBarGroupItem.itemmenuover = new Bitmap(Assembly.GetAssembly(typeof(GroupsBarGroupItem)).GetManifestResourceStream(@"Renrero.Shared.GroupsBar.Images.ItemMenuArrowOn.png"));
		}
	}
}
