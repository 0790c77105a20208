/*
 * A Windows Forms user control that shows and edits the invitee list of one schedule appointment.
 * Assigning Appointment runs SetAppointment, which refreshes the organizer link, the invite-date
 * row, the read-only state and the Send button, and then ShowInvitees rebuilds every list row from
 * the model. Invitees arrive by drag and drop from the groups bar, through AddInvitees, or through
 * the context menu's Add item, which opens an inline combo box whose Leave handler commits the
 * typed text through ProcessLabelEdit. The fields tb and editItem are set and cleared together for
 * one open edit, and readOnly gates drops and menu tools. Send posts invitations through
 * InviterInterface and saves the model through CalendarDAO.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Renrero.Shared;
using Renrero.Shared.GroupsBar;
using Renrero.Shared.Collections;

using Renrero.Shared.BaseLayer.Utilities;

using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.WebServices;

using Renrero.Shared.Diagnostics;

namespace SynoNor.Properties
{
	/// <summary>
	/// Signature of AppointmentChanged; the control passes the appointment and the Invitees pane as
	/// what changed.
	/// </summary>
	public delegate void OnAppointmentChanged( object sender, AppointmentChangedEventArgs e );

	public class AppointmentInvitees : System.Windows.Forms.UserControl
	{
		public delegate void OnContactsClicked( object sender, EventArgs e );
		/// <summary>
		/// Raised after drops, deletes, finished inline edits and successful sends; status changes
		/// from the menu do not raise it.
		/// </summary>
		public event Properties.OnAppointmentChanged AppointmentChanged;
		/// <summary>
		/// The control only forwards the Contacts... button click; it opens nothing itself.
		/// </summary>
		public event OnContactsClicked ContactsClicked;

		/// <summary>
		/// Base height of the inline combo box; tb_TextChanged adds tbFudge plus one ItemHeight per
		/// visible suggestion.
		/// </summary>
		private const int tbHeight = 22;
		private const int tbFudge = 3;

		
		/// <summary>
		/// Row under the open inline editor; set together with tb in AddAttendee and cleared by
		/// RemoveTB.
		/// </summary>
		private InviteeItem editItem = null;
		private Infragistics.Win.UltraWinSchedule.Appointment appointment;
        /// <summary>
        /// Suggestion source for the open edit, built from all contacts when the editor opens; its
        /// Seed is reset on each text change.
        /// </summary>
        private AutoCompletionCollection completion = null;
		/// <summary>
		/// Inline editor hosted inside lstInvites over one row; null when no edit is open.
		/// </summary>
		private Renrero.Shared.ComboBox tb;
		private InviterInterface	inviter = null;
		/// <summary>
		/// True only while BeforeToolDropdown selects the status option, so any list refresh
		/// triggered meanwhile leaves the rows untouched.
		/// </summary>
		private bool				updatingStatusKludge = false;
		/// <summary>
		/// Set only through SetReadOnly; when true, AddInvitees ignores input and the context menu
		/// tools are disabled.
		/// </summary>
		private bool				readOnly = false;

		private System.Windows.Forms.ListView lstInvites;
		private System.Windows.Forms.ImageList partstatImages;
		private System.Windows.Forms.ColumnHeader columnInvitees;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppointmentInvitees_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppointmentInvitees_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppointmentInvitees_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppointmentInvitees_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.LinkLabel organizer;
		private Renrero.Shared.GlassButton btnInviteeAdd;
		private Renrero.Shared.GlassButton btnInviteeSend;
		private SynoNor.Header header1;
		private System.Windows.Forms.Label labelOrganizer;
		private System.Windows.Forms.Label labelInviteDateTitle;
		private System.Windows.Forms.Label inviteDate;
		private System.Windows.Forms.Label hilightInviteDate;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Hidden from the designer's property grid; the setter redraws the whole control for the
		/// new appointment.
		/// </summary>
		[Browsable( false )]
		public Infragistics.Win.UltraWinSchedule.Appointment Appointment
		{
			get { return this.appointment; }
			set { this.appointment = value; this.SetAppointment(); }
		}

		/// <summary>
		/// The first selected row when several are selected, or null when none is.
		/// </summary>
		public InviteeItem SelectedInvitee
		{
			get
			{
				if (lstInvites.SelectedItems.Count > 0)
					return (InviteeItem) lstInvites.SelectedItems[0];
				else
					return null;
			}
		}

		/// <summary>
		/// Created on first use and kept for the control's lifetime.
		/// </summary>
		private InviterInterface Inviter
		{
			get
			{
				if (this.inviter == null)
				{
					this.inviter = new InviterInterface();
				}
				return this.inviter;
			}
		}

		public AppointmentInvitees()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The date row stays hidden until SetAppointment finds a real invite date.
			this.inviteDate.Visible = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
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
		///
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppointmentInvitees));
			Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("InviteeStatus");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("popup");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("MenuBar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Status");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("None", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Accepted", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Declined", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("None", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Accepted", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Declined", "InviteeStatus");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("MenuBar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Add");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Delete");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Status");
			this.lstInvites = new System.Windows.Forms.ListView();
			this.columnInvitees = new System.Windows.Forms.ColumnHeader();
			this.partstatImages = new System.Windows.Forms.ImageList(this.components);
			this.toolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._AppointmentInvitees_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._AppointmentInvitees_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._AppointmentInvitees_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.labelOrganizer = new System.Windows.Forms.Label();
			this.organizer = new System.Windows.Forms.LinkLabel();
			this.labelInviteDateTitle = new System.Windows.Forms.Label();
			this.header1 = new SynoNor.Header();
			this.inviteDate = new System.Windows.Forms.Label();
			this.hilightInviteDate = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnInviteeAdd = new Renrero.Shared.GlassButton();
			this.btnInviteeSend = new Renrero.Shared.GlassButton();
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstInvites
			// 
			this.lstInvites.AllowDrop = true;
			this.lstInvites.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right) | System.Windows.Forms.AnchorStyles.Bottom));
			this.lstInvites.AutoArrange = false;
			this.lstInvites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnInvitees});
			this.toolbarManager.SetContextMenuUltra(this.lstInvites, "MenuBar");
			this.lstInvites.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstInvites.FullRowSelect = true;
			this.lstInvites.GridLines = true;
			this.lstInvites.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstInvites.Location = new System.Drawing.Point(4, 98);
			this.lstInvites.Name = "lstInvites";
			this.lstInvites.Size = new System.Drawing.Size(164, 404);
			this.lstInvites.SmallImageList = this.partstatImages;
			this.lstInvites.TabIndex = 8;
			this.lstInvites.View = System.Windows.Forms.View.Details;
			this.lstInvites.Resize += new System.EventHandler(this.lstInvites_Resize);
			this.lstInvites.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstInvites_DragDrop);
			this.lstInvites.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstInvites_DragEnter);
			this.lstInvites.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lstInvites_ItemDrag);
			// 
			// columnInvitees
			// 
			this.columnInvitees.Text = "Attendees";
			this.columnInvitees.Width = 159;
			// 
			// partstatImages
			// 
			this.partstatImages.ImageSize = new System.Drawing.Size(12, 12);
			this.partstatImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("partstatImages.ImageStream")));
			this.partstatImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolbarManager
			// 
			this.toolbarManager.DockWithinContainer = this;
			optionSet1.AllowAllUp = false;
			this.toolbarManager.OptionSets.AddRange(new Infragistics.Win.UltraWinToolbars.OptionSet[] {
																										  optionSet1});
			this.toolbarManager.ShowFullMenusDelay = 500;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "popup";
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							  popupMenuTool1});
			ultraToolbar1.Visible = false;
			this.toolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
																										   ultraToolbar1});
			buttonTool1.SharedProps.Caption = "Add";
			buttonTool2.SharedProps.Caption = "Delete";
			popupMenuTool2.SharedProps.Caption = "Status";
			stateButtonTool1.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool2.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool3.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   stateButtonTool1,
																							   stateButtonTool2,
																							   stateButtonTool3});
			stateButtonTool4.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool4.OptionSetKey = "InviteeStatus";
			stateButtonTool4.SharedProps.Caption = "None";
			stateButtonTool5.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool5.OptionSetKey = "InviteeStatus";
			stateButtonTool5.SharedProps.Caption = "Accepted";
			stateButtonTool6.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool6.OptionSetKey = "InviteeStatus";
			stateButtonTool6.SharedProps.Caption = "Declined";
			popupMenuTool3.SharedProps.Caption = "MenuBar";
			popupMenuTool4.InstanceProps.IsFirstInGroup = true;
			popupMenuTool3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																							   buttonTool3,
																							   buttonTool4,
																							   popupMenuTool4});
			this.toolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
																									buttonTool1,
																									buttonTool2,
																									popupMenuTool2,
																									stateButtonTool4,
																									stateButtonTool5,
																									stateButtonTool6,
																									popupMenuTool3});
			this.toolbarManager.BeforeToolDropdown += new Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventHandler(this.toolbarManager_BeforeToolDropdown);
			this.toolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarManager_ToolClick);
			// 
			// _AppointmentInvitees_Toolbars_Dock_Area_Left
			// 
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.Name = "_AppointmentInvitees_Toolbars_Dock_Area_Left";
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 580);
			this._AppointmentInvitees_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarManager;
			// 
			// _AppointmentInvitees_Toolbars_Dock_Area_Right
			// 
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(172, 0);
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.Name = "_AppointmentInvitees_Toolbars_Dock_Area_Right";
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 580);
			this._AppointmentInvitees_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarManager;
			// 
			// _AppointmentInvitees_Toolbars_Dock_Area_Top
			// 
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.Name = "_AppointmentInvitees_Toolbars_Dock_Area_Top";
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(172, 0);
			this._AppointmentInvitees_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarManager;
			// 
			// _AppointmentInvitees_Toolbars_Dock_Area_Bottom
			// 
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 580);
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.Name = "_AppointmentInvitees_Toolbars_Dock_Area_Bottom";
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(172, 0);
			this._AppointmentInvitees_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarManager;
			// 
			// labelOrganizer
			// 
			this.labelOrganizer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelOrganizer.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.labelOrganizer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOrganizer.Location = new System.Drawing.Point(0, 48);
			this.labelOrganizer.Name = "labelOrganizer";
			this.labelOrganizer.Size = new System.Drawing.Size(172, 16);
			this.labelOrganizer.TabIndex = 14;
			this.labelOrganizer.Text = "Organizer";
			// 
			// organizer
			// 
			this.organizer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.organizer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.organizer.Location = new System.Drawing.Point(4, 68);
			this.organizer.Name = "organizer";
			this.organizer.Size = new System.Drawing.Size(164, 26);
			this.organizer.TabIndex = 15;
			this.organizer.TabStop = true;
			this.organizer.Text = "none";
			this.organizer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.organizer_LinkClicked);
			// 
			// labelInviteDateTitle
			// 
			this.labelInviteDateTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelInviteDateTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.labelInviteDateTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelInviteDateTitle.Location = new System.Drawing.Point(0, 510);
			this.labelInviteDateTitle.Name = "labelInviteDateTitle";
			this.labelInviteDateTitle.Size = new System.Drawing.Size(70, 16);
			this.labelInviteDateTitle.TabIndex = 20;
			this.labelInviteDateTitle.Text = "Invite Date";
			// 
			// header1
			// 
			this.header1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.header1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.header1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("header1.HeaderImage")));
			this.header1.HeaderText = "Event Invitees";
			this.header1.Location = new System.Drawing.Point(-2, -3);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(172, 48);
			this.header1.TabIndex = 45;
			// 
			// inviteDate
			// 
			this.inviteDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.inviteDate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.inviteDate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.inviteDate.Location = new System.Drawing.Point(70, 510);
			this.inviteDate.Name = "inviteDate";
			this.inviteDate.Size = new System.Drawing.Size(102, 16);
			this.inviteDate.TabIndex = 50;
			this.inviteDate.Text = "5/16/2004";
			// 
			// hilightInviteDate
			// 
			this.hilightInviteDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.hilightInviteDate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(100)), ((System.Byte)(100)));
			this.hilightInviteDate.Location = new System.Drawing.Point(0, 509);
			this.hilightInviteDate.Name = "hilightInviteDate";
			this.hilightInviteDate.Size = new System.Drawing.Size(172, 1);
			this.hilightInviteDate.TabIndex = 51;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnInviteeAdd,
																				 this.btnInviteeSend});
			this.panel1.Location = new System.Drawing.Point(-1, 533);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(175, 52);
			this.panel1.TabIndex = 56;
			// 
			// btnInviteeAdd
			// 
			this.btnInviteeAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInviteeAdd.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnInviteeAdd.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.btnInviteeAdd.Location = new System.Drawing.Point(2, 11);
			this.btnInviteeAdd.Name = "btnInviteeAdd";
			this.btnInviteeAdd.Size = new System.Drawing.Size(88, 24);
			this.btnInviteeAdd.TabIndex = 57;
			this.btnInviteeAdd.Text = "Contacts...";
			this.btnInviteeAdd.Click += new System.EventHandler(this.btnInviteeAdd_Click);
			//
			// btnInviteeSend
			// 
			this.btnInviteeSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInviteeSend.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnInviteeSend.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.btnInviteeSend.Location = new System.Drawing.Point(94, 11);
			this.btnInviteeSend.Name = "btnInviteeSend";
			this.btnInviteeSend.Size = new System.Drawing.Size(74, 24);
			this.btnInviteeSend.TabIndex = 58;
			this.btnInviteeSend.Text = "Send...";
			this.btnInviteeSend.Click += new System.EventHandler(this.btnInviteeSend_Click);
			// 
			// AppointmentInvitees
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.hilightInviteDate,
																		  this.inviteDate,
																		  this.header1,
																		  this.labelInviteDateTitle,
																		  this.organizer,
																		  this.labelOrganizer,
																		  this.lstInvites,
																		  this.panel1,
																		  this._AppointmentInvitees_Toolbars_Dock_Area_Left,
																		  this._AppointmentInvitees_Toolbars_Dock_Area_Right,
																		  this._AppointmentInvitees_Toolbars_Dock_Area_Top,
																		  this._AppointmentInvitees_Toolbars_Dock_Area_Bottom});
			this.Name = "AppointmentInvitees";
			this.Size = new System.Drawing.Size(172, 580);
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region UI Event Handlers

		/// <summary>
		/// Only groups-bar drag objects get a drop effect; other data leaves Effect as it was.
		/// </summary>
		private void lstInvites_DragEnter( object sender, System.Windows.Forms.DragEventArgs e )
		{
			if (e.Data.GetDataPresent( typeof( GroupsBarDragObject ) ) == true)
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
			}
		}

		private void lstInvites_DragDrop( object sender, DragEventArgs e )
		{
			if (e.Data.GetDataPresent( typeof( GroupsBarDragObject ) ))
			{
				GroupsBarDragObject drag = (GroupsBarDragObject) e.Data.GetData( typeof( GroupsBarDragObject ) );
				// Collects either every member of a dragged group or the single dragged contact,
				// then hands them over as one batch.
				ContactList contacts = new ContactList();
				// A null Item means a whole group was dragged.
				if (drag.Item == null)
				{
					// We have a whole group
					Group group = (Group) drag.OldGroup.Group;
					// The group's addresses are looked up in list order and the results are passed
					// on unchanged.
					foreach (string email in group.EmailList)
						contacts.Add( ContactEngine.Instance.LookupContact( email ) );
				} 
				else 
				{
					// A single groups-bar item carries its Contact in ItemData.
					contacts.Add( (Contact) drag.Item.ItemData );
				}
				this.AddInvitees( contacts );
			}
		}

		/// <summary>
		/// The contacts join the invitees, as when they are dropped on the list (a read-only list takes none);
		/// addresses with no known contact (null) are skipped.
		/// </summary>
		public void AddInvitees( ContactList contacts )
		{
			if (this.readOnly)
				return;
			foreach (Contact contact in contacts)
			{
				if (contact != null)
					this.appointment.Model.AddInvitee( contact );
			}

			// The list is refreshed before the event so subscribers see the new rows.
			this.SetAppointment();
			if (AppointmentChanged != null)
				AppointmentChanged( this, new AppointmentChangedEventArgs( this.appointment, Properties.Panes.Invitees ) );
		}

		private void btnInviteeSend_Click( object sender, EventArgs e )
		{
			// Both a user name and a password must be present before anything is sent.
			if (User.Instance.Username.Length == 0 || User.Instance.Password.Length == 0)
			{
				SMessageBox.Show( "You must be logged in to your eventSherpa account to invite other users", "Send Invitation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return;
			}

			if (this.appointment.Model.ContainsUnsentInvites)
			{
				try
				{
					// A fresh dialog is built for each send.
					Evite evite = new Evite( this.appointment );

					// If we don't have an Organizer, we must be
					// the origin user, so we set the
					// from mail address to our eventSherpa email address.
					if (this.appointment.Model.Organizer == null)
						evite.SetFromField( this.Inviter.GetCachedUserEmailAddress() );

					// Cancelling the dialog changes nothing and raises no event.
					DialogResult response = evite.ShowDialog( this );
					if (response == DialogResult.OK)
					{
						Cursor.Current = Cursors.WaitCursor;
						WebServiceResponse resp = this.Inviter.InviteUser( this.appointment.Model, evite.Message, evite.Subject );
						// A nonzero code is a failure; the model is not touched, so the invitees
						// remain unsent.
						if (resp.code != 0)
						{
							SMessageBox.Show( "Could not send invitation: " + resp.message, "Send Invitation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
						}
						else
						{
							SMessageBox.Show( "Succesfully sent invitations", "Send Invitation", MessageBoxButtons.OK );

							// All the invitees should be ready for invite
							this.appointment.Model.SetUnsentInviteesToStatus( Invitee.PartStatus.Pending );

							// Recreate the UI...
							this.SetAppointment();
							CalendarDAO.Instance.Save(this.appointment.Model);

							if (AppointmentChanged != null)
								AppointmentChanged( this, new AppointmentChangedEventArgs( this.appointment, Properties.Panes.Invitees ) );
						}
					}
				}
				catch (Exception g)
				{
					// Any exception from the dialog, the web call or the save ends here.
					SMessageBox.Show( "Could not send invitation: " + g.Message, "Send Invitation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
				finally
				{
					// Runs on every path, including after an exception, so the wait cursor never
					// sticks.
					Cursor.Current = Cursors.Default;
				}
			}
			else
			{
				SMessageBox.Show( "This invite has already been sent. Responses will be emailed to you.", "Send Invitation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
		}

		private void btnInviteeAdd_Click( object sender, EventArgs e )
		{
			if (ContactsClicked != null)
			{
				ContactsClicked( this, new EventArgs() );
			}
		}

		private void lstInvites_Resize( object sender, EventArgs e )
		{
			// Keeps the one column slightly narrower than the list, e.g. a width of 164 gives 158.
			this.columnInvitees.Width = this.lstInvites.Width - 6;
		}
		#endregion UI Event Handlers

		#region Implementation I'm not pleased with

		/// <summary>
		/// Compares each row's Invitee with the == operator in a linear scan; returns null when no
		/// row matches.
		/// </summary>
		private InviteeItem FindInvitee( Invitee find )
		{
			foreach (InviteeItem invitee in this.lstInvites.Items)
			{
				if (invitee.Invitee == find)
					return invitee;
			}
			return null;
		}

		#endregion Implementation I'm not pleased with

		#region Actions

		/// <summary>
		/// A blank invitee goes in at the selected row's index (0 when nothing is selected), the
		/// list is rebuilt, and an editing combo box is laid over the new row.
		/// </summary>
		private void AddAttendee()
		{
			int index = 0;
			if (this.lstInvites.SelectedIndices.Count > 0)
				index = this.lstInvites.SelectedIndices[0];

			Invitee invitee = new Invitee();
			this.appointment.Model.InsertInvitee( index, invitee );

			this.SetAppointment();

			// Rows are new objects after the rebuild, so the new one must be looked up again.
			InviteeItem item = this.FindInvitee( invitee );
			if (item != null)
			{
				item.Selected = true;
				
				// RemoveTB clears editItem, which is why editItem is assigned only after any
				// earlier editor is removed.
				if (tb != null)
					this.RemoveTB();

				this.editItem = item;

				completion = new AutoCompletionCollection( ContactEngine.Instance.AllContacts );
			
				tb = new Renrero.Shared.ComboBox();

				// Bounds are relative to the list, matching the parent the box is added to below.
				tb.Location = item.Bounds.Location;
				tb.Width = item.Bounds.Width;
				tb.Height = tbHeight;
				tb.IntegralHeight = false;
				tb.DropDownStyle = ComboBoxStyle.DropDown;
				tb.DroppedDown = false;
				tb.MaxDropDownItems = 10;
				tb.Anchor = ( (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right );

				// Leave is where the edit is committed; tb_KeyDown moves focus away on Enter or
				// Escape to trigger it.
				tb.Leave += new EventHandler( tb_Leave );
				tb.TextChanged += new EventHandler( tb_TextChanged );
				tb.KeyDown += new KeyEventHandler( tb_KeyDown );

				this.lstInvites.Controls.Add( tb );
				tb.Focus();
			}
		}

		/// <summary>
		/// Every selected invitee is removed from the model first; the list is rebuilt only after
		/// the loop, so SelectedItems does not change during enumeration.
		/// </summary>
		private void DeleteAttendee()
		{
			foreach (InviteeItem item in this.lstInvites.SelectedItems)
			{
				this.appointment.Model.Invitees.Remove( item.Invitee );
			}
			this.SetAppointment();

			if (AppointmentChanged != null)
				AppointmentChanged( this, new AppointmentChangedEventArgs( this.appointment, Properties.Panes.Invitees ) );
		}

		/// <summary>
		/// Does nothing until an appointment is set; otherwise each visible part of the control is
		/// derived again from the model.
		/// </summary>
		private void SetAppointment()
		{
			if (this.appointment == null)
				return;

			// Just set the contents of the invitees to the update the lstview

			if (this.appointment.Model.Organizer != null)
			{
				this.organizer.Visible = true;
				this.organizer.Text = this.appointment.Model.Organizer.ToString();
			}
			else
			{
				// Without an organizer, the cached user address is shown, and the link is hidden
				// when that is null too.
				string email = this.Inviter.GetCachedUserEmailAddress();
				if (email != null)
				{
					this.organizer.Visible = true;
					this.organizer.Text = email;
				}
				else
				{
					this.organizer.Visible = false;
				}
			}

			// DateTime.MinValue marks an appointment that has no invite date.
			if (this.appointment.Model.InviteDate != DateTime.MinValue)
			{
				this.inviteDate.Text = this.appointment.Model.InviteDate.ToShortDateString();
				// Mono leaves a hidden anchored control where it stood when the tab was sized for the pane: the row
				// goes back just above the buttons
				this.hilightInviteDate.Top = this.panel1.Top - 24;
				// With the designer's panel top of 533, both labels land at 510 and the highlight
				// line at 509.
				this.labelInviteDateTitle.Top = this.inviteDate.Top = this.panel1.Top - 23;
				this.inviteDate.Visible = true;
				this.labelInviteDateTitle.Visible = true;
				this.hilightInviteDate.Visible = true;
			}
			else
			{
				this.inviteDate.Visible = false;
				this.labelInviteDateTitle.Visible = false;
				this.hilightInviteDate.Visible = false;
			}

			// Editing with sending needs invitees, a modifiable calendar, unsent invites and
			// either no organizer or the current user as organizer; another organizer makes the
			// list read-only; anything else is editable with Send disabled, e.g. a new appointment
			// with no invitees.
			if (this.appointment.Model.Invitees.Count > 0 && this.appointment.Calendar.IsModifyable && this.appointment.Model.ContainsUnsentInvites &&
				(this.appointment.Model.Organizer == null || this.appointment.Model.Organizer.Equals( this.Inviter.GetOrganizer() )))
			{
				// We can invite people
				this.SetReadOnly( false );
				this.btnInviteeSend.Enabled = true;
			}
			else if (this.appointment.Model.Organizer != null && !(this.appointment.Model.Organizer.Equals( this.Inviter.GetOrganizer() )))
			{
				// Read only -- invitee is not the organizer
				this.SetReadOnly( true );
				this.btnInviteeSend.Enabled = false;
			}
			else
			{
				// Nothing to send
				this.SetReadOnly( false );
				this.btnInviteeSend.Enabled = false;
			}

			this.ShowInvitees();
		}

		/// <summary>
		/// Discards all rows and creates one InviteeItem per invitee, so row references held
		/// elsewhere point to removed rows afterwards.
		/// </summary>
		public void ShowInvitees()
		{
			// Update the list of Invitees
			if (this.updatingStatusKludge == false)
			{
				this.lstInvites.BeginUpdate();

				this.lstInvites.Items.Clear();
				foreach (Invitee invitee in this.appointment.Invitees)
					lstInvites.Items.Add( new InviteeItem( invitee ) );

				this.lstInvites.EndUpdate();
			}
		}

		private void DisplayDuplicateContactMessage()
		{
			SMessageBox.Show( this, "The contact you selected has already been invited.", "Contact Exists", MessageBoxButtons.OK );
		}

		/// <summary>
		/// Commits the inline editor's text: empty text or a duplicate drops the blank invitee, a
		/// valid displayable address replaces it in place, and any other text is rejected with a
		/// message; the event is raised in all cases.
		/// </summary>
		private void ProcessLabelEdit( string label )
		{
			if (label != null && label.Length > 0)
			{
				// name <email@here.com> formed email addresses usually come from
				// Outlook address book selections.  Don't modify the Contact in
				// these cases.
				Contact contact = ContactEngine.Instance.LookupContact( label );

				if (contact == null)
					contact = new Contact( label );

				// Checked before the contact is stored, so a duplicate never reaches
				// ContactEngine.
				if (this.appointment.Invitees.Contains( contact ))
				{
					// It's a duplicate.  Remove the invitee and update the item view.
					this.appointment.Invitees.Remove( editItem.Invitee );
					this.SetAppointment();

					this.DisplayDuplicateContactMessage();
				}
				else if (contact.IsEmailDisplayable && ContactEngine.ValidEmail( contact.DisplayedEmail ))
				{
					ContactEngine.Instance.AddContact( contact );

					Invitee invitee = new Invitee( contact.DisplayedEmail );

					// editItem.Index is read while the row is still in the list, so the new
					// invitee takes the blank one's position.
					this.appointment.Model.Invitees.Remove( this.editItem.Invitee );
					this.appointment.Model.InsertInvitee( this.editItem.Index, invitee );

					// The row is updated in place rather than rebuilt, leaving the list selection
					// as it is.
					this.editItem.Invitee = invitee;
					this.editItem.Text = invitee.ToString();
				}
				else
				{
					// Illegal name.  Get rid of the invitee.
					SMessageBox.Show( this, "Illegal email address format: " + label, "Bad Email Address", MessageBoxButtons.OK );
					this.appointment.Invitees.Remove( editItem.Invitee );
					this.SetAppointment();
				}
			}
			else
			{
				this.appointment.Model.Invitees.Remove( editItem.Invitee );
				this.SetAppointment();
			}

			if (AppointmentChanged != null)
				AppointmentChanged( this, new AppointmentChangedEventArgs( this.appointment, Properties.Panes.Invitees ) );

		}

		#endregion Actions

		#region Implementation
		/// <summary>
		/// Keys match the tools built in InitializeComponent; "None" maps to NeedsAction.
		/// </summary>
		private void toolbarManager_ToolClick( object sender, ToolClickEventArgs e )
		{
			switch (e.Tool.Key)
			{
				case "Add":
					this.AddAttendee();
					break;
				case "Delete":
					this.DeleteAttendee();
					break;
				case "Accepted":
					this.SetStatus( Invitee.PartStatus.Accepted );
					break;
				case "None":
					this.SetStatus( Invitee.PartStatus.NeedsAction );
					break;
				case "Declined":
					this.SetStatus( Invitee.PartStatus.Declined );
					break;
			}
		}

		/// <summary>
		/// Changes only the first selected invitee and refreshes; it raises no AppointmentChanged.
		/// </summary>
		private void SetStatus( Invitee.PartStatus newStatus )
		{
			InviteeItem item = this.SelectedInvitee;
			if (item != null)
			{
				item.Invitee.Status = newStatus;
				this.SetAppointment();
			}
		}

		/// <summary>
		/// Enables menu tools just before the menu opens: read-only disables all three; otherwise
		/// none selected allows only Add, one allows all, and several allow Add and Delete.
		/// </summary>
		private void toolbarManager_BeforeToolDropdown( object sender, BeforeToolDropdownEventArgs e )
		{
			int selected = this.lstInvites.SelectedItems.Count;

			if (this.readOnly)
			{
				this.toolbarManager.Tools[ "Delete" ].SharedProps.Enabled = false;
				this.toolbarManager.Tools[ "Status" ].SharedProps.Enabled = false;
				this.toolbarManager.Tools[ "Add"].SharedProps.Enabled = false;
			}
			else
			{
				if (selected == 1)
				{
					InviteeItem invitee = this.SelectedInvitee;

					this.toolbarManager.Tools["Delete"].SharedProps.Enabled = true;
					this.toolbarManager.Tools["Status"].SharedProps.Enabled = true;
					this.toolbarManager.Tools["Add"].SharedProps.Enabled = true;
		
					// Gotta change this to disable updates
					this.updatingStatusKludge = true;
					// Checks the option matching the invitee's status; anything but Accepted or
					// Declined shows as None.
					switch (invitee.Invitee.Status)
					{
						case Invitee.PartStatus.Accepted:
							this.toolbarManager.OptionSets["InviteeStatus"].SelectedTool = (Infragistics.Win.UltraWinToolbars.StateButtonTool) this.toolbarManager.Tools[ "Accepted" ];
							break;
						case Invitee.PartStatus.Declined:
							this.toolbarManager.OptionSets["InviteeStatus"].SelectedTool = (Infragistics.Win.UltraWinToolbars.StateButtonTool) this.toolbarManager.Tools[ "Declined" ];
							break;
						default:
							this.toolbarManager.OptionSets["InviteeStatus"].SelectedTool = (Infragistics.Win.UltraWinToolbars.StateButtonTool) this.toolbarManager.Tools[ "None" ];
							break;
					}
					this.updatingStatusKludge = false;
				}
				else if (selected > 1)
				{
					this.toolbarManager.Tools["Add"].SharedProps.Enabled = true;
					this.toolbarManager.Tools["Delete"].SharedProps.Enabled = true;
					this.toolbarManager.Tools["Status"].SharedProps.Enabled = false;
				}
				else
				{
					this.toolbarManager.Tools["Add"].SharedProps.Enabled = true;
					this.toolbarManager.Tools["Delete"].SharedProps.Enabled = false;
					this.toolbarManager.Tools["Status"].SharedProps.Enabled = false;
				}
			}
		}
		

		/// <summary>
		/// The blank invitee is removed when nothing was typed; RemoveTB runs last so editItem is
		/// still set while the edit is processed.
		/// </summary>
		private void tb_Leave(object sender, EventArgs e)
		{
			if (this.tb.Text.Length == 0)
			{
				this.appointment.Invitees.Remove( editItem.Invitee );
				this.SetAppointment();
			}
			else
			{
				this.ProcessLabelEdit( this.tb.Text );
			}
			this.RemoveTB();
		}

		/// <summary>
		/// Safe with no open editor; editItem is cleared either way.
		/// </summary>
		private void RemoveTB()
		{
			if (this.tb != null)
			{
				this.lstInvites.Controls.Remove( this.tb );
				this.tb.Dispose();
				this.tb = null;
			}
			this.editItem = null;
		}

		private void tb_TextChanged(object sender, EventArgs e)
		{
			// Suggestions are refilled only while the text is free typing; choosing an entry sets
			// SelectedItem and keeps the list.
			if (this.tb.SelectedItem == null)
			{
				tb.BeginUpdate();
				tb.Items.Clear();
				this.completion.Seed = this.tb.Text;
				foreach (Contact entry in this.completion)
				{
					tb.Items.Add( entry.ToString() );
				}

				if (tb.Items.Count > 0)
				{
					// For example 4 matches with ItemHeight 13 give 22 + 3 + 52 = 77 pixels; more
					// than 10 matches are capped at 10 rows.
					this.tb.Height = tbHeight + tbFudge + System.Math.Min( tb.Items.Count, tb.MaxDropDownItems ) * tb.ItemHeight;
				}
				else
				{
					this.tb.Height = tbHeight;
				}
				// Puts the caret back at the end of the text after the items are refilled.
				tb.SelectionLength = 0;
				tb.SelectionStart = tb.Text.Length;
				tb.EndUpdate();
			}
		}

		private void tb_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				// Clearing the text first makes the Leave handler remove the blank invitee instead
				// of committing it.
				this.tb.Text = "";
				this.Parent.Focus();
			}
			else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// Enter keeps the text, and the Leave handler commits it.
				this.Parent.Focus();
			}
		}

		#endregion Implementation

		private void organizer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            try {
                // Opens the default mail client addressed to the organizer text; a failure is
                // shown and logged.
                System.Diagnostics.Process.Start( "mailto:" + this.organizer.Text );
            } 
            catch (Exception ex) {
                SMessageBox.Show(this, "Could not perform this operation because the default mail client is not properly installed.", "Event Organizer");
                Log.WriteLine(LogLevel.EXCEPTION, "Caught error trying to launch email link to Organizer: " + ex.Message);
            }

		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint( e );
		}

		private void SetReadOnly(bool flag)
		{
			this.readOnly = flag;

			// A read-only list also stops accepting drops.
			this.lstInvites.AllowDrop = !this.readOnly;
		}

		private void lstInvites_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
		
		}
	}



}
