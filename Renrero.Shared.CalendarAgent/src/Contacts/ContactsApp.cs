/*
 * Hosts the contact manager window: a groups bar of contact groups above a splitter, with a
 * contact editor and a group editor sharing the pane below, plus buttons and toolbar menus to add,
 * edit, delete and import. Selection, property and drag-drop events raised by each group and item
 * on the bar are hooked to handlers here, which bind the matching editor, and the editors' Leave
 * events write changes back to the ContactEngine singleton, which CloseApp saves. On load, LoadAll
 * mirrors the engine's groups and contacts onto the bar, and EnableImporters loads Importer
 * subclasses from assemblies and enables the toolbar tools of installed ones. An import runs
 * asynchronously, and its completion is marshalled back onto the UI thread to merge contacts and
 * fill the importer's group. A close by the user only hides the form, so Instance keeps returning
 * the same window until it is disposed.
 */
namespace Renrero.Shared.CalendarAgent.Contacts {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms; 
    using System.Collections;
    using System.IO;
    using System.CodeDom;
    using System.Resources;
    using System.Reflection; 
    using Infragistics;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinSchedule;


    using Renrero.Shared;
    using Renrero.Shared.GroupsBar;
    using Renrero.Shared.Controls;
    using Renrero.Shared.Utilities;
    using Renrero.Shared.Diagnostics;
    using Renrero.Shared.CalendarBeans;
    using Renrero.Shared.CalendarBeans.Contacts;
     /// <summary>
    /// Represents the main application form for the ContactManager tool.
    /// </summary>
    public class ContactsApp : Form
    {
        /// <summary>
        /// The permanent All Contacts group, built in the constructor. RemoveGroup refuses to
        /// remove it, and deleting an item from it deletes the contact from the engine and from
        /// every group on the bar.
        /// </summary>
        private PermGroup allContacts;
        /// <summary>
        /// Shared form handed out by Instance; Dispose clears it, so Alive turns false and the next
        /// Instance access builds a new form.
        /// </summary>
        private static ContactsApp instance = null;
        /// <summary>
        /// Importers keyed by the string each one returns from ToString, which must match the key
        /// of its toolbar tool; filled by LoadImporters.
        /// </summary>
        private Hashtable importers;
        /// <summary>
        /// False after the constructor and ShowContactsApp, true after CloseApp, so it reports
        /// whether the form is currently hidden without being disposed.
        /// </summary>
        private bool hidden;
      
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        public Hashtable Importers
        {
            get
            {
                // Creating the table on first access means Dispose, CloseApp and EnableImporters
                // can enumerate Values even when no importer was ever loaded; the loops then do
                // nothing.
                if (importers == null)
                {
                    importers = new Hashtable();
                }
                return importers;
            }
        }

        public static bool Alive
        {
            // Reflects only the static field: true from the first Instance access until Dispose
            // runs; a ContactsApp built directly with new never sets it.
            get { return instance != null; }
        }

        public static ContactsApp Instance
        {
            get
            {
                // Builds the form on first use and again after Dispose has reset the field.
                if (instance == null)
                {
                    instance = new ContactsApp();
                }
                return instance;
            }
        }

        /// <summary>
        /// The description of the event that invitees are added to; longer
        /// descriptions are cut to 80 characters.
        /// </summary>
        public string AppointmentDesc
        {
            // Returns the label text, so after truncation the getter yields the shortened text
            // ending in "...", not the value that was set.
            get { return this.lblEvent.Text; }
            set
            {
                // The value must not be null, since Trim is called on it. Example: a 100-character
                // description, after trimming, shows its first 80 characters plus "...", 83 in
                // all; one of exactly 80 characters is shown unchanged.
                string desc = value.Trim();
                if (desc.Length > 80)
                {
                    this.lblEvent.Text = desc.Trim().Substring(0, 80) + "...";
                    return;
                }
                this.lblEvent.Text = desc;
            }
        }
        
        /// <summary>
        /// Raised by OnGroupItemSelected for items hooked through HookupContact, before the contact
        /// editor is shown and bound.
        /// </summary>
        public event GroupsBarGroupItem.OnItemSelected GroupItemSelected;
        /// <summary>
        /// Raised by OnGroupSelected for groups hooked through HookUpGroup and for All Contacts,
        /// before the group editor is shown and bound.
        /// </summary>
        public event GroupsBarGroup.OnGroupSelected GroupSelected;

        /// <summary>
        /// Event callback signature for when the user has clicked on the "Add
        /// to Attendees" button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void OnAttendeeButtonClicked(object sender, EventArgs e);

        /// <summary>
        /// Occurs when the user clicks the "Add to Attendees" button.
        /// </summary>
        public event OnAttendeeButtonClicked AttendeeButtonClicked;

        /// <summary>
        /// Event callback signature for when the ContactManager app has been
        /// launched (i.e. the application has been shown).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void OnContactsAppLaunched(object sender, EventArgs e);

        /// <summary>
        /// Occurs when the application has been shown.
        /// </summary>
        public event OnContactsAppLaunched ContactsAppLaunched;

        /// <summary>
        /// Event callback signature for when the ContactManager app has been
        /// closed (i.e. the application has been hidden).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void OnContactsAppClosing(object sender, EventArgs e);

        /// <summary>
        /// Occurs when the application has been closed.
        /// </summary>
        public event OnContactsAppClosing ContactsAppClosing;

        // this is the calendar area of the form that contains all calendar specific displays
        // such as groupsbar
        private System.Windows.Forms.Panel contactAppPanel;
        private System.Windows.Forms.Panel groupsbarPanel;
        /// <summary>
        /// Its SelectedGroup and SelectedGroupItem decide what the delete, add, properties and
        /// attendee actions act on and which editor is bound.
        /// </summary>
        private Renrero.Shared.GroupsBar.GroupsBar groupsBar1;
        /// <summary>
        /// Both editors are docked to fill editPanel; SelectEditor shows one and hides the other,
        /// so only one is visible at a time.
        /// </summary>
        private GroupEditor groupEditor;
        private ContactEditor contactEditor;
        private System.Windows.Forms.Panel editPanel;
        /// <summary>
        /// Sits below groupsbarPanel; the constructor binds it to that panel and starts it closed,
        /// and every action that binds an editor sets Open to true.
        /// </summary>
        private SmartSplitter contactSplitter;
        private BitmapButton bmbAddGroup;
 
        private BitmapButton bmbEdit;
        private System.Windows.Forms.Panel buttonPanel;
        private BitmapButton bmbDelete;
        private BitmapButton bmbAttendee;
        /// <summary>
        /// Holds the event description set through AppointmentDesc.
        /// </summary>
        private System.Windows.Forms.Label lblEvent;
        private BitmapButton bmbAddContact;

        /// <summary>
        /// This is used as a constant representing the height of the edit panel when it 
        /// is visible.
        /// </summary>
        private int editPanelHeight;
        /// <summary>
        /// Fills the form between the toolbar dock areas and holds buttonPanel at the top with
        /// contactAppPanel filling the rest.
        /// </summary>
        private System.Windows.Forms.Panel Form1_Fill_Panel;

        #region UI Components

        /// <summary>
        /// Owns the menu bar and all its tools; the tool keys are the strings switched on in
        /// toolbarManager_ToolClick and looked up by EnableImporters and the popup handlers.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ContactsApp_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ContactsApp_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ContactsApp_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ContactsApp_Toolbars_Dock_Area_Bottom;


        #endregion



        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip contactManagerToolTip;
        /// <summary>
        /// Owns toolbarManager and the tooltip, so disposing it in Dispose disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Main constructor for the ContactsApp form.
        /// </summary>
        public ContactsApp()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // add the all contacts group
            this.allContacts = new PermGroup( new Group("All Contacts"));
            
            // subscribe to the all contacts group selected event
            this.allContacts.GroupSelected += new GroupsBarGroup.OnGroupSelected(this.OnGroupSelected);
            // All Contacts is hooked here by hand instead of through AddGroup, which would also
            // register it with ContactEngine, open the splitter and bind the group editor.
            this.allContacts.ShowProperties +=new Renrero.Shared.GroupsBar.GroupsBar.OnShowProperties(this.group_ShowProperties);
            this.allContacts.GroupsBarItemDragDrop +=new GroupsBarItem.OnGroupsBarItemDragDrop(this.group_GroupsBarItemDragDrop);

            // add it to the groups bar
            this.groupsBar1.AddGroup(this.allContacts);
            // select it and its group by default
            this.allContacts.Selected = true;

            this.ShowInTaskbar = false;
            

            // The bar gets the toolbar manager and the keys "Groups" and "Contacts", which name
            // popup menu tools defined in InitializeComponent.
            this.groupsBar1.ToolbarManager = this.toolbarManager;
            this.groupsBar1.GroupKey = "Groups";
            this.groupsBar1.ItemKey = "Contacts";

            // InitializeComponent leaves DockedControl null; it is bound here to the panel holding
            // the groups bar.
            this.contactSplitter.DockedControl = this.groupsbarPanel;

            // MinExtra is 176 from InitializeComponent, so editPanelHeight becomes 191.
            this.editPanelHeight = this.contactSplitter.MinExtra + 15;

            // The editor pane starts closed; adding, editing or showing properties opens it.
            this.contactSplitter.Open = false;

            this.Hidden = false;
        }

        /// <summary>
        /// Disposes the designer components and every loaded importer, then clears the shared
        /// instance on both the disposing and finalizer paths, so Alive reports false afterwards.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // Importers creates an empty table if none was loaded, so this loop never sees a
                // null collection.
                foreach (Importer importer in Importers.Values)
                {
                    importer.Dispose();
                }
            }
            instance = null;
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Menus");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Contacts");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GroupsOnMenu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContactImport");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactAdd");
            Infragistics.Win.Appearance appearance14_mc1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContactsApp));
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactDelete");
            Infragistics.Win.Appearance appearance25_mc = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactProperties");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
            Infragistics.Win.Appearance appearance17_mc = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupDelete");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Groups");
            Infragistics.Win.Appearance appearance29_mc = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17_mc1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupProperties");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Contacts");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ContactProperties");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupProperties");
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Close");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ContactImport");
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OutlookImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OutlookExpressImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MessengerImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OutlookImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("OutlookExpressImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MessengerImporter");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Close");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool ultraPopupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GroupsOnMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupProperties");
            this.toolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.Form1_Fill_Panel = new System.Windows.Forms.Panel();
            this.contactAppPanel = new System.Windows.Forms.Panel();
            this.contactSplitter = new Renrero.Shared.Controls.SmartSplitter();
            this.groupsbarPanel = new System.Windows.Forms.Panel();
            this.groupsBar1 = new Renrero.Shared.GroupsBar.GroupsBar();
            this.editPanel = new System.Windows.Forms.Panel();
            this.groupEditor = new GroupEditor();
            this.contactEditor = new ContactEditor();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEvent = new System.Windows.Forms.Label();
            this.bmbAttendee = new BitmapButton();
            this.bmbEdit = new BitmapButton();
            this.bmbDelete = new BitmapButton();
            this.bmbAddContact = new BitmapButton();
            this.bmbAddGroup = new BitmapButton();
            this._ContactsApp_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContactsApp_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContactsApp_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContactsApp_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
           
            this.contactManagerToolTip = new System.Windows.Forms.ToolTip(this.components);

            ((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).BeginInit();
            this.Form1_Fill_Panel.SuspendLayout();
            this.contactAppPanel.SuspendLayout();
            this.groupsbarPanel.SuspendLayout();
            this.editPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // toolbarManager
            // 
            this.toolbarManager.AlwaysShowFullMenus = true;
            this.toolbarManager.DockWithinContainer = this;
            this.toolbarManager.LockToolbars = true;
            this.toolbarManager.ShowFontNamesInFont = false;
            this.toolbarManager.ShowFullMenusDelay = 500;
            this.toolbarManager.ShowToolTips = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.Appearance = appearance13;
            appearance14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance14.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.DockedAppearance = appearance14;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.EditAppearance = appearance15;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.FloatingAppearance = appearance16;
            appearance17.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance17.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.HotTrackAppearance = appearance17;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.PressedAppearance = appearance18;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraToolbar1.Settings.ToolAppearance = appearance19;
            ultraToolbar1.Text = "Menus";
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ultraPopupMenuTool1,
            ultraPopupMenuTool2,
            ultraPopupMenuTool3,
            ultraPopupMenuTool4});
            this.toolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});

            appearance20.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance20.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            this.toolbarManager.ToolbarSettings.DockedAppearance = appearance20;
            appearance21.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.toolbarManager.ToolbarSettings.EditAppearance = appearance21;
            appearance22.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance22.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.toolbarManager.ToolbarSettings.FloatingAppearance = appearance22;
            appearance23.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance23.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.toolbarManager.ToolbarSettings.HotTrackAppearance = appearance23;
            appearance24.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance24.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.toolbarManager.ToolbarSettings.PressedAppearance = appearance24;
            appearance25.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            appearance25.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.toolbarManager.ToolbarSettings.ToolAppearance = appearance25;
            appearance14_mc1.Image = ((object)(resources.GetObject("appearance14.Image")));
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance14_mc1;
            buttonTool1.SharedProps.Caption = "Add Contact";
            buttonTool1.SharedProps.Category = "Contacts";
            appearance25_mc.Image = ((object)(resources.GetObject("appearance15.Image")));
            buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance25_mc;
            buttonTool2.SharedProps.Caption = "Delete Contact";
            buttonTool2.SharedProps.Category = "Contacts";
            appearance27.Image = ((object)(resources.GetObject("appearance16.Image")));
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance27;
            buttonTool3.SharedProps.Caption = "Contact Properties";
            buttonTool3.SharedProps.Category = "Contacts";
            appearance17_mc.Image = ((object)(resources.GetObject("appearance17.Image")));
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance17_mc;
            buttonTool4.SharedProps.Caption = "Add Group";
            buttonTool4.SharedProps.Category = "Groups";
            appearance29.Image = ((object)(resources.GetObject("appearance18.Image")));
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance29;
            buttonTool5.SharedProps.Caption = "Delete Group";
            buttonTool5.SharedProps.Category = "Groups";
            appearance29_mc.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance29_mc.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool5.Settings.IconAreaAppearance = appearance29_mc;
            appearance30.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance30.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool5.SharedProps.AppearancesSmall.Appearance = appearance30;
            appearance17_mc1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance17_mc1.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool5.SharedProps.AppearancesSmall.AppearanceOnMenu = appearance17_mc1;
            ultraPopupMenuTool5.SharedProps.Caption = "Groups";
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            buttonTool7.InstanceProps.IsFirstInGroup = true;
            ultraPopupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool6,
            buttonTool7,
            buttonTool8,
            buttonTool9});
            appearance31.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance31.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool6.Settings.IconAreaAppearance = appearance31;
            appearance32.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance32.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool6.SharedProps.AppearancesSmall.Appearance = appearance32;
            ultraPopupMenuTool6.SharedProps.Caption = "Contacts";
            ultraPopupMenuTool6.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool10,
            buttonTool11,
            buttonTool12});
            appearance33.Image = ((object)(resources.GetObject("appearance24.Image")));
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance33;
            buttonTool13.SharedProps.Caption = "Group Properties";
            buttonTool13.SharedProps.Category = "Groups";
            appearance34.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance34.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool7.Settings.IconAreaAppearance = appearance34;
            appearance35.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance35.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool7.SharedProps.AppearancesSmall.Appearance = appearance35;
            ultraPopupMenuTool7.SharedProps.Caption = "File";
            ultraPopupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool14});
            appearance36.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance36.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool8.Settings.IconAreaAppearance = appearance36;
            appearance37.BackColor = System.Drawing.Color.White;
            appearance37.BackColor2 = System.Drawing.Color.White;
            ultraPopupMenuTool8.SharedProps.AppearancesSmall.Appearance = appearance37;
            appearance38.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance38.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool8.SharedProps.AppearancesSmall.AppearanceOnMenu = appearance38;
            appearance39.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
            ultraPopupMenuTool8.SharedProps.AppearancesSmall.AppearanceOnToolbar = appearance39;
            ultraPopupMenuTool8.SharedProps.Caption = "Import";
            ultraPopupMenuTool8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool15,
            buttonTool16,
            buttonTool17});
            buttonTool18.SharedProps.Caption = "Outlook";
            buttonTool18.SharedProps.Category = "ContactImport";
            buttonTool18.SharedProps.Enabled = false;
            buttonTool19.SharedProps.Caption = "Outlook Express";
            buttonTool19.SharedProps.Category = "ContactImport";
            buttonTool19.SharedProps.Enabled = false;
            buttonTool20.SharedProps.Caption = "Messenger";
            buttonTool20.SharedProps.Category = "ContactImport";
            buttonTool20.SharedProps.Enabled = false;
            buttonTool21.SharedProps.Caption = "Close";
            buttonTool21.SharedProps.Category = "File";
            ultraPopupMenuTool9.SharedProps.Caption = "Groups";
            buttonTool22.InstanceProps.IsFirstInGroup = true;
            ultraPopupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool22,
            buttonTool23,
            buttonTool24});
            this.toolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            ultraPopupMenuTool5,
            ultraPopupMenuTool6,
            buttonTool13,
            ultraPopupMenuTool7,
            ultraPopupMenuTool8,
            buttonTool18,
            buttonTool19,
            buttonTool20,
            buttonTool21,
            ultraPopupMenuTool9});
            this.toolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarManager_ToolClick);
            // 
            // Form1_Fill_Panel
            // 
            this.Form1_Fill_Panel.Controls.Add(this.contactAppPanel);
            this.Form1_Fill_Panel.Controls.Add(this.buttonPanel);
            this.Form1_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.Form1_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Form1_Fill_Panel.Location = new System.Drawing.Point(0, 24);
            this.Form1_Fill_Panel.Name = "Form1_Fill_Panel";
            this.Form1_Fill_Panel.Size = new System.Drawing.Size(183, 549);
            this.Form1_Fill_Panel.TabIndex = 0;
            // 
            // contactAppPanel
            // 
            // the editor in front of the splitter, which is in front of the groups bar: docking lays them out
            // from the back, the bar above the splitter and the editor filling the rest
            this.contactAppPanel.Controls.Add(this.editPanel);
            this.contactAppPanel.Controls.Add(this.contactSplitter);
            this.contactAppPanel.Controls.Add(this.groupsbarPanel);
            this.contactAppPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactAppPanel.Location = new System.Drawing.Point(0, 128);
            this.contactAppPanel.Name = "contactAppPanel";
            this.contactAppPanel.Size = new System.Drawing.Size(183, 421);
            this.contactAppPanel.TabIndex = 0;
            // 
            // contactSplitter
            // 
            this.contactSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.contactSplitter.DockedControl = null;
            this.contactSplitter.Location = new System.Drawing.Point(0, 240);
            this.contactSplitter.MinExtra = 176;
            this.contactSplitter.MinSize = 100;
            this.contactSplitter.Name = "contactSplitter";
            this.contactSplitter.Size = new System.Drawing.Size(183, 7);
            this.contactSplitter.TabIndex = 7;
            this.contactSplitter.TabStop = false;
           
            // 
            // groupsbarPanel
            // 
            this.groupsbarPanel.Controls.Add(this.groupsBar1);
            this.groupsbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupsbarPanel.Location = new System.Drawing.Point(0, 0);
            this.groupsbarPanel.Name = "groupsbarPanel";
            this.groupsbarPanel.Size = new System.Drawing.Size(183, 240);
            this.groupsbarPanel.TabIndex = 2;
            // 
            // groupsBar1
            // 
            this.groupsBar1.AllowDrop = true;
            this.groupsBar1.AutoScroll = true;
            this.groupsBar1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
            this.groupsBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupsBar1.Editable = true;
            this.groupsBar1.GroupKey = null;
            this.groupsBar1.IndicatedBarItem = null;
            this.groupsBar1.ItemKey = null;
            this.groupsBar1.Location = new System.Drawing.Point(0, 0);
            this.groupsBar1.Name = "groupsBar1";
            this.groupsBar1.SelectedGroup = null;
            this.groupsBar1.SelectedGroupItem = null;
            this.groupsBar1.Size = new System.Drawing.Size(183, 240);
            this.groupsBar1.TabIndex = 0;
            this.groupsBar1.ToolbarManager = null;
            this.groupsBar1.Click += new System.EventHandler(this.groupsBar1_Click);

            // 
            // editPanel
            // 
            this.editPanel.Controls.Add(this.groupEditor);
            this.editPanel.Controls.Add(this.contactEditor);
            this.editPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editPanel.Location = new System.Drawing.Point(0, 0);
            this.editPanel.Name = "editPanel";
            this.editPanel.Size = new System.Drawing.Size(183, 421);
            this.editPanel.TabIndex = 6;
            // 
            // groupEditor
            // 
            this.groupEditor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.groupEditor.Changed = false;
            this.groupEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupEditor.Group = null;
            this.groupEditor.Location = new System.Drawing.Point(0, 0);
            this.groupEditor.Name = "groupEditor";
            this.groupEditor.Size = new System.Drawing.Size(183, 421);
            this.groupEditor.TabIndex = 1;
            this.groupEditor.DisplayNameChanged += new GroupEditor.OnDisplayNameChanged(this.groupEditor_DisplayNameChanged);
            this.groupEditor.Leave += new System.EventHandler(this.groupEditor_Leave);
            // 
            // contactEditor
            // 
            this.contactEditor.AutoScroll = true;
            this.contactEditor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.contactEditor.Changed = false;
            this.contactEditor.ContactGroupItem = null;
            this.contactEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactEditor.Location = new System.Drawing.Point(0, 0);
            this.contactEditor.Name = "contactEditor";
            this.contactEditor.Size = new System.Drawing.Size(183, 421);
            this.contactEditor.TabIndex = 0;
            this.contactEditor.DisplayNameChanged += new ContactEditor.OnDisplayNameChanged(this.contactEditor_DisplayNameChanged);
            this.contactEditor.Leave += new System.EventHandler(this.contactEditor_Leave);
            this.contactEditor.ContactEditorEmailLeave += new ContactEditor.OnContactEditorEmailLeave(this.contactEditor_ContactEditorEmailLeave);
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.buttonPanel.Controls.Add(this.label2);
            this.buttonPanel.Controls.Add(this.label1);
            this.buttonPanel.Controls.Add(this.lblEvent);
            this.buttonPanel.Controls.Add(this.bmbAttendee);
            this.buttonPanel.Controls.Add(this.bmbEdit);
            this.buttonPanel.Controls.Add(this.bmbDelete);
            this.buttonPanel.Controls.Add(this.bmbAddContact);
            this.buttonPanel.Controls.Add(this.bmbAddGroup);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(183, 128);
            this.buttonPanel.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(8, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(167, 14);
            this.label2.TabIndex = 7;
            this.label2.Text = "Add Invitees to event :";

            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(123, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 14);
            this.label1.TabIndex = 6;

            // 
            // lblEvent
            // 
            this.lblEvent.BackColor = System.Drawing.Color.White;
            this.lblEvent.ForeColor = System.Drawing.Color.Red;
            this.lblEvent.Location = new System.Drawing.Point(8, 19);
            this.lblEvent.Name = "lblEvent";
            this.lblEvent.Size = new System.Drawing.Size(167, 41);
            this.lblEvent.TabIndex = 5;
            // 
            // bmbAttendee
            // 
            this.bmbAttendee.BackColor = System.Drawing.Color.Transparent;
            this.bmbAttendee.Down = ((System.Drawing.Bitmap)(resources.GetObject("bmbAttendee.Down")));
            this.bmbAttendee.Location = new System.Drawing.Point(123, 68);
            this.bmbAttendee.Name = "bmbAttendee";
            this.bmbAttendee.Off = ((System.Drawing.Bitmap)(resources.GetObject("bmbAttendee.Off")));
            this.bmbAttendee.Over = ((System.Drawing.Bitmap)(resources.GetObject("bmbAttendee.Over")));
            this.bmbAttendee.Size = new System.Drawing.Size(52, 55);
            this.bmbAttendee.TabIndex = 4;
            this.bmbAttendee.TabStop = false;
            this.bmbAttendee.Text = "Add to Attendees";
            this.contactManagerToolTip.SetToolTip(this.bmbAttendee, "Add Selected item to the selected event's invitee list");
            this.bmbAttendee.Click += new System.EventHandler(this.bmbAttendee_Click);
            // 
            // bmbEdit
            // 
            this.bmbEdit.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bmbEdit.Down = ((System.Drawing.Bitmap)(resources.GetObject("bmbEdit.Down")));
            this.bmbEdit.Location = new System.Drawing.Point(8, 105);
            this.bmbEdit.Name = "bmbEdit";
            this.bmbEdit.Off = ((System.Drawing.Bitmap)(resources.GetObject("bmbEdit.Off")));
            this.bmbEdit.Over = ((System.Drawing.Bitmap)(resources.GetObject("bmbEdit.Over")));
            this.bmbEdit.Size = new System.Drawing.Size(52, 19);
            this.bmbEdit.TabIndex = 3;
            this.bmbEdit.TabStop = false;
            this.bmbEdit.Text = "Edit";
            this.contactManagerToolTip.SetToolTip(this.bmbEdit, "Edit Item");
            this.bmbEdit.Click += new System.EventHandler(this.bmbEdit_Click);
            // 
            // bmbDelete
            // 
            this.bmbDelete.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bmbDelete.Down = ((System.Drawing.Bitmap)(resources.GetObject("bmbDelete.Down")));
            this.bmbDelete.Location = new System.Drawing.Point(63, 105);
            this.bmbDelete.Name = "bmbDelete";
            this.bmbDelete.Off = ((System.Drawing.Bitmap)(resources.GetObject("bmbDelete.Off")));
            this.bmbDelete.Over = ((System.Drawing.Bitmap)(resources.GetObject("bmbDelete.Over")));
            this.bmbDelete.Size = new System.Drawing.Size(52, 19);
            this.bmbDelete.TabIndex = 2;
            this.bmbDelete.TabStop = false;
            this.bmbDelete.Text = "Delete";
            this.contactManagerToolTip.SetToolTip(this.bmbDelete, "Delete Item");
            this.bmbDelete.Click += new System.EventHandler(this.bmbDelete_Click);
            // 
            // bmbAddContact
            // 
            this.bmbAddContact.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bmbAddContact.Down = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddContact.Down")));
            this.bmbAddContact.Location = new System.Drawing.Point(63, 68);
            this.bmbAddContact.Name = "bmbAddContact";
            this.bmbAddContact.Off = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddContact.Off")));
            this.bmbAddContact.Over = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddContact.Over")));
            this.bmbAddContact.Size = new System.Drawing.Size(52, 37);
            this.bmbAddContact.TabIndex = 1;
            this.bmbAddContact.TabStop = false;
            this.bmbAddContact.Text = "Add Contact";
            this.contactManagerToolTip.SetToolTip(this.bmbAddContact, "Add Contact");
            this.bmbAddContact.Click += new System.EventHandler(this.bmbAddContact_Click);
            // 
            // bmbAddGroup
            // 
            this.bmbAddGroup.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bmbAddGroup.Down = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddGroup.Down")));
            this.bmbAddGroup.Location = new System.Drawing.Point(8, 68);
            this.bmbAddGroup.Name = "bmbAddGroup";
            this.bmbAddGroup.Off = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddGroup.Off")));
            this.bmbAddGroup.Over = ((System.Drawing.Bitmap)(resources.GetObject("bmbAddGroup.Over")));
            this.bmbAddGroup.Size = new System.Drawing.Size(52, 37);
            this.bmbAddGroup.TabIndex = 0;
            this.bmbAddGroup.TabStop = false;
            this.bmbAddGroup.Text = "Add Group";
            this.contactManagerToolTip.SetToolTip(this.bmbAddGroup, "Add Group");
            this.bmbAddGroup.Click += new System.EventHandler(this.bmbAddGroup_Click);
            // 
            // _ContactsApp_Toolbars_Dock_Area_Left
            // 
            this._ContactsApp_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ContactsApp_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ContactsApp_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContactsApp_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 24);
            this._ContactsApp_Toolbars_Dock_Area_Left.Name = "_ContactsApp_Toolbars_Dock_Area_Left";
            this._ContactsApp_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 549);
            this._ContactsApp_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarManager;
            // 
            // _ContactsApp_Toolbars_Dock_Area_Right
            // 
            this._ContactsApp_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ContactsApp_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ContactsApp_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContactsApp_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(183, 24);
            this._ContactsApp_Toolbars_Dock_Area_Right.Name = "_ContactsApp_Toolbars_Dock_Area_Right";
            this._ContactsApp_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 549);
            this._ContactsApp_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarManager;
            // 
            // _ContactsApp_Toolbars_Dock_Area_Top
            // 
            this._ContactsApp_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ContactsApp_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ContactsApp_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContactsApp_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ContactsApp_Toolbars_Dock_Area_Top.Name = "_ContactsApp_Toolbars_Dock_Area_Top";
            this._ContactsApp_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(183, 24);
            this._ContactsApp_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarManager;
            // 
            // _ContactsApp_Toolbars_Dock_Area_Bottom
            // 
            this._ContactsApp_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ContactsApp_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ContactsApp_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContactsApp_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 573);
            this._ContactsApp_Toolbars_Dock_Area_Bottom.Name = "_ContactsApp_Toolbars_Dock_Area_Bottom";
            this._ContactsApp_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(183, 0);
            this._ContactsApp_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarManager;
            // 
            // ContactsApp
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(183, 573);
            this.Controls.Add(this.Form1_Fill_Panel);                     
            this.Controls.Add(this._ContactsApp_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ContactsApp_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ContactsApp_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ContactsApp_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(191, 607);
            this.Name = "ContactsApp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Contact Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContactsApp_Closing);
            this.Load += new System.EventHandler(this.ContactsApp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).EndInit();
            this.Form1_Fill_Panel.ResumeLayout(false);
            this.contactAppPanel.ResumeLayout(false);
            this.groupsbarPanel.ResumeLayout(false);
            this.editPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Load occurs once per form, before its first display: the bar is filled from the engine
        /// first, then importers are loaded and their menu tools enabled.
        /// </summary>
        private void ContactsApp_Load(object sender, System.EventArgs e)
        {
            LoadAll();
            EnableImporters();
        }

        /// <summary>
        /// Each button handler moves focus to the button first, so an editor that held focus raises
        /// Leave and saves its edits through SaveContact or SaveGroup before the action runs.
        /// </summary>
        private void bmbAddGroup_Click(object sender, System.EventArgs e)
        {   this.bmbAddGroup.Focus();
            AddGroup();
        }

        private void bmbEdit_Click(object sender, System.EventArgs e)
        {
            // Focus leaves the visible editor and saves it; the pane is then opened to show
            // whichever editor was last selected.
            this.bmbEdit.Focus();
            contactSplitter.Open = true;
        }
        
        private void bmbAttendee_Click(object sender, System.EventArgs e)
        {
            this.bmbAttendee.Focus();
            // Only raises AttendeeButtonClicked; a subscriber can read the current selection
            // through GetAttendees.
            if ( this.AttendeeButtonClicked != null )
                this.AttendeeButtonClicked(this,e);
        }
       

        private void bmbDelete_Click(object sender, System.EventArgs e)
        {
            this.bmbDelete.Focus();
            // Order of cases: a selected item inside a group is deleted with a confirmation
            // prompt; otherwise a selected group is removed, which RemoveGroup refuses for All
            // Contacts; with nothing selected the user is told to pick something.
            if ( this.groupsBar1.SelectedGroupItem != null && this.groupsBar1.SelectedGroupItem.Group != null)
                DeleteGroupItem(this.groupsBar1.SelectedGroupItem.Group, (ContactGroupItem)this.groupsBar1.SelectedGroupItem,true);
            else if ( this.groupsBar1.SelectedGroup != null )
                RemoveGroup(this.groupsBar1.SelectedGroup);
            else
                SMessageBox.Show(this, "Please select an item to remove ");
        }

        private void bmbAddContact_Click(object sender, System.EventArgs e)
        {
            this.bmbAddContact.Focus();
            // Adds a blank contact to the selected group and opens the contact editor on it.
            if ( this.groupsBar1.SelectedGroup != null )
                AddItem(this.groupsBar1.SelectedGroup);
            else
                SMessageBox.Show("Please Select a group ");
        }
        
        private void item_ShowProperties(System.Object sender, Renrero.Shared.GroupsBar.ShowPropertiesEventArgs e)
        {
            // Only Contact payloads are handled; the contact is written into the editor's already
            // bound ContactGroupItem, so an item must be bound beforehand.
            if ( e.Object is Contact )
            {
                this.contactSplitter.Open = true;
                this.SelectEditor(this.contactEditor);
                this.contactEditor.ContactGroupItem.Contact = (Contact)e.Object;
            }
        }

        /// <summary>
        /// Handles a contact dropped onto another contact item. A fresh ContactGroupItem for the
        /// same contact is inserted after AfterItem. Example: dragging a contact from one group
        /// onto item X in a second group that already lists it removes the old entry there, inserts
        /// the new one after X, opens that group and selects the new item.
        /// </summary>
        private void item_GroupsBarItemDragDrop(System.Object sender, DragEventArgs e)
        {
            Renrero.Shared.GroupsBar.GroupsBarDragObject gbdo = (Renrero.Shared.GroupsBar.GroupsBarDragObject)e.Data.GetData(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject));
            ContactGroupItem item = (ContactGroupItem)gbdo.Item;
            // A drop onto the dragged item itself changes nothing.
            if(gbdo.AfterItem != gbdo.Item)
                {
                    ContactGroupItem newContact = new ContactGroupItem(item.Contact);
                    // For All Contacts only the shown entry is removed, since the contact stays in
                    // the engine; for other groups DeleteGroupItem also removes the contact from
                    // the group's data before it is re-added.
                    if(((Group)gbdo.NewGroup.Group).Contains(item.Contact))
                        {
                            // if the item being dragged onto the group is already in the group
                            // delete it
                            if(gbdo.NewGroup is PermGroup)
                                gbdo.NewGroup.RemoveItemWithData(item.Contact);
                            else
                                this.DeleteGroupItem(gbdo.NewGroup,item.Contact);
                        }
                    this.AddItem(gbdo.NewGroup, newContact, ((ContactGroupItem)gbdo.AfterItem));
                    gbdo.NewGroup.Open = true;
                    this.groupsBar1.SelectedGroup = gbdo.NewGroup;
                    this.groupsBar1.SelectedGroupItem = newContact;
                }
        }

        /// <summary>
        /// Handles a contact dropped onto a group header: as item_GroupsBarItemDragDrop, but the
        /// new item is appended to the end of the target group and there is no check for a drop
        /// onto itself.
        /// </summary>
        private void group_GroupsBarItemDragDrop(System.Object sender, DragEventArgs e)
        {           
            Renrero.Shared.GroupsBar.GroupsBarDragObject gbdo = (Renrero.Shared.GroupsBar.GroupsBarDragObject)e.Data.GetData(typeof(Renrero.Shared.GroupsBar.GroupsBarDragObject));
            ContactGroupItem item = (ContactGroupItem)gbdo.Item;
            ContactGroupItem newContact = new ContactGroupItem(item.Contact);
            if(((Group)gbdo.NewGroup.Group).Contains(item.Contact))
                {
                    // if the item being dragged onto the group is already in the group
                    // delete it
                    if(gbdo.NewGroup is PermGroup)
                        gbdo.NewGroup.RemoveItemWithData(item.Contact);
                    else
                        this.DeleteGroupItem(gbdo.NewGroup,item.Contact);
                }
            this.AddItem(gbdo.NewGroup, newContact);
            gbdo.NewGroup.Open = true;
            this.groupsBar1.SelectedGroup = gbdo.NewGroup;
            this.groupsBar1.SelectedGroupItem = newContact;
        }
        
        private void group_ShowProperties(System.Object sender, Renrero.Shared.GroupsBar.ShowPropertiesEventArgs e)
        {
            // Only Group payloads are handled; the pane opens with the group editor bound to that
            // group.
            if ( e.Object is Group )
            {
                this.contactSplitter.Open = true;
                this.SelectEditor(this.groupEditor);
                this.groupEditor.Group = (Group)e.Object;
            }
        }

        private void OnGroupItemSelected(object sender,Renrero.Shared.GroupsBar.GroupsBarItemSelectedEventArgs e)
        {
            // always raise GroupItemSelected
           if(this.GroupItemSelected != null)
               GroupItemSelected(this,e);
            // The contact editor is shown for every item selection but only bound when the item is
            // a ContactGroupItem and the bar reports a selected item.
            this.SelectEditor(this.contactEditor);
            if ( e.Item is ContactGroupItem && this.groupsBar1.SelectedGroupItem != null)
                contactEditor.ContactGroupItem =(ContactGroupItem)groupsBar1.SelectedGroupItem;
            
            // A right-click style selection pops up the "Contacts" menu at the clicked point.
            if ( e.ShowMenu )
                ((PopupMenuTool)this.toolbarManager.Tools["Contacts"]).ShowPopup(e.Click);
        }

        private void OnGroupSelected(object sender,Renrero.Shared.GroupsBar.GroupSelectedEventArgs e)
        {
            // always raise GroupSelected
            if(this.GroupSelected != null)
                GroupSelected(this,e);
            // The group editor is bound to the model Group behind the bar group; e.Group.Group
            // must be a Group or the cast throws.
            this.SelectEditor(this.groupEditor);
            this.groupEditor.Group = (Group)e.Group.Group;
            // Shows the "Groups" popup at the point given by the event.
            if ( e.ShowMenu )
                ((PopupMenuTool)this.toolbarManager.Tools["Groups"]).ShowPopup(e.Where);
        }
        
        private void ContactsApp_Closing(object sender,System.ComponentModel.CancelEventArgs e)
        {
            // The user's close is cancelled: the window is hidden and kept alive so the single
            // instance can be shown again. A close with the owner or the program goes ahead.
            e.Cancel = ((FormClosingEventArgs)e).CloseReason == CloseReason.UserClosing;
            // CloseApp runs for every close reason, so data is saved and importer progress
            // finished whether the window is only hidden or really closing.
            this.CloseApp();
        }
        
        private void toolbarManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The keys match the ButtonTool keys created in InitializeComponent; a key not listed
            // here is ignored.
            switch(e.Tool.Key)
                {
                // Same as the Add Contact button, but without the focus change, so an open editor
                // is not made to save first.
                case "ContactAdd":
                    //add contact
                    if(this.groupsBar1.SelectedGroup != null)
                        AddItem(this.groupsBar1.SelectedGroup);
                    else
                        SMessageBox.Show(this, "Please Select a group");
                    break;
                // Deletes with a confirmation prompt; with no group or item selected nothing
                // happens and no message is shown.
                case "ContactDelete":
                    //delete contact
                    if(this.groupsBar1.SelectedGroup != null && this.groupsBar1.SelectedGroupItem != null)
                        this.DeleteGroupItem(this.groupsBar1.SelectedGroup, (ContactGroupItem )this.groupsBar1.SelectedGroupItem,true);
                    break;
                // Binds whatever item is selected, cast to ContactGroupItem.
                case "ContactProperties":
                    //edit contact
                    this.contactSplitter.Open = true;
                    this.SelectEditor(this.contactEditor);
                    contactEditor.ContactGroupItem =(ContactGroupItem)groupsBar1.SelectedGroupItem;
                    break;
                case "GroupAdd":
                    //add group
                    this.AddGroup();
                    break;
                // Does nothing without a selected group; RemoveGroup itself refuses All Contacts.
                case "GroupDelete":
                    //delete group
                    if(this.groupsBar1.SelectedGroup != null)
                        this.RemoveGroup(this.groupsBar1.SelectedGroup);
                    break;
                // Reads SelectedGroup.Group directly, so a group must be selected.
                case "GroupProperties":
                    //group properties
                    this.contactSplitter.Open = true;
                    this.SelectEditor(this.groupEditor);
                    this.groupEditor.Group = (Group)this.groupsBar1.SelectedGroup.Group;
                    break;
                // The Importers lookup works because LoadImporters keys each importer by its
                // ToString and EnableImporters enables the tool with the same key; the three
                // import tools start disabled and are enabled only for installed importers.
                case "OutlookImporter":
                    //outlook
                    Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.INFO, "import contacts from Outlook ");
                    this.AddImportedContacts((Importer) this.Importers["OutlookImporter"]);
                    break;
                case "OutlookExpressImporter":
                    //Outlook Express
                    Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.INFO, "import contacts from Outlook Express ");
                    this.AddImportedContacts((Importer)this.Importers["OutlookExpressImporter"]);
                    break;
                 case "MessengerImporter":
                    // MSN Messenger
                    Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.INFO, "import contacts from MSN Messenger ");
                    this.AddImportedContacts((Importer)this.Importers["MessengerImporter"]);
                    break;
                // Close raises FormClosing, where ContactsApp_Closing decides between hiding and
                // closing.
                case "Close":
                    this.Close();
                    break;
                }
                 
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// Focus leaving the contact editor is the point where its edits are written back to the
        /// engine and the bar.
        /// </summary>
        private void contactEditor_Leave(object sender, System.EventArgs e)
        {
            this.SaveContact();
                             
            
        }

        /// <summary>
        /// Mirrors the name being typed onto the selected bar entry as the user edits.
        /// </summary>
        private void contactEditor_DisplayNameChanged(object sender,Renrero.Shared.CalendarAgent.Contacts.DisplayNameChangedEventArgs e)
        {
            this.UpdateDisplayName(e.displayInfo);
        }

        /// <summary>
        /// Copies the edited group name back when the group editor loses focus.
        /// </summary>
        private void groupEditor_Leave(object sender, System.EventArgs e)
        {
            this.SaveGroup();
        }

        private void groupEditor_DisplayNameChanged(object sender,Renrero.Shared.CalendarAgent.Contacts.DisplayNameChangedEventArgs e)
        {
            this.UpdateDisplayName(e.displayInfo);
        }
        #endregion

        /// <summary>
        /// This method controls how the ContactManager app is made visible.
        /// </summary>
        public void ShowContactsApp()
        {
            // Shows the form before clearing Hidden and raising ContactsAppLaunched, so
            // subscribers see a visible window.
            this.Show();
            this.Hidden = false;
            if ( this.ContactsAppLaunched != null)
                this.ContactsAppLaunched(this,new EventArgs());
        }

        /// <summary>
        /// This method controls how the ContactManager is closed.
        /// </summary>
        public void CloseApp()
        {
            Log.WriteLine(LogLevel.INFO, "ContactsApp_Closing");
            // Hiding comes first; the form is not disposed, so Instance keeps returning it.
            this.Visible = false;
            // Focus returns to the owner, if any, once this window hides.
            if (this.Owner != null)
                this.Owner.Focus();
            this.Hidden = true;
            // Persists all groups and contacts through the engine on every hide or close.
            this.Save();
            // Any import still showing progress has its progress display finished, so no progress
            // window outlives the hidden form.
            foreach (Importer importer in Importers.Values)
            {
                if (importer.Progress != null)
                {
                    if (!importer.Progress.Finished)
                        importer.Progress.Finish();
                }
            }
           // Raised last, after the data has been saved.
           if (this.ContactsAppClosing != null)
               this.ContactsAppClosing(this,new EventArgs());
        }
        
        /// <summary>
        /// Returns a ContactList object containing all the selected objects if the user clicked
        /// on a group return all contacts inside that group if the user clicked on an item 
        /// return just that item
        /// </summary>
        /// <returns></returns>
        public ContactList GetAttendees()
        {
            ContactList outList = new ContactList();
            
            // A selected item takes precedence: only its contact is returned even when a group is
            // also selected; otherwise every address listed in the selected group is looked up in
            // the engine; with neither, the list is empty.
            if ( this.groupsBar1.SelectedGroupItem != null)
                outList.Add((Contact)this.groupsBar1.SelectedGroupItem.ItemData);
            else if ( this.groupsBar1.SelectedGroup != null)
            {
                foreach ( string email in this.groupsBar1.SelectedGroup.Group.Items)
                    outList.Add(ContactEngine.Instance.LookupContact(email));
            }
                
            return outList;
        }

        // this method creates an empty contact item.
        private ContactGroupItem CreateItem()
        {
            // A new Contact with no details; AddItem(GroupsBarGroup) adds it and opens the editor
            // on it.
            Contact c = new Contact();
            ContactGroupItem item = new ContactGroupItem(c);
            return item;
        }
       
        // this method deletes the Contact object from the passed in group and removes it
        // from the groupsBar
        public void DeleteGroupItem(GroupsBarGroup group, Contact c)
        {
            // Removes the contact from the group's model data first, then every shown entry
            // carrying it.
            group.Group.Remove(c);
            group.RemoveItemWithData(c);

        }

        // given a group and a group item this method will delete the contact item and remove
        // the item from the list. if the group does not contain the item it ignores the request
        public void DeleteGroupItem(GroupsBarGroup group, ContactGroupItem item ,bool displayMessage)
        {
            // The guard checks the bar's selection, not the passed item, so nothing happens unless
            // some item is selected.
            if(this.groupsBar1.SelectedGroupItem != null)
                {
                    // Starts as Yes, so with displayMessage false the deletion proceeds without
                    // asking.
                    DialogResult willDelete = DialogResult.Yes;
                    // Deleting from the permanent group deletes the contact itself; deleting from
                    // any other group only takes it out of that group.
                    if(group is PermGroup)
                        {
                            if(displayMessage)
                                willDelete = SMessageBox.Show(this, "Are you sure you would like to delete the selected contact?" ,"Confirm" ,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
                            if(willDelete == DialogResult.Yes)
                                {
                                    // BeginUpdate and EndUpdate batch the bar's redraws across the
                                    // removals below.
                                    this.groupsBar1.BeginUpdate();
                                    // Handlers are detached before the item leaves the bar, so it
                                    // can no longer call into this form.
                                    this.UnhookContact(item);
                                    // Entries in every group are removed before the engine deletes
                                    // the contact, so no group keeps showing it.
                                    this.RemoveFromGroups(item.Contact);
                                    ContactEngine.Instance.DeleteContact(item.Contact);
                                    
                                    group.RemoveItem(item);
                                    
                                    // The editor is cleared and selection moves to the group,
                                    // which then shows the group editor.
                                    contactEditor.ContactGroupItem = null;
                                    group.Select();
                                    
                                    this.SelectEditor(this.groupEditor);
                                    this.groupsBar1.EndUpdate();
                                
                                }
                        
                        }
                    else
                        {
                            if(displayMessage)
                                willDelete = SMessageBox.Show(this, "Are you sure you would like to remove the contact from this group?" ,"Confirm" ,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
                            if(willDelete == DialogResult.Yes)
                                {
                                    // Only this group's data and entry change; the contact stays
                                    // in the engine and in other groups.
                                    this.UnhookContact(item);
                                    group.Group.Remove(item.Contact);
                                    group.RemoveItem(item);
                                    
                                    contactEditor.ContactGroupItem=null;
                                    group.Select();
                                    this.SelectEditor(this.groupEditor);
                                }
                        }
                }
        }

        private void AddItem(GroupsBarGroup group)
        {
            // A null group is ignored.
            if ( group != null )
            {
                ContactGroupItem item = this.CreateItem();
                AddItem(group, item);
                // The new item is selected and the editor bound to it, so the user can type the
                // details at once; they are saved when the editor loses focus.
                item.Selected = true;
                this.contactSplitter.Open = true;
                this.contactEditor.ContactGroupItem = item;
                group.Open = true;
                this.SelectEditor(this.contactEditor);
            }   
        }

        private void AddItem(GroupsBarGroup group, ContactGroupItem item)
        {
            // The item is hooked before it is added, so its selection, property and drag-drop
            // events reach this form from the start.
            this.HookupContact(item);
            this.groupsBar1.AddItem(group,item);
        }

        private void AddItem(GroupsBarGroup group, ContactGroupItem item, ContactGroupItem afterItem)
        {
            // Same as the two-argument overload but inserts after afterItem instead of appending.
            HookupContact(item);
            this.groupsBar1.AddItem(group, item, afterItem);
        }

        private void AddGroup()
        {
            // create the new group
            Group tmp = new Group("Contact Group");
            // add it to the groups bar and the internal list
            AddGroup(new GroupsBarGroup(tmp));
        }

        private GroupsBarGroup AddGroup(GroupsBarGroup group)
        {
            // Order: handlers hooked, bar entry added, model group registered with ContactEngine,
            // then selected with the editor pane open. LoadAll also routes the engine's existing
            // groups through here, so each loaded group passes through ContactEngine.AddGroup as
            // well.
            this.HookUpGroup(group);
            this.groupsBar1.AddGroup(group);
            ContactEngine.Instance.AddGroup((Group)group.Group);
            group.Selected = true;
            this.contactSplitter.Open = true;
            this.groupEditor.Group = (Group)group.Group;
            SelectEditor(this.groupEditor);
            return group;
        }

        private void UpdateDisplayName(string displayInfo)
        {
            // A selected contact item takes precedence over the selected group, matching the
            // editor that raised the change.
            if ( this.groupsBar1.SelectedGroupItem != null && this.groupsBar1.SelectedGroupItem.ItemData is Contact)
                {
                    this.groupsBar1.SelectedGroupItem.LabelName = displayInfo;
                }
            else if ( this.groupsBar1.SelectedGroup != null && this.groupsBar1.SelectedGroup.Group is Group)
                {
                    this.groupsBar1.SelectedGroup.LabelName = displayInfo;
                }
        }

        // this method is a helper method that finds a contact item in all the groups and deletes it from
        // every group that contains the contact item passed in.
        private void RemoveFromGroups(Contact deleted)
        {
            // Removes every shown entry carrying the contact in all groups, batched in one update.
            this.groupsBar1.BeginUpdate();
            foreach ( GroupsBarGroup tmp in this.groupsBar1.Groups)
            {
                tmp.RemoveItemWithData(deleted);
            }
            this.groupsBar1.EndUpdate();
        }


        // returns the group item holding the contact, or null if the group does not contain it.
        private ContactGroupItem GroupContainsItemData(GroupsBarGroup gbg, Contact c)
        {
            // Linear scan using Contact.Equals; the first matching item is returned and entries
            // that are not ContactGroupItem are skipped.
            foreach (object obj in gbg.Items)
            {
                if (obj is ContactGroupItem)
                {
                    ContactGroupItem contactGroupItem = (ContactGroupItem)obj;
                    if (contactGroupItem.Contact.Equals(c) )
                    {
                        return contactGroupItem;
                        
                    }
                }
            }
            return null;
        }

        //This method add new imported items to All contacts group and the specific imported group
        private void AddNewImportedItems(GroupsBarGroup gbg)
        {

            // A null group is ignored; the whole pass runs inside one BeginUpdate and EndUpdate
            // batch.
            if (gbg != null)
            {
                this.groupsBar1.BeginUpdate();
                foreach (string email in ((Group)gbg.Group).EmailList)
                {
                    // Addresses with no matching contact in the engine are skipped.
                    Contact contact = ContactEngine.Instance.LookupContact(email);
                    // Contacts already shown in the group are skipped, so repeated imports do not
                    // duplicate entries. A contact new to the group also gets an entry in All
                    // Contacts unless it is already shown there.
                    if (contact != null && GroupContainsItemData(gbg,contact) == null)
                    {
                        // Two separate items are built because each bar entry needs its own
                        // ContactGroupItem, one for the group and one for All Contacts.
                        ContactGroupItem groupContact = new ContactGroupItem(contact);
                        ContactGroupItem allContact = new ContactGroupItem(contact);
                        this.AddItem(gbg, groupContact);
                        if (GroupContainsItemData(this.allContacts, contact) == null)
                            this.AddItem(this.allContacts, allContact);
                    }
                }
                this.groupsBar1.EndUpdate();

            }
        }


        // this method adds the selectionChanging and showproperties events for the item passed in.
        // this is necessary since the events are fired by the GroupsBarGroupItem class, and not the
        // GroupsBar class.
        private void HookupContact(ContactGroupItem item)
        {
            // Each item raises its own events, so every new item must be hooked here or its
            // selection and drag-drop are never seen.
            item.ItemSelected += new Renrero.Shared.GroupsBar.GroupsBarGroupItem.OnItemSelected(this.OnGroupItemSelected);
            item.ShowProperties += new Renrero.Shared.GroupsBar.GroupsBar.OnShowProperties(this.item_ShowProperties);
            item.GroupsBarItemDragDrop +=new GroupsBarItem.OnGroupsBarItemDragDrop(this.item_GroupsBarItemDragDrop);
            
        }       
        // this method remove the selectionChanging and showproperties events for the item passed in.
        // this is necessary since the events are fired by the GroupsBarGroupItem class, and not the
        // GroupsBar class.
        private void UnhookContact(ContactGroupItem item)
        {
            // Removing with a new delegate works because delegates compare equal when they share
            // target and method.
            item.ItemSelected -= new Renrero.Shared.GroupsBar.GroupsBarGroupItem.OnItemSelected(this.OnGroupItemSelected);
            item.ShowProperties -= new Renrero.Shared.GroupsBar.GroupsBar.OnShowProperties(this.item_ShowProperties);
            item.GroupsBarItemDragDrop -=new GroupsBarItem.OnGroupsBarItemDragDrop(this.item_GroupsBarItemDragDrop);
            
        }

        // this method adds the selectionChanging and showproperties events for the group and item
        // passed in.
        // this is necessary since the events are fired by the GroupsBarGroupItem class inside the
        // group, and not the GroupsBar class.
        private void HookUpGroup(GroupsBarGroup group)
        {
            // Only groups whose model is a Group are hooked.
            if ( group.Group is Group )
            {
                // Have to subscribe manually to each event for each contact group and contact item
                group.GroupSelected += new GroupsBarGroup.OnGroupSelected(this.OnGroupSelected);
                group.ShowProperties +=new Renrero.Shared.GroupsBar.GroupsBar.OnShowProperties(this.group_ShowProperties);
                group.GroupsBarItemDragDrop +=new GroupsBarItem.OnGroupsBarItemDragDrop(this.group_GroupsBarItemDragDrop);
            }
            
        }

        // this method removed the selectionChanging and showproperties events for the group and item
        // passed in.
        // this is necessary since the events are fired by the GroupsBarGroupItem class inside the
        // group, and not the GroupsBar class.
        private void UnhookGroup(GroupsBarGroup group)
        {
            // Mirrors HookUpGroup; called before a group leaves the bar.
            if (group.Group is Group)
            {
                // Have to unsubscribe manually from each event for each contact group and contact item
                group.GroupSelected -= new GroupsBarGroup.OnGroupSelected(this.OnGroupSelected);
                group.ShowProperties -= new Renrero.Shared.GroupsBar.GroupsBar.OnShowProperties(this.group_ShowProperties);
                group.GroupsBarItemDragDrop -= new GroupsBarItem.OnGroupsBarItemDragDrop(this.group_GroupsBarItemDragDrop);
            }

        }


        private void RemoveGroup(GroupsBarGroup group)
        {
            // The permanent group is refused with a message; any other group is unhooked, removed
            // from the bar and from the engine, and selection falls back to All Contacts with the
            // group editor bound to it.
            if(!(group is PermGroup))
                {
                    this.UnhookGroup(group);
                    groupsBar1.RemoveGroup(group);
                    ContactEngine.Instance.RemoveGroup((Group)group.Group);
                    allContacts.Select();
                    groupEditor.Group = (Group)allContacts.Group;
                }
            else
                {
                    SMessageBox.Show(this ,"The All Contacts group cannot be removed ");
                }

        }

        private void SaveGroup()
        {
            // Only writes when the editor reports a change and is bound to a group; only the name
            // is copied.
            if (groupEditor.Changed && groupEditor.Group != null)
                {
                    groupEditor.Group.Name = groupEditor.GroupName;
                }
        }
      
        private	void SaveContact()
        {
            if (contactEditor.Changed)
            {
                // Example: a new contact in a custom group starts with an empty displayed email;
                // the user types an address, so the email differs, isUpdate stays false, a copy
                // carrying the address replaces the old contact, it joins the group in the engine
                // and a new entry is appended to All Contacts.
                if (contactEditor.ContactGroupItem.Contact != null)
                {
                    Contact contactToReplace = contactEditor.ContactGroupItem.Contact;
                    Contact updated = null;
                    bool isUpdate = false;
                    // A changed email is handled by building a copy of the contact and replacing
                    // the old one in the engine's groups and in All Contacts, then deleting the
                    // old one; isUpdate is true only when the old email was not empty.
                    if (contactEditor.Email != contactToReplace.DisplayedEmail)
                    {
                        if (contactToReplace.DisplayedEmail != "")
                            isUpdate = true;
                        updated = new Contact(contactToReplace);
                        updated.DisplayedEmail = contactEditor.Email;
                        ContactEngine.Instance.UpdateGroups(contactToReplace, updated);
                        this.allContacts.Group.Remove(contactToReplace);
                        this.allContacts.Group.Add(updated);
                        ContactEngine.Instance.DeleteContact(contactToReplace);
                        // Looked up after the old contact is deleted: if a contact already holds
                        // the new address its Saved flag is carried over, otherwise the copy
                        // counts as unsaved.
                        Contact existingContact = ContactEngine.Instance.LookupContact(contactEditor.Email);
                        if (existingContact != null)
                            updated.Saved = existingContact.Saved;
                        else
                            updated.Saved = false;

                    }
                    else
                    {
                        updated = contactToReplace;
                        isUpdate = true;
                    }

                    // Names are copied onto the copy, or onto the original when the email did not
                    // change.
                    updated.FirstName = contactEditor.FirstName;
                    updated.LastName = contactEditor.LastName;


                    GroupsBarGroup currentGroup = groupsBar1.SelectedGroup;
                    // In All Contacts the contact is only added to the engine; in any other group
                    // it is added to that group too.
                    if (currentGroup is PermGroup)
                    {
                        ContactEngine.Instance.AddContact(updated);
                    }
                    else
                    {
                        ContactEngine.Instance.AddContactToGroup((Group)currentGroup.Group, updated);
                        // A contact just created in another group also gets an entry in All
                        // Contacts, which an update does not need because one already exists
                        // there.
                        if (!isUpdate)
                            this.AddItem(this.allContacts, new ContactGroupItem(updated));
                    }
                    // The editor's item takes the new image first, then every other entry still
                    // carrying the old contact is switched over.
                    contactEditor.ContactGroupItem.UpdateContact(updated);
                    UpdateGroups(contactToReplace, updated);
                }

            }
           
        }
        
        // This method takes an updated contact and replaces all the contacts in the groups that previously
        // referenced the old image of the contact and is now acknowledges the updated image.
        private void UpdateGroups(Contact old, Contact update)
        {
            // Only the first entry per group that matches the old contact is updated, inside one
            // batched bar update.
            this.groupsBar1.BeginUpdate();
            foreach (GroupsBarGroup gbg in this.groupsBar1.Groups)
            {
                ContactGroupItem cgi = GroupContainsItemData(gbg, old);
                if(cgi != null)
                  cgi.UpdateContact(update);
            }
            this.groupsBar1.EndUpdate();

        }

        // saves the current groups and contacts to the calendar beans database
        public void Save()
        {
            // Persists everything held by the engine; called on every hide or close by CloseApp.
            ContactEngine.Instance.SaveAll();
        }

        // asynchronously imports a set of contacts.
        public void AddImportedContacts(Importer importer)
        {
            // The progress form is shown before the import starts and handed to the importer;
            // OnComplete is the callback, and this method returns without waiting.
            CalendarAgent.Calendars.Wizards.PublishingForm progressDisplay = new CalendarAgent.Calendars.Wizards.PublishingForm("Importing Contacts","", false, true);
            progressDisplay.Show();
            importer.BeginImport(new Importer.FinishedImportingDelegate(OnComplete), progressDisplay);
        }


		// this method is called by the importer when the import is complete 
        private void OnComplete(FinishedImportingEventArgs e)
        {
            // Called by the importer when it finishes, possibly on another thread.
            Log.WriteLine(LogLevel.INFO, "in OnComplete");
            object[] args = new object[] { e };
            // Control.Invoke runs CompleteImport on the form's UI thread and blocks the caller
            // until it returns, so bar and engine changes happen on the UI thread.
            this.Invoke(new Importer.FinishedImportingDelegate(CompleteImport), args);
        }

		// continues processing on the main thread after the above method returns
        private void CompleteImport(FinishedImportingEventArgs e)
        {
            try
            {
                Importer importer = e.Importer;
                bool overwriteConfirmed = false;

                // add every imported contact, asking once before existing contacts are overwritten
                foreach (ImportedContact ic in importer.ContactList)
                {
                    Contact contact = (Contact)ic;
                    Contact existingContact = ContactEngine.Instance.LookupContact(contact.Email);
                    if (existingContact != null)
                    {
                        // Existing contacts marked deleted are overwritten without asking and do
                        // not count as a confirmation.
                        if (!overwriteConfirmed && !existingContact.Deleted)
                        {
                            DialogResult result = SMessageBox.Show("Existing contacts with this email address will be overwritten with the imported contact ", "Information", MessageBoxButtons.OKCancel);
                            if (result == DialogResult.Cancel)
                                break;
                            overwriteConfirmed = true;
                        }
                        // The existing contact's Saved flag is carried over, and bar entries
                        // showing it switch to the imported data.
                        contact.Saved = existingContact.Saved;
                        UpdateGroups(existingContact, contact);
                    }
                    ContactEngine.Instance.AddContact(contact);
                    if (importer.Group != null)
                        importer.Group.Add(contact);
                }

                // Only a group that ended up with items is shown: a matching group already on the
                // bar gets the importer's model group, otherwise a new one is added; then only
                // contacts not yet shown are appended.
                if (importer.Group != null && importer.Group.Items.Count > 0)
                {
                    GroupsBarGroup newGroup = groupsBar1.ContainsGroup(importer.Group);
                    if (newGroup == null)
                    {
                        newGroup = new GroupsBarGroup(importer.Group);
                        this.AddGroup(newGroup);
                    }
                    else 
                    {
                        newGroup.Group = importer.Group;
                    }
                    this.AddNewImportedItems(newGroup);
                    newGroup.Open = true;
                    newGroup.Selected = true;
                }
                else if (!importer.Progress.Finished)
                {
                    SMessageBox.Show("No Contacts found for " + importer.DisplayName);
                }
                // The imported list is cleared so a later run on the same importer starts empty.
                importer.ContactList.Clear();
                importer.Progress.Finish();
            }
            catch (System.Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, " exception while completing contact import " + ex.Message);
                SMessageBox.Show(this, "Error ocurred while importing contacts from " + e.Importer.DisplayName);
                e.Importer.Progress.Finish();
            }
        }


        // loads all the importers in the Importers subdirectory
        // parses the directory for any files that end with importer.dll
        // loads them, gets the type by calling getType(),
        // calls toString on a new instance of the Importer Type, and adds it to
        // the hashtable of importers, with the toString as the key
        private void LoadImporters(Hashtable Importers)
        {
            // Only files ending in "Importer.dll" are scanned; if the directory cannot be read the
            // exception reaches EnableImporters' catch and no importer is loaded.
            String[] dlls = Directory.GetFiles(Renrero.Shared.Utilities.Constants.ImporterDllLocation, "*Importer.dll");
            foreach (String dll in dlls)
            {
                // The outer catch skips an assembly that fails to load or list its types; the
                // inner catch skips a single type, so one bad importer does not block the others.
                try
                {
                    Assembly assembly = Assembly.LoadFrom(dll);
                    foreach (Type type in assembly.GetTypes())
                    {
                        try
                        {
                            // Only strict subclasses of Importer are taken; each needs a
                            // parameterless constructor for CreateInstance.
                            if (type.IsSubclassOf(typeof(Importer)))
                            {
                                Importer importer = (Importer)Activator.CreateInstance(type);
                                MethodInfo toStringMethod = type.GetMethod("ToString");
                                // The ToString result becomes the table key and must equal the key
                                // of a toolbar tool for EnableImporters and the menu to find it.
                                string typeString = (string)toStringMethod.Invoke(importer, null);
                                System.Reflection.PropertyInfo displayNameProperty = type.GetProperty("DisplayName");
                                System.Reflection.MethodInfo displayNameMethod = displayNameProperty.GetGetMethod();
                                string displayName = (string)displayNameMethod.Invoke(importer, null);
                                // An engine group with the importer's display name is reused, so
                                // repeated imports fill the same group; otherwise a new
                                // unregistered Group is made.
                                importer.Group = ContactEngine.Instance.GetGroup(displayName);
                                if (importer.Group == null)
                                    importer.Group = new Group(displayName);
                                // Hashtable.Add throws on a duplicate key, so a second importer
                                // with the same ToString is logged as a warning and the first
                                // stays.
                                Importers.Add(typeString, importer);
                                Log.WriteLine(LogLevel.INFO, " Importer " + typeString + " successfully loaded ");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Log.WriteLine(LogLevel.WARN, "error invoking tostring method for importer: " + ex.Message);
                        }


                    }
                }
                catch (System.Exception ex)
                {
                    Log.WriteLine(LogLevel.WARN, " could not load dll " + dll + ": " + ex.Message);
                }

            }
        }

        private void EnableImporters()
        {
            try
            {
                // Load the importers from their assemblies
                LoadImporters(Importers);

                foreach (object importerObject in Importers.Values)
                {
                    Type importerType = importerObject.GetType();
                    if (importerType.IsSubclassOf(typeof(Importer)))
                    {
                        Importer importer = (Importer)importerObject;
                        // Installed importers get their tool enabled and the others disabled; the
                        // tools start disabled in InitializeComponent.
                        if (importer.IsInstalled())
                            this.toolbarManager.Tools[importer.ToString()].SharedProps.Enabled = true;
                        else
                            this.toolbarManager.Tools[importer.ToString()].SharedProps.Enabled = false;

                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any exception stops the loop, leaving the remaining tools as they were, and is
                // only logged.
                Log.WriteLine(LogLevel.ERROR, "Error enabling importers " + ex.Message);
            }
        }

        // loads all the contacts and groups in the contact engine, and can be used whenever
        // one wants to reload the contents of its display.
        public void LoadAll()
        {
            try
            {
                // Each engine group is added through AddGroup and opened; its string entries are
                // looked up as contacts, and entries with no match are logged and skipped.
                foreach (Group group in ContactEngine.Instance.AllGroups)
                {
                    GroupsBarGroup gbg = new GroupsBarGroup(group);
                    AddGroup(gbg);
                    gbg.Open = true;
                    foreach (object groupObject in group.Items)
                    {
                        if (groupObject is string)
                        {
                            Contact contact = ContactEngine.Instance.LookupContact((string)groupObject);
                            if (contact != null)
                            {
                                ContactGroupItem cgi = new ContactGroupItem(contact);
                                this.AddItem(gbg, cgi);
                            }
                            else
                                Log.WriteLine(LogLevel.ERROR, " Contact Lookup returned null ");
                        }
                    }
                }
                // All Contacts is filled last from every contact in the engine, skipping those
                // marked deleted.
                foreach (Contact c in ContactEngine.Instance.AllContacts)
                {
                    if(!c.Deleted)
                    {
                        ContactGroupItem cgi = new ContactGroupItem(c);
                        this.AddItem(allContacts, cgi);
                    }
                }
                allContacts.Open = true;
                
                
            }
            catch (System.Exception ex)
            {
                // A failure part way leaves whatever was already added on the bar and is only
                // logged.
                Log.WriteLine(LogLevel.ERROR, " error loading contacts in contact Manager " + ex.Message);
            }
        }

        private void SelectEditor(Editor editor)
        {
        	
            // Anything other than contactEditor selects the group editor; the shown editor also
            // takes focus.
            if(editor == this.contactEditor)
                {
                    this.contactEditor.Visible = true;
                    this.groupEditor.Visible = false;
                    this.contactEditor.Focus();
                }
            else
                {
                    this.contactEditor.Visible=false;
                    this.groupEditor.Visible = true;
                    this.groupEditor.Focus();
                }
        }

        private void contactEditor_ContactEditorEmailLeave(object sender, ContactEditorEmailLeaveEventArgs e)
        {
        	// determine what the email validity was, take an appropriate action.
			// always display a message to user corresponding to bad email.
			// if the email cannot be displayed, delete the contact item,
			// otherwise update the 'contactGroupItem' so that it shows an updated image now.
            if(e.BadItemState.Equals(Renrero.Shared.CalendarAgent.Contacts.ContactEditor.BadItemState.BadEmail))
                {
                    // Writes the rejected address to the console.
                    System.Console.WriteLine("DEBUG: bad email: " + contactEditor.ContactGroupItem.Contact.DisplayedEmail);
                    // A bad address that can still be displayed only triggers a warning and a
                    // refresh of the item; otherwise the contact is deleted through All Contacts
                    // without a prompt, removing it from the engine and every group.
                    if(contactEditor.ContactGroupItem.Contact.IsEmailDisplayable)
                        { 
                            SMessageBox.Show(" invalid email address ");
                            contactEditor.ContactGroupItem.UpdateItem();
                        }
                    else
                        {
                            SMessageBox.Show(" invalid email address, item will be deleted ");
                            // DeleteGroupItem only acts while the bar has a selected item.
                            this.DeleteGroupItem(this.allContacts, this.contactEditor.ContactGroupItem, false);
                            contactEditor.ContactGroupItem = null;
                        }
                }
            else if(e.BadItemState.Equals(Renrero.Shared.CalendarAgent.Contacts.ContactEditor.BadItemState.ExistingEmail))
                {
                    // The same two outcomes for an address that already belongs to another
                    // contact, whose description is included in the message.
                    if(contactEditor.ContactGroupItem.Contact.IsEmailDisplayable)
                        { 
                            SMessageBox.Show(" this email address already belongs to " + e.ContactString);
                            contactEditor.ContactGroupItem.UpdateItem();
                        }
                    else
                        {
                            SMessageBox.Show(" this email address already belongs to " + e.ContactString + " item will be deleted ");
                            this.DeleteGroupItem(this.allContacts, this.contactEditor.ContactGroupItem, false);
                            contactEditor.ContactGroupItem = null;
                        }
                }
        }

        private void groupsBar1_Click(object sender, System.EventArgs e)
        {
            groupsBar1.Focus();
            // A click on the bar itself, rather than on an item or group, selects All Contacts.
            allContacts.Selected = true;
            this.groupsBar1.SelectedGroup = allContacts;
        }

    }
}
