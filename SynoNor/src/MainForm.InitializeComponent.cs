/*
 * Builds the main window's menus, calendar panes, buttons, timers and print setup, and wires their
 * events to form handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using Renrero.Shared;

using Infragistics.Win.UltraWinSchedule;

using Renrero.Shared.CalendarAgent.CalendarBar;
using SynoNor.Components;
using SynoNor.Properties;

namespace SynoNor
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region General
		/// <summary>
		/// Layout stays suspended until all controls are added and configured.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.OptionSet _OptionSet_0 = new Infragistics.Win.UltraWinToolbars.OptionSet("ViewOptionSet");
			Infragistics.Win.UltraWinToolbars.UltraToolbar _UltraToolbar_0 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainMenu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_0 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Groups");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Calendars");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Events");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewMenu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ToolsMenu");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
			Infragistics.Win.Appearance _Appearance_1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_2 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_0 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Subscribe");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FileExit");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ViewMenu");
			Infragistics.Win.Appearance _Appearance_3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SearchAdvanced");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewResults");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Calendar Views");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Online Content");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AppointmentProperties");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewResults");
			Infragistics.Win.Appearance _Appearance_5 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FileExit");
			Infragistics.Win.Appearance _Appearance_6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preferences");
			Infragistics.Win.Appearance _Appearance_7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_8 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Import");
			Infragistics.Win.Appearance _Appearance_9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Help");
			Infragistics.Win.Appearance _Appearance_10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_11 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpOnline");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Upgrade");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpAbout");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpContents");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpIndex");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpOnline");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("HelpAbout");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
			Infragistics.Win.Appearance _Appearance_12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCut");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCopy");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditPaste");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditUndo");
			Infragistics.Win.Appearance _Appearance_14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditRedo");
			Infragistics.Win.Appearance _Appearance_15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCut");
			Infragistics.Win.Appearance _Appearance_16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditCopy");
			Infragistics.Win.Appearance _Appearance_17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EditPaste");
			Infragistics.Win.Appearance _Appearance_18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Calendar Day");
			Infragistics.Win.Appearance _Appearance_19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewAppointment");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_14 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ToolsMenu");
			Infragistics.Win.Appearance _Appearance_21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_23 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_15 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ToolsSync");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Preferences");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ICalParserTester");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsDetails");
			Infragistics.Win.Appearance _Appearance_24 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsUpdate");
			Infragistics.Win.Appearance _Appearance_25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_16 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("ToolsSync");
			Infragistics.Win.Appearance _Appearance_27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_28 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsSyncPalm");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsSyncPalm");
			Infragistics.Win.Appearance _Appearance_29 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsPublish");
			Infragistics.Win.Appearance _Appearance_30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_31 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Subscribe");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewAppointment");
			Infragistics.Win.Appearance _Appearance_32 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_17 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AppointmentMenu");
			Infragistics.Win.Appearance _Appearance_33 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_34 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AppointmentDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AppointmentProperties");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AppointmentDelete");
			Infragistics.Win.Appearance _Appearance_35 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("AppointmentProperties");
			Infragistics.Win.Appearance _Appearance_36 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _StateButtonTool_0 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewHomepage","");
			Infragistics.Win.Appearance _Appearance_37 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _StateButtonTool_1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewWebfind","");
			Infragistics.Win.Appearance _Appearance_38 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MyTestSave");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Upgrade");
			Infragistics.Win.Appearance _Appearance_39 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ICalParserTester");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SearchAdvanced");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_18 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("spacer");
			Infragistics.Win.Appearance _Appearance_40 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewCommunity");
			Infragistics.Win.Appearance _Appearance_41 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewToday");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewDay");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_50 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewWorkweek");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewWeek");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_52 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewMonth");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_19 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Calendar Views");
			Infragistics.Win.Appearance _Appearance_42 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_43 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_53 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewToday");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_54 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewDay");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_55 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewWorkweek");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_56 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewWeek");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_57 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewMonth");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_20 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Online Content");
			Infragistics.Win.Appearance _Appearance_44 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_45 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool _StateButtonTool_2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewHomepage","");
			Infragistics.Win.UltraWinToolbars.StateButtonTool _StateButtonTool_3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ViewWebfind","");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_58 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ViewCommunity");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_21 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Groups");
			Infragistics.Win.Appearance _Appearance_46 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_47 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_59 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_22 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Calendars");
			Infragistics.Win.Appearance _Appearance_48 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_49 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_60 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarAdd");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_61 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublish");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublishSecure");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsUpdate");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_64 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ToolsPublish");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool _PopupMenuTool_23 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Events");
			Infragistics.Win.Appearance _Appearance_50 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_51 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_65 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EventAdd");
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_66 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GroupAdd");
			Infragistics.Win.Appearance _Appearance_52 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_67 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarAdd");
			Infragistics.Win.Appearance _Appearance_53 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_68 = new Infragistics.Win.UltraWinToolbars.ButtonTool("EventAdd");
			Infragistics.Win.Appearance _Appearance_54 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_69 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublish");
			Infragistics.Win.Appearance _Appearance_55 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool _ButtonTool_70 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CalendarPublishSecure");
			Infragistics.Win.Appearance _Appearance_56 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance _Appearance_57 = new Infragistics.Win.Appearance();
			this.calendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook();
			this.toolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._MainForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.importDialog = new System.Windows.Forms.OpenFileDialog();
			this.calendarTabs1 = new CalendarTabs();
			this.browser = new Renrero.Shared.BrowserComponent();
			this.properties = new SynoNor.Properties.Properties();
			this.innerGuts = new System.Windows.Forms.Panel();
			this.smartSplitter = new Renrero.Shared.Controls.SmartSplitter();
			this.calPanel = new System.Windows.Forms.Panel();
			this.calToolbarPanel = new System.Windows.Forms.Panel();
			this.btnPublishSecure = new Renrero.Shared.BitmapButton();
			this.btnPublish = new Renrero.Shared.BitmapButton();
			this.btnUpdateSubscribed = new Renrero.Shared.BitmapButton();
			this.btnAddCal = new Renrero.Shared.BitmapButton();
			this.btnAddGroup = new Renrero.Shared.BitmapButton();
			this.btnSubscribe = new Renrero.Shared.BitmapButton();
			this.zoomInButton = new System.Windows.Forms.Button();
			this.zoomLabel = new System.Windows.Forms.Label();
			this.zoomOutButton = new System.Windows.Forms.Button();
			this.searchSplitPanel = new System.Windows.Forms.Panel();
			this.tlvSearchResults = new System.Windows.Forms.TreeListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chCalendar = new System.Windows.Forms.ColumnHeader();
			this.chStartDate = new System.Windows.Forms.ColumnHeader();
			this.chText = new System.Windows.Forms.ColumnHeader();
			this.searchResultsImages = new System.Windows.Forms.ImageList(this.components);
			this.searchSplitter = new Renrero.Shared.Controls.SmartSplitter();
			this.calViewPanel = new System.Windows.Forms.Panel();
			this.paneDay = new Infragistics.Win.UltraWinSchedule.UltraDayView();
			this.paneMonth = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
			this.paneWeek = new Infragistics.Win.UltraWinSchedule.UltraWeekView();
			this.calendarTool = new CalendarTool();
			this.buddy = new Renrero.Shared.Controls.SmartSplitterBuddy();
			this.toolbar = new System.Windows.Forms.Panel();
			this.thinToolbarLine = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnViewMonth = new Renrero.Shared.BitmapToggleButton();
			this.btnViewWeek = new Renrero.Shared.BitmapToggleButton();
			this.btnViewWorkWeek = new Renrero.Shared.BitmapToggleButton();
			this.btnViewDay = new Renrero.Shared.BitmapToggleButton();
			this.btnSearch = new Renrero.Shared.BitmapButton();
			this.searchTextBox = new Renrero.Shared.TextBox();
			this.btnToday = new Renrero.Shared.BitmapButton();
			this.btnNewAppt = new Renrero.Shared.BitmapButton();
			this.squishy = new System.Windows.Forms.TrackBar();
			this.calendarTitle1 = new CalendarTitle();
			this.theGuts = new System.Windows.Forms.Panel();
			this.toolBarToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnCommunity = new Renrero.Shared.BitmapButton();
			this.btnHomepage = new Renrero.Shared.BitmapButton();
			this.btnSearchWeb = new Renrero.Shared.BitmapButton();
			this.timerSubscribe = new System.Windows.Forms.Timer(this.components);
			this.homepagePanel = new System.Windows.Forms.Panel();
			this.topSpacerPanel = new System.Windows.Forms.Panel();
			this.topthinline = new System.Windows.Forms.Panel();
			this.helpLabel = new System.Windows.Forms.Label();
			this.printDocListView = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.timerSave = new System.Windows.Forms.Timer(this.components);
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.hackPanel = new System.Windows.Forms.Panel();
			this.timerPalmMsg = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).BeginInit();
			this.innerGuts.SuspendLayout();
			this.calPanel.SuspendLayout();
			this.calToolbarPanel.SuspendLayout();
			this.searchSplitPanel.SuspendLayout();
			this.calViewPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.paneDay)).BeginInit();
			this.toolbar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.squishy)).BeginInit();
			this.theGuts.SuspendLayout();
			this.homepagePanel.SuspendLayout();
			this.topSpacerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolbarManager
			// 
			this.toolbarManager.DockWithinContainer = this;
			this.toolbarManager.LockToolbars = true;
			_OptionSet_0.AllowAllUp = false;
			this.toolbarManager.OptionSets.Add(_OptionSet_0);
			this.toolbarManager.ShowFullMenusDelay = 500;
			this.toolbarManager.ShowMenuShadows = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarManager.ShowQuickCustomizeButton = false;
			_UltraToolbar_0.DockedColumn = 0;
			_UltraToolbar_0.DockedRow = 0;
			_UltraToolbar_0.IsMainMenuBar = true;
			_UltraToolbar_0.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			_UltraToolbar_0.Text = "MainMenu";
			_UltraToolbar_0.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _PopupMenuTool_0,
            _PopupMenuTool_1,
            _PopupMenuTool_2,
            _PopupMenuTool_3,
            _PopupMenuTool_4,
            _PopupMenuTool_5,
            _PopupMenuTool_6});
			this.toolbarManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _UltraToolbar_0});
			this.toolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_Appearance_1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_7.Settings.HotTrackAppearance = _Appearance_1;
			_Appearance_2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
			_Appearance_2.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_7.Settings.IconAreaAppearance = _Appearance_2;
			_PopupMenuTool_7.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_7.SharedProps.Caption = "File";
			_PopupMenuTool_7.SharedProps.Category = "MainMenu";
			_ButtonTool_0.InstanceProps.IsFirstInGroup = true;
			_ButtonTool_2.InstanceProps.IsFirstInGroup = true;
			_ButtonTool_4.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_0,
            _ButtonTool_1,
            _ButtonTool_2,
            _ButtonTool_3,
            _ButtonTool_4});
			_Appearance_3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_8.Settings.HotTrackAppearance = _Appearance_3;
			_Appearance_4.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance4.ImageBackground")));
			_Appearance_4.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_8.Settings.IconAreaAppearance = _Appearance_4;
			_PopupMenuTool_8.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_8.SharedProps.Caption = "View";
			_PopupMenuTool_8.SharedProps.Category = "View";
			_ButtonTool_5.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_9.InstanceProps.IsFirstInGroup = true;
			_ButtonTool_7.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_5,
            _ButtonTool_6,
            _PopupMenuTool_9,
            _PopupMenuTool_10,
            _ButtonTool_7});
			_Appearance_5.Image = resources.GetObject("appearance5.Image");
			_ButtonTool_8.SharedProps.AppearancesSmall.Appearance = _Appearance_5;
			_ButtonTool_8.SharedProps.Caption = "Search Results";
			_ButtonTool_8.SharedProps.Category = "View";
			_Appearance_6.Image = resources.GetObject("appearance6.Image");
			_ButtonTool_9.SharedProps.AppearancesSmall.Appearance = _Appearance_6;
			_ButtonTool_9.SharedProps.Caption = "E&xit";
			_ButtonTool_9.SharedProps.Category = "File";
			_Appearance_7.Image = resources.GetObject("appearance7.Image");
			_ButtonTool_10.SharedProps.AppearancesLarge.Appearance = _Appearance_7;
			_Appearance_8.Image = resources.GetObject("appearance8.Image");
			_ButtonTool_10.SharedProps.AppearancesSmall.Appearance = _Appearance_8;
			_ButtonTool_10.SharedProps.Caption = "&Options...";
			_ButtonTool_10.SharedProps.Category = "Tools";
			_ButtonTool_10.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			_Appearance_9.Image = resources.GetObject("appearance9.Image");
			_ButtonTool_11.SharedProps.AppearancesSmall.Appearance = _Appearance_9;
			_ButtonTool_11.SharedProps.Caption = "&Import...";
			_ButtonTool_11.SharedProps.Category = "File";
			_ButtonTool_11.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
			_Appearance_10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_11.Settings.HotTrackAppearance = _Appearance_10;
			_Appearance_11.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance11.ImageBackground")));
			_Appearance_11.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_11.Settings.IconAreaAppearance = _Appearance_11;
			_PopupMenuTool_11.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_11.SharedProps.Caption = "&Help";
			_PopupMenuTool_11.SharedProps.Category = "Help";
			_ButtonTool_12.InstanceProps.IsFirstInGroup = true;
			_ButtonTool_14.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_12,
            _ButtonTool_13,
            _ButtonTool_14});
			_ButtonTool_15.SharedProps.Caption = "&Contents";
			_ButtonTool_15.SharedProps.Category = "Help";
			_ButtonTool_16.SharedProps.Caption = "&Index";
			_ButtonTool_16.SharedProps.Category = "Help";
			_ButtonTool_17.SharedProps.Caption = "Online Help";
			_ButtonTool_17.SharedProps.Category = "Help";
			_ButtonTool_17.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F1;
			_ButtonTool_18.SharedProps.Caption = "&About";
			_ButtonTool_18.SharedProps.Category = "Help";
			_ButtonTool_18.SharedProps.Shortcut = System.Windows.Forms.Shortcut.AltF1;
			_Appearance_12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_12.Settings.HotTrackAppearance = _Appearance_12;
			_Appearance_13.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance13.ImageBackground")));
			_Appearance_13.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_12.Settings.IconAreaAppearance = _Appearance_13;
			_PopupMenuTool_12.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_12.SharedProps.Caption = "&Edit";
			_PopupMenuTool_12.SharedProps.Category = "Edit";
			_ButtonTool_19.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_19,
            _ButtonTool_20,
            _ButtonTool_21});
			_Appearance_14.Image = resources.GetObject("appearance14.Image");
			_ButtonTool_22.SharedProps.AppearancesSmall.Appearance = _Appearance_14;
			_ButtonTool_22.SharedProps.Caption = "Undo";
			_ButtonTool_22.SharedProps.Category = "Edit";
			_ButtonTool_22.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			_Appearance_15.Image = resources.GetObject("appearance15.Image");
			_ButtonTool_23.SharedProps.AppearancesSmall.Appearance = _Appearance_15;
			_ButtonTool_23.SharedProps.Caption = "Redo";
			_ButtonTool_23.SharedProps.Category = "Edit";
			_ButtonTool_23.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftZ;
			_Appearance_16.Image = resources.GetObject("appearance16.Image");
			_ButtonTool_24.SharedProps.AppearancesSmall.Appearance = _Appearance_16;
			_ButtonTool_24.SharedProps.Caption = "Cut";
			_ButtonTool_24.SharedProps.Category = "Edit";
			_ButtonTool_24.SharedProps.Enabled = false;
			_ButtonTool_24.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			_Appearance_17.Image = resources.GetObject("appearance17.Image");
			_ButtonTool_25.SharedProps.AppearancesSmall.Appearance = _Appearance_17;
			_ButtonTool_25.SharedProps.Caption = "Copy";
			_ButtonTool_25.SharedProps.Category = "Edit";
			_ButtonTool_25.SharedProps.Enabled = false;
			_ButtonTool_25.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			_Appearance_18.Image = resources.GetObject("appearance18.Image");
			_ButtonTool_26.SharedProps.AppearancesSmall.Appearance = _Appearance_18;
			_ButtonTool_26.SharedProps.Caption = "Paste";
			_ButtonTool_26.SharedProps.Category = "Edit";
			_ButtonTool_26.SharedProps.Enabled = false;
			_ButtonTool_26.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			_Appearance_19.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_13.Settings.HotTrackAppearance = _Appearance_19;
			_Appearance_20.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance20.ImageBackground")));
			_Appearance_20.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_13.Settings.IconAreaAppearance = _Appearance_20;
			_PopupMenuTool_13.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_13.SharedProps.Caption = "Calendar Day Menu";
			_PopupMenuTool_13.SharedProps.Category = "CalendarDay";
			_ButtonTool_27.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_13.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_27});
			_Appearance_21.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_14.Settings.HotTrackAppearance = _Appearance_21;
			_Appearance_22.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance22.ImageBackground")));
			_Appearance_22.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_14.Settings.IconAreaAppearance = _Appearance_22;
			_PopupMenuTool_14.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_Appearance_23.Image = resources.GetObject("appearance23.Image");
			_PopupMenuTool_14.SharedProps.AppearancesLarge.Appearance = _Appearance_23;
			_PopupMenuTool_14.SharedProps.Caption = "Tools";
			_PopupMenuTool_14.SharedProps.Category = "Tools";
			_PopupMenuTool_14.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _PopupMenuTool_15,
            _ButtonTool_28,
            _ButtonTool_29});
			_Appearance_24.Image = resources.GetObject("appearance24.Image");
			_ButtonTool_30.SharedProps.AppearancesSmall.Appearance = _Appearance_24;
			_ButtonTool_30.SharedProps.Caption = "My Account Details";
			_ButtonTool_30.SharedProps.Category = "Tools";
			_Appearance_25.Image = resources.GetObject("appearance25.Image");
			_ButtonTool_31.SharedProps.AppearancesLarge.Appearance = _Appearance_25;
			_Appearance_26.Image = resources.GetObject("appearance26.Image");
			_ButtonTool_31.SharedProps.AppearancesSmall.Appearance = _Appearance_26;
			_ButtonTool_31.SharedProps.Caption = "Update All Subscribed Calendars";
			_ButtonTool_31.SharedProps.Category = "Tools";
			_ButtonTool_31.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F9;
			_Appearance_27.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_16.Settings.HotTrackAppearance = _Appearance_27;
			_Appearance_28.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance28.ImageBackground")));
			_Appearance_28.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_16.Settings.IconAreaAppearance = _Appearance_28;
			_PopupMenuTool_16.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_16.SharedProps.Caption = "Synchronize";
			_PopupMenuTool_16.SharedProps.Category = "Tools";
			_PopupMenuTool_16.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_32});
			_Appearance_29.Image = resources.GetObject("appearance29.Image");
			_ButtonTool_33.SharedProps.AppearancesSmall.Appearance = _Appearance_29;
			_ButtonTool_33.SharedProps.Caption = "With Palm";
			_ButtonTool_33.SharedProps.Category = "ToolsSync";
			_Appearance_30.Image = resources.GetObject("appearance30.Image");
			_ButtonTool_34.SharedProps.AppearancesLarge.Appearance = _Appearance_30;
			_Appearance_31.Image = resources.GetObject("appearance31.Image");
			_ButtonTool_34.SharedProps.AppearancesSmall.Appearance = _Appearance_31;
			_ButtonTool_34.SharedProps.Caption = "Re-Publish all Published Calendars";
			_ButtonTool_34.SharedProps.Category = "Tools";
			_ButtonTool_34.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F10;
			_ButtonTool_35.SharedProps.Caption = "Subscribe...";
			_ButtonTool_35.SharedProps.Category = "File";
			_ButtonTool_35.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			_Appearance_32.Image = resources.GetObject("appearance32.Image");
			_ButtonTool_36.SharedProps.AppearancesSmall.Appearance = _Appearance_32;
			_ButtonTool_36.SharedProps.Caption = "New Event";
			_ButtonTool_36.SharedProps.Category = "CalendarDay";
			_Appearance_33.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_17.Settings.HotTrackAppearance = _Appearance_33;
			_Appearance_34.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance34.ImageBackground")));
			_Appearance_34.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_17.Settings.IconAreaAppearance = _Appearance_34;
			_PopupMenuTool_17.Settings.IsSideStripVisible = Infragistics.Win.DefaultableBoolean.False;
			_PopupMenuTool_17.SharedProps.Caption = "AppointmentMenu";
			_PopupMenuTool_17.SharedProps.Category = "AppointmentMenu";
			_ButtonTool_38.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_17.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_37,
            _ButtonTool_38});
			_Appearance_35.Image = resources.GetObject("appearance35.Image");
			_ButtonTool_39.SharedProps.AppearancesSmall.Appearance = _Appearance_35;
			_ButtonTool_39.SharedProps.Caption = "Delete";
			_ButtonTool_39.SharedProps.Category = "AppointmentMenu";
			_Appearance_36.Image = resources.GetObject("appearance36.Image");
			_ButtonTool_40.SharedProps.AppearancesSmall.Appearance = _Appearance_36;
			_ButtonTool_40.SharedProps.Caption = "Properties";
			_ButtonTool_40.SharedProps.Category = "AppointmentMenu";
			_ButtonTool_40.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F6;
			_Appearance_37.Image = resources.GetObject("appearance37.Image");
			_StateButtonTool_0.SharedProps.AppearancesSmall.Appearance = _Appearance_37;
			_StateButtonTool_0.SharedProps.Caption = "My eventSherpa Homepage";
			_StateButtonTool_0.SharedProps.Category = "View";
			_StateButtonTool_0.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F3;
			_Appearance_38.Image = resources.GetObject("appearance38.Image");
			_StateButtonTool_1.SharedProps.AppearancesSmall.Appearance = _Appearance_38;
			_StateButtonTool_1.SharedProps.Caption = "Search Web Calendars";
			_StateButtonTool_1.SharedProps.Category = "View";
			_StateButtonTool_1.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F4;
			_ButtonTool_41.SharedProps.Caption = "MyTestSave";
			_ButtonTool_41.SharedProps.Category = "File";
			_Appearance_39.Image = resources.GetObject("appearance39.Image");
			_ButtonTool_42.SharedProps.AppearancesSmall.Appearance = _Appearance_39;
			_ButtonTool_42.SharedProps.Caption = "Check for Updates";
			_ButtonTool_42.SharedProps.Category = "Help";
			_ButtonTool_42.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			_ButtonTool_43.SharedProps.Caption = "ICalParserTester";
			_ButtonTool_43.SharedProps.Category = "Tools";
			_ButtonTool_44.SharedProps.Caption = "Advanced Search";
			_ButtonTool_44.SharedProps.Category = "Tools";
			_ButtonTool_44.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			_Appearance_40.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance40.ImageBackground")));
			_Appearance_40.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_18.Settings.IconAreaAppearance = _Appearance_40;
			_PopupMenuTool_18.SharedProps.Category = "MainMenu";
			_ButtonTool_45.SharedProps.Caption = "Print Preview...";
			_ButtonTool_45.SharedProps.Category = "File";
			_ButtonTool_46.SharedProps.Caption = "Print...";
			_ButtonTool_46.SharedProps.Category = "File";
			_ButtonTool_46.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			_Appearance_41.Image = resources.GetObject("appearance41.Image");
			_ButtonTool_47.SharedProps.AppearancesSmall.Appearance = _Appearance_41;
			_ButtonTool_47.SharedProps.Caption = "eventSherpa Community";
			_ButtonTool_47.SharedProps.Category = "View";
			_ButtonTool_47.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
			_ButtonTool_48.SharedProps.Caption = "Go To Today";
			_ButtonTool_48.SharedProps.Category = "View";
			_ButtonTool_49.SharedProps.Caption = "Day View";
			_ButtonTool_49.SharedProps.Category = "View";
			_ButtonTool_50.SharedProps.Caption = "Workweek View";
			_ButtonTool_50.SharedProps.Category = "View";
			_ButtonTool_51.SharedProps.Caption = "Week View";
			_ButtonTool_51.SharedProps.Category = "View";
			_ButtonTool_52.SharedProps.Caption = "Month View";
			_ButtonTool_52.SharedProps.Category = "View";
			_Appearance_42.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_19.Settings.HotTrackAppearance = _Appearance_42;
			_Appearance_43.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance43.ImageBackground")));
			_Appearance_43.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_19.Settings.IconAreaAppearance = _Appearance_43;
			_PopupMenuTool_19.SharedProps.Caption = "Calendar Views";
			_PopupMenuTool_19.SharedProps.Category = "View";
			_ButtonTool_54.InstanceProps.IsFirstInGroup = true;
			_PopupMenuTool_19.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_53,
            _ButtonTool_54,
            _ButtonTool_55,
            _ButtonTool_56,
            _ButtonTool_57});
			_Appearance_44.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_20.Settings.HotTrackAppearance = _Appearance_44;
			_Appearance_45.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance45.ImageBackground")));
			_Appearance_45.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_20.Settings.IconAreaAppearance = _Appearance_45;
			_PopupMenuTool_20.SharedProps.Caption = "Online Content";
			_PopupMenuTool_20.SharedProps.Category = "View";
			_PopupMenuTool_20.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _StateButtonTool_2,
            _StateButtonTool_3,
            _ButtonTool_58});
			_Appearance_46.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_21.Settings.HotTrackAppearance = _Appearance_46;
			_Appearance_47.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance47.ImageBackground")));
			_Appearance_47.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_21.Settings.IconAreaAppearance = _Appearance_47;
			_PopupMenuTool_21.SharedProps.Caption = "Groups";
			_PopupMenuTool_21.SharedProps.Category = "Groups";
			_PopupMenuTool_21.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_59});
			_Appearance_48.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_22.Settings.HotTrackAppearance = _Appearance_48;
			_Appearance_49.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance49.ImageBackground")));
			_Appearance_49.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_22.Settings.IconAreaAppearance = _Appearance_49;
			_PopupMenuTool_22.SharedProps.Caption = "Calendars";
			_PopupMenuTool_22.SharedProps.Category = "Calendars";
			_PopupMenuTool_22.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_60,
            _ButtonTool_61,
            _ButtonTool_62,
            _ButtonTool_63,
            _ButtonTool_64});
			_Appearance_50.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(246)), ((System.Byte)(211)));
			_PopupMenuTool_23.Settings.HotTrackAppearance = _Appearance_50;
			_Appearance_51.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance51.ImageBackground")));
			_Appearance_51.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			_PopupMenuTool_23.Settings.IconAreaAppearance = _Appearance_51;
			_PopupMenuTool_23.SharedProps.Caption = "Events";
			_PopupMenuTool_23.SharedProps.Category = "Events";
			_PopupMenuTool_23.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _ButtonTool_65});
			_Appearance_52.Image = resources.GetObject("appearance52.Image");
			_ButtonTool_66.SharedProps.AppearancesSmall.Appearance = _Appearance_52;
			_ButtonTool_66.SharedProps.Caption = "Add New Group";
			_ButtonTool_66.SharedProps.Category = "Groups";
			_ButtonTool_66.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			_Appearance_53.Image = resources.GetObject("appearance53.Image");
			_ButtonTool_67.SharedProps.AppearancesSmall.Appearance = _Appearance_53;
			_ButtonTool_67.SharedProps.Caption = "Add New Calendar";
			_ButtonTool_67.SharedProps.Category = "Calendars";
			_ButtonTool_67.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			_Appearance_54.Image = resources.GetObject("appearance54.Image");
			_ButtonTool_68.SharedProps.AppearancesSmall.Appearance = _Appearance_54;
			_ButtonTool_68.SharedProps.Caption = "Add New Event";
			_ButtonTool_68.SharedProps.Category = "Events";
			_ButtonTool_68.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			_Appearance_55.Image = resources.GetObject("appearance55.Image");
			_ButtonTool_69.SharedProps.AppearancesSmall.Appearance = _Appearance_55;
			_ButtonTool_69.SharedProps.Caption = "Publish Calendar";
			_ButtonTool_69.SharedProps.Category = "Calendars";
			_ButtonTool_70.SharedProps.Caption = "Publish Calendar with Password";
			_ButtonTool_70.SharedProps.Category = "Calendars";
			this.toolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            _PopupMenuTool_7,
            _PopupMenuTool_8,
            _ButtonTool_8,
            _ButtonTool_9,
            _ButtonTool_10,
            _ButtonTool_11,
            _PopupMenuTool_11,
            _ButtonTool_15,
            _ButtonTool_16,
            _ButtonTool_17,
            _ButtonTool_18,
            _PopupMenuTool_12,
            _ButtonTool_22,
            _ButtonTool_23,
            _ButtonTool_24,
            _ButtonTool_25,
            _ButtonTool_26,
            _PopupMenuTool_13,
            _PopupMenuTool_14,
            _ButtonTool_30,
            _ButtonTool_31,
            _PopupMenuTool_16,
            _ButtonTool_33,
            _ButtonTool_34,
            _ButtonTool_35,
            _ButtonTool_36,
            _PopupMenuTool_17,
            _ButtonTool_39,
            _ButtonTool_40,
            _StateButtonTool_0,
            _StateButtonTool_1,
            _ButtonTool_41,
            _ButtonTool_42,
            _ButtonTool_43,
            _ButtonTool_44,
            _PopupMenuTool_18,
            _ButtonTool_45,
            _ButtonTool_46,
            _ButtonTool_47,
            _ButtonTool_48,
            _ButtonTool_49,
            _ButtonTool_50,
            _ButtonTool_51,
            _ButtonTool_52,
            _PopupMenuTool_19,
            _PopupMenuTool_20,
            _PopupMenuTool_21,
            _PopupMenuTool_22,
            _PopupMenuTool_23,
            _ButtonTool_66,
            _ButtonTool_67,
            _ButtonTool_68,
            _ButtonTool_69,
            _ButtonTool_70});
			this.toolbarManager.UseLargeImagesOnToolbar = true;
			this.toolbarManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarManager_ToolClick);
			// 
			// _MainForm_Toolbars_Dock_Area_Left
			// 
			this._MainForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this._MainForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._MainForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 24);
			this._MainForm_Toolbars_Dock_Area_Left.Name = "_MainForm_Toolbars_Dock_Area_Left";
			this._MainForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 542);
			this._MainForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Right
			// 
			this._MainForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this._MainForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._MainForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 24);
			this._MainForm_Toolbars_Dock_Area_Right.Name = "_MainForm_Toolbars_Dock_Area_Right";
			this._MainForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 542);
			this._MainForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Top
			// 
			this._MainForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this._MainForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._MainForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._MainForm_Toolbars_Dock_Area_Top.Name = "_MainForm_Toolbars_Dock_Area_Top";
			this._MainForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(792, 24);
			this._MainForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Bottom
			// 
			this._MainForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this._MainForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._MainForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MainForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 566);
			this._MainForm_Toolbars_Dock_Area_Bottom.Name = "_MainForm_Toolbars_Dock_Area_Bottom";
			this._MainForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(792, 0);
			this._MainForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarManager;
			// 
			// importDialog
			// 
			this.importDialog.Filter = "Calendar Files (*.ics)|*.ics|RDF Calendar Files (*.rdf)|*.rdf|All Calendar Files (" +
				"*.ics;*.rdf)|*.ics;*.rdf|All Files (*.*)|*.*";
			this.importDialog.Title = "Import Calendar";
			// 
			// calendarTabs1
			// 
			this.calendarTabs1.CurrentTab = 0;
			this.calendarTabs1.Location = new System.Drawing.Point(0, 24);
			this.calendarTabs1.Name = "calendarTabs1";
			this.calendarTabs1.Size = new System.Drawing.Size(160, 24);
			this.calendarTabs1.TabIndex = 0;
			this.calendarTabs1.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.calendarTabs1.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// browser
			// 
			this.browser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.browser.Homepage = "http://www.calendarhub.example/login.php";
			this.browser.Location = new System.Drawing.Point(160, 0);
			this.browser.Name = "browser";
			this.browser.Size = new System.Drawing.Size(632, 518);
			this.browser.TabIndex = 0;
			this.browser.MouseLeaveButton += new System.EventHandler(this.OnMouseLeaveButton);
			this.browser.MouseEnterButton += new System.EventHandler(this.OnMouseEnterButton);
			this.browser.UserInfoChanged += new Renrero.Shared.BaseLayer.Utilities.User.OnUserInfoChanged(this.OnUserInfoChanged);
			// 
			// properties
			// 
			this.properties.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this.properties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.properties.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.properties.Location = new System.Drawing.Point(627, 0);
			this.properties.Name = "properties";
			this.properties.Size = new System.Drawing.Size(165, 518);
			this.properties.TabIndex = 0;
			this.properties.View = null;
			this.properties.DateRangeChanged += new SynoNor.Properties.Properties.OnDateRangeChanged(this.properties_DateRangeChanged);
			this.properties.FinishedPublishing += new SynoNor.Properties.Properties.FinishedPublishingDelegate(this.OnFinishedPublishing);
			this.properties.AppointmentChanged += new SynoNor.Properties.Properties.OnAppointmentChanged(this.properties_AppointmentChanged);
			this.properties.AppointmentMoveCopy += new SynoNor.Properties.Properties.OnAppointmentMoveCopy(this.properties_AppointmentMoveCopy);
			this.properties.CalendarChanged += new SynoNor.Properties.Properties.OnCalendarChanged(this.properties_CalendarChanged);
			this.properties.GroupChanged += new SynoNor.Properties.Properties.OnGroupChanged(this.properties_GroupChanged);
			this.properties.BeforeAppointmentChanged += new SynoNor.Properties.Properties.OnBeforeAppointmentChanged(this.properties_BeforeAppointmentChanged);
			// 
			// innerGuts
			// 
			this.innerGuts.Controls.Add(this.properties);
			this.innerGuts.Controls.Add(this.smartSplitter);
			this.innerGuts.Controls.Add(this.calPanel);
			this.innerGuts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.innerGuts.Location = new System.Drawing.Point(0, 0);
			this.innerGuts.Name = "innerGuts";
			this.innerGuts.Size = new System.Drawing.Size(792, 518);
			this.innerGuts.TabIndex = 42;
			// 
			// smartSplitter
			// 
			this.smartSplitter.DockedControl = null;
			this.smartSplitter.Location = new System.Drawing.Point(620, 0);
			this.smartSplitter.MinExtra = 180;
			this.smartSplitter.MinSize = 600;
			this.smartSplitter.Name = "smartSplitter";
			this.smartSplitter.Size = new System.Drawing.Size(7, 518);
			this.smartSplitter.TabIndex = 44;
			this.smartSplitter.TabStop = false;
			this.smartSplitter.LocationChanged += new System.EventHandler(this.OnSmartSplitterLocationChanged);
			this.smartSplitter.AfterOpen += new System.EventHandler(this.OnAfterSmartSplitOpen);
			this.smartSplitter.BeforeOpenClose += new System.EventHandler(this.OnSmartSplitBeforeOpenOrClosed);
			// 
			// calPanel
			// 
			this.calPanel.Controls.Add(this.calToolbarPanel);
			this.calPanel.Controls.Add(this.zoomInButton);
			this.calPanel.Controls.Add(this.zoomLabel);
			this.calPanel.Controls.Add(this.zoomOutButton);
			this.calPanel.Controls.Add(this.searchSplitPanel);
			this.calPanel.Controls.Add(this.calendarTool);
			this.calPanel.Controls.Add(this.buddy);
			this.calPanel.Controls.Add(this.toolbar);
			this.calPanel.Controls.Add(this.calendarTitle1);
			this.calPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.calPanel.Location = new System.Drawing.Point(0, 0);
			this.calPanel.Name = "calPanel";
			this.calPanel.Size = new System.Drawing.Size(620, 518);
			this.calPanel.TabIndex = 42;
			// 
			// calToolbarPanel
			// 
			this.calToolbarPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.calToolbarPanel.Controls.Add(this.btnPublishSecure);
			this.calToolbarPanel.Controls.Add(this.btnPublish);
			this.calToolbarPanel.Controls.Add(this.btnUpdateSubscribed);
			this.calToolbarPanel.Controls.Add(this.btnAddCal);
			this.calToolbarPanel.Controls.Add(this.btnAddGroup);
			this.calToolbarPanel.Controls.Add(this.btnSubscribe);
			this.calToolbarPanel.Location = new System.Drawing.Point(0, 0);
			this.calToolbarPanel.Name = "calToolbarPanel";
			this.calToolbarPanel.Size = new System.Drawing.Size(160, 78);
			this.calToolbarPanel.TabIndex = 12;
			// 
			// btnPublishSecure
			// 
			this.btnPublishSecure.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnPublishSecure.Down")));
			this.btnPublishSecure.Location = new System.Drawing.Point(54, 2);
			this.btnPublishSecure.Name = "btnPublishSecure";
			this.btnPublishSecure.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnPublishSecure.Off")));
			this.btnPublishSecure.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnPublishSecure.Over")));
			this.btnPublishSecure.Size = new System.Drawing.Size(52, 37);
			this.btnPublishSecure.TabIndex = 5;
			this.btnPublishSecure.TabStop = false;
			this.btnPublishSecure.Text = "Publish Calendar with Password";
			this.btnPublishSecure.Click += new System.EventHandler(this.OnPublishCalendarSecure);
			this.btnPublishSecure.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnPublishSecure.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnPublish
			// 
			this.btnPublish.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnPublish.Down")));
			this.btnPublish.Location = new System.Drawing.Point(0, 2);
			this.btnPublish.Name = "btnPublish";
			this.btnPublish.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnPublish.Off")));
			this.btnPublish.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnPublish.Over")));
			this.btnPublish.Size = new System.Drawing.Size(52, 37);
			this.btnPublish.TabIndex = 4;
			this.btnPublish.TabStop = false;
			this.btnPublish.Text = "Publish Calendar";
			this.btnPublish.Click += new System.EventHandler(this.OnPublishCalendar);
			this.btnPublish.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnPublish.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnUpdateSubscribed
			// 
			this.btnUpdateSubscribed.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnUpdateSubscribed.Down")));
			this.btnUpdateSubscribed.Location = new System.Drawing.Point(108, 2);
			this.btnUpdateSubscribed.Name = "btnUpdateSubscribed";
			this.btnUpdateSubscribed.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnUpdateSubscribed.Off")));
			this.btnUpdateSubscribed.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnUpdateSubscribed.Over")));
			this.btnUpdateSubscribed.Size = new System.Drawing.Size(52, 37);
			this.btnUpdateSubscribed.TabIndex = 2;
			this.btnUpdateSubscribed.TabStop = false;
			this.btnUpdateSubscribed.Text = "Re-Publish All Published Calendars";
			this.btnUpdateSubscribed.Click += new System.EventHandler(this.OnPublishAll);
			this.btnUpdateSubscribed.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnUpdateSubscribed.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnAddCal
			// 
			this.btnAddCal.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnAddCal.Down")));
			this.btnAddCal.Location = new System.Drawing.Point(54, 40);
			this.btnAddCal.Name = "btnAddCal";
			this.btnAddCal.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnAddCal.Off")));
			this.btnAddCal.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnAddCal.Over")));
			this.btnAddCal.Size = new System.Drawing.Size(52, 37);
			this.btnAddCal.TabIndex = 1;
			this.btnAddCal.TabStop = false;
			this.btnAddCal.Text = "Create New Calendar";
			this.btnAddCal.Click += new System.EventHandler(this.OnAddCalendar);
			this.btnAddCal.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnAddCal.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnAddGroup
			// 
			this.btnAddGroup.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnAddGroup.Down")));
			this.btnAddGroup.Location = new System.Drawing.Point(0, 40);
			this.btnAddGroup.Name = "btnAddGroup";
			this.btnAddGroup.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnAddGroup.Off")));
			this.btnAddGroup.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnAddGroup.Over")));
			this.btnAddGroup.Size = new System.Drawing.Size(52, 37);
			this.btnAddGroup.TabIndex = 0;
			this.btnAddGroup.TabStop = false;
			this.btnAddGroup.Text = "Create New Group";
			this.btnAddGroup.Click += new System.EventHandler(this.OnAddGroup);
			this.btnAddGroup.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnAddGroup.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnSubscribe
			// 
			this.btnSubscribe.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnSubscribe.Down")));
			this.btnSubscribe.Location = new System.Drawing.Point(108, 40);
			this.btnSubscribe.Name = "btnSubscribe";
			this.btnSubscribe.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnSubscribe.Off")));
			this.btnSubscribe.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnSubscribe.Over")));
			this.btnSubscribe.Size = new System.Drawing.Size(52, 37);
			this.btnSubscribe.TabIndex = 3;
			this.btnSubscribe.TabStop = false;
			this.btnSubscribe.Text = "Update All Subscribed Calendars";
			this.btnSubscribe.Click += new System.EventHandler(this.OnUpdateAll);
			this.btnSubscribe.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnSubscribe.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// zoomInButton
			// 
			this.zoomInButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("zoomInButton.BackgroundImage")));
			this.zoomInButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.zoomInButton.Location = new System.Drawing.Point(573, 42);
			this.zoomInButton.Name = "zoomInButton";
			this.zoomInButton.Size = new System.Drawing.Size(16, 16);
			this.zoomInButton.TabIndex = 21;
			this.zoomInButton.Text = "+";
			this.zoomInButton.Click += new System.EventHandler(this.zoomIn);
			// 
			// zoomLabel
			// 
			this.zoomLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(235)), ((System.Byte)(239)));
			this.zoomLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.zoomLabel.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.zoomLabel.Location = new System.Drawing.Point(548, 44);
			this.zoomLabel.Name = "zoomLabel";
			this.zoomLabel.Size = new System.Drawing.Size(32, 12);
			this.zoomLabel.TabIndex = 22;
			this.zoomLabel.Text = "zoom";
			// 
			// zoomOutButton
			// 
			this.zoomOutButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("zoomOutButton.BackgroundImage")));
			this.zoomOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.zoomOutButton.Location = new System.Drawing.Point(532, 42);
			this.zoomOutButton.Name = "zoomOutButton";
			this.zoomOutButton.Size = new System.Drawing.Size(16, 16);
			this.zoomOutButton.TabIndex = 20;
			this.zoomOutButton.Text = "-";
			this.zoomOutButton.Click += new System.EventHandler(this.zoomOut);
			// 
			// searchSplitPanel
			// 
			this.searchSplitPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.searchSplitPanel.Controls.Add(this.tlvSearchResults);
			this.searchSplitPanel.Controls.Add(this.searchSplitter);
			this.searchSplitPanel.Controls.Add(this.calViewPanel);
			this.searchSplitPanel.Location = new System.Drawing.Point(161, 60);
			this.searchSplitPanel.Name = "searchSplitPanel";
			this.searchSplitPanel.Size = new System.Drawing.Size(459, 458);
			this.searchSplitPanel.TabIndex = 11;
			// 
			// tlvSearchResults
			// 
			this.tlvSearchResults.AllowColumnReorder = true;
			this.tlvSearchResults.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tlvSearchResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chCalendar,
            this.chStartDate,
            this.chText});
			this.tlvSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlvSearchResults.FullRowSelect = false;
			this.tlvSearchResults.HideSelection = false;
			this.tlvSearchResults.Location = new System.Drawing.Point(0, 368);
			this.tlvSearchResults.MultiSelect = false;
			this.tlvSearchResults.Name = "tlvSearchResults";
			this.tlvSearchResults.PlusMinusLineColor = System.Drawing.Color.LightGray;
			this.tlvSearchResults.Size = new System.Drawing.Size(459, 90);
			this.tlvSearchResults.SmallImageList = this.searchResultsImages;
			this.tlvSearchResults.TabIndex = 0;
			this.tlvSearchResults.DoubleClick += new System.EventHandler(this.tlvSearchResults_DoubleClick);
			this.tlvSearchResults.BeforeCollapse += new System.Windows.Forms.TreeListViewCancelEventHandler(this.tlvSearchResults_BeforeCollapse);
			this.tlvSearchResults.BeforeExpand += new System.Windows.Forms.TreeListViewCancelEventHandler(this.tlvSearchResults_BeforeExpand);
			// 
			// chName
			// 
			this.chName.Text = "Subject";
			this.chName.Width = 167;
			// 
			// chCalendar
			// 
			this.chCalendar.Text = "Calendar";
			this.chCalendar.Width = 82;
			// 
			// chStartDate
			// 
			this.chStartDate.Text = "Start Date";
			this.chStartDate.Width = 90;
			// 
			// chText
			// 
			this.chText.Text = "Description";
			this.chText.Width = 214;
			// 
			// searchResultsImages
			// 
			this.searchResultsImages.ImageSize = new System.Drawing.Size(16, 16);
			this.searchResultsImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// searchSplitter
			// 
			this.searchSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.searchSplitter.DockedControl = null;
			this.searchSplitter.Location = new System.Drawing.Point(0, 361);
			this.searchSplitter.MinExtra = 100;
			this.searchSplitter.MinSize = 300;
			this.searchSplitter.Name = "searchSplitter";
			this.searchSplitter.Size = new System.Drawing.Size(459, 7);
			this.searchSplitter.TabIndex = 10;
			this.searchSplitter.TabStop = false;
			this.searchSplitter.LocationChanged += new System.EventHandler(this.OnSearchSplitterLocationChanged);
			this.searchSplitter.AfterOpen += new System.EventHandler(this.OnAfterSearchSplitOpen);
			this.searchSplitter.BeforeOpenClose += new System.EventHandler(this.OnSearchSplitBeforeOpenOrClosed);
			// 
			// calViewPanel
			// 
			this.calViewPanel.Controls.Add(this.paneDay);
			this.calViewPanel.Controls.Add(this.paneMonth);
			this.calViewPanel.Controls.Add(this.paneWeek);
			this.calViewPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.calViewPanel.Location = new System.Drawing.Point(0, 0);
			this.calViewPanel.Name = "calViewPanel";
			this.calViewPanel.Size = new System.Drawing.Size(459, 361);
			this.calViewPanel.TabIndex = 9;
			// 
			// paneDay
			// 
			this.paneDay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.paneDay.AutoAppointmentDialog = false;
			this.paneDay.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.paneDay.IdleTimeBarColor = System.Drawing.Color.Transparent;
			this.paneDay.Location = new System.Drawing.Point(0, 1);
			this.paneDay.Name = "paneDay";
			this.paneDay.Size = new System.Drawing.Size(459, 361);
			this.paneDay.TabIndex = 2;
			this.paneDay.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.SixtyMinutes;
			this.paneDay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.paneDay_KeyDown);
			this.paneDay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.paneDay_MouseDown);
			this.paneDay.DoubleClick += new System.EventHandler(this.paneDay_DoubleClick);
			this.paneDay.BeforeAppointmentEdited += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditedEventHandler(this.paneDay_BeforeAppointmentEdited);
			this.paneDay.AfterTimeSlotSelectionChanged += new Infragistics.Win.UltraWinSchedule.AfterTimeSlotSelectionChangedEventHandler(this.paneDay_AfterTimeSlotSelectionChanged);
			this.paneDay.AfterAllDayAreaSelectionChanged += new Infragistics.Win.UltraWinSchedule.AfterAllDayAreaSelectionChangedEventHandler(this.paneDay_AfterAllDayAreaSelectionChanged);
			// 
			// paneMonth
			// 
			this.paneMonth.Dock = System.Windows.Forms.DockStyle.Fill;
			_Appearance_56.BackColor = System.Drawing.Color.White;
			_Appearance_56.BackColor2 = System.Drawing.Color.White;
			_Appearance_56.BackColorDisabled2 = System.Drawing.Color.White;
			_Appearance_56.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			_Appearance_56.FontData.Name = "Tahoma";
			this.paneMonth.Appearance = _Appearance_56;
			this.paneMonth.AutoAppointmentDialog = false;
			this.paneMonth.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.paneMonth.BorderStyleDay = Infragistics.Win.UIElementBorderStyle.None;
			this.paneMonth.DayDisplayStyle = Infragistics.Win.UltraWinSchedule.DayDisplayStyleEnum.ShowDayOfWeek;
			this.paneMonth.Location = new System.Drawing.Point(0, 0);
			this.paneMonth.Name = "paneMonth";
			this.paneMonth.ScrollbarVisible = false;
			this.paneMonth.ScrollChangeSmall = 5;
			this.paneMonth.Size = new System.Drawing.Size(459, 361);
			this.paneMonth.TabIndex = 0;
			this.paneMonth.WeekendDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekendDisplayStyleEnum.Compressed;
			this.paneMonth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.paneMonth_KeyDown);
			this.paneMonth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.paneMonth_MouseDown);
			this.paneMonth.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.paneMonth_BeforeAppointmentEdit);
			this.paneMonth.DoubleClick += new System.EventHandler(this.paneMonth_DoubleClick);
			this.paneMonth.MoreActivityIndicatorClicked += new Infragistics.Win.UltraWinSchedule.MoreActivityIndicatorClickedEventHandler(this.paneMonth_MoreActivityIndicatorClicked);
			this.paneMonth.BeforeScroll += new Infragistics.Win.UltraWinSchedule.BeforeScrollEventHandler(this.paneMonth_BeforeScroll);
			this.paneMonth.AfterAppointmentEdit += new Infragistics.Win.UltraWinSchedule.AfterAppointmentEditEventHandler(this.paneMonth_AfterAppointmentEdit);
			// 
			// paneWeek
			// 
			this.paneWeek.Dock = System.Windows.Forms.DockStyle.Fill;
			_Appearance_57.FontData.Name = "Verdana";
			_Appearance_57.FontData.SizeInPoints = 8F;
			this.paneWeek.Appearance = _Appearance_57;
			this.paneWeek.AutoAppointmentDialog = false;
			this.paneWeek.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.paneWeek.BorderStyleDayHeader = Infragistics.Win.UIElementBorderStyle.None;
			this.paneWeek.Location = new System.Drawing.Point(0, 0);
			this.paneWeek.Name = "paneWeek";
			this.paneWeek.ScrollbarVisible = false;
			this.paneWeek.Size = new System.Drawing.Size(459, 361);
			this.paneWeek.TabIndex = 1;
			this.paneWeek.KeyDown += new System.Windows.Forms.KeyEventHandler(this.paneWeek_KeyDown);
			this.paneWeek.MouseDown += new System.Windows.Forms.MouseEventHandler(this.paneWeek_MouseDown);
			this.paneWeek.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.paneWeek_BeforeAppointmentEdit);
			this.paneWeek.DoubleClick += new System.EventHandler(this.paneWeek_DoubleClick);
			this.paneWeek.MoreActivityIndicatorClicked += new Infragistics.Win.UltraWinSchedule.MoreActivityIndicatorClickedEventHandler(this.paneMonth_MoreActivityIndicatorClicked);
			// 
			// calendarTool
			// 
			this.calendarTool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.calendarTool.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this.calendarTool.Location = new System.Drawing.Point(0, 79);
			this.calendarTool.Name = "calendarTool";
			this.calendarTool.Size = new System.Drawing.Size(160, 438);
			this.calendarTool.TabIndex = 2;
			this.calendarTool.YearVisible = true;
			this.calendarTool.FinishedUnPublishing += new CalendarTool.FinishedPublishingDelegate(this.OnFinishedUnPublishing);
			this.calendarTool.FinishedPublishing += new CalendarTool.FinishedPublishingDelegate(this.OnFinishedPublishing);
			this.calendarTool.ShowProperties += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarBar.OnShowProperties(this.calendarTool_ShowProperties);
			this.calendarTool.GroupSelected += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarGroup.OnGroupSelected(this.calendarTool_GroupSelected);
			this.calendarTool.CalendarSelected += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem.OnCalendarSelected(this.calendarTool_CalendarSelected);
			// 
			// buddy
			// 
			this.buddy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buddy.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.buddy.Location = new System.Drawing.Point(608, 0);
			this.buddy.Name = "buddy";
			this.buddy.Size = new System.Drawing.Size(12, 38);
			this.buddy.Splitter = this.smartSplitter;
			this.buddy.State = Renrero.Shared.Controls.SmartSplitter.ResizerState.Off;
			this.buddy.TabIndex = 1;
			this.buddy.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.buddy.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// toolbar
			// 
			this.toolbar.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.toolbar.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolbar.Controls.Add(this.thinToolbarLine);
			this.toolbar.Controls.Add(this.pictureBox1);
			this.toolbar.Controls.Add(this.btnViewMonth);
			this.toolbar.Controls.Add(this.btnViewWeek);
			this.toolbar.Controls.Add(this.btnViewWorkWeek);
			this.toolbar.Controls.Add(this.btnViewDay);
			this.toolbar.Controls.Add(this.btnSearch);
			this.toolbar.Controls.Add(this.searchTextBox);
			this.toolbar.Controls.Add(this.btnToday);
			this.toolbar.Controls.Add(this.btnNewAppt);
			this.toolbar.Controls.Add(this.squishy);
			this.toolbar.Location = new System.Drawing.Point(160, 0);
			this.toolbar.Name = "toolbar";
			this.toolbar.Size = new System.Drawing.Size(927, 40);
			this.toolbar.TabIndex = 0;
			// 
			// thinToolbarLine
			// 
			this.thinToolbarLine.BackColor = System.Drawing.Color.Gray;
			this.thinToolbarLine.Location = new System.Drawing.Point(0, 0);
			this.thinToolbarLine.Name = "thinToolbarLine";
			this.thinToolbarLine.Size = new System.Drawing.Size(1, 40);
			this.thinToolbarLine.TabIndex = 21;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(255, 4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(107, 5);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 20;
			this.pictureBox1.TabStop = false;
			// 
			// btnViewMonth
			// 
			this.btnViewMonth.Checked = false;
			this.btnViewMonth.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnViewMonth.Down")));
			this.btnViewMonth.Location = new System.Drawing.Point(206, 2);
			this.btnViewMonth.Name = "btnViewMonth";
			this.btnViewMonth.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnViewMonth.Off")));
			this.btnViewMonth.On = ((System.Drawing.Bitmap)(resources.GetObject("btnViewMonth.On")));
			this.btnViewMonth.Onover = ((System.Drawing.Bitmap)(resources.GetObject("btnViewMonth.Onover")));
			this.btnViewMonth.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnViewMonth.Over")));
			this.btnViewMonth.Size = new System.Drawing.Size(38, 37);
			this.btnViewMonth.TabIndex = 9;
			this.btnViewMonth.TabStop = false;
			this.btnViewMonth.Text = "Switch to Month View";
			this.btnViewMonth.Click += new System.EventHandler(this.OnViewMonth);
			this.btnViewMonth.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnViewMonth.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnViewWeek
			// 
			this.btnViewWeek.Checked = false;
			this.btnViewWeek.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWeek.Down")));
			this.btnViewWeek.Location = new System.Drawing.Point(166, 2);
			this.btnViewWeek.Name = "btnViewWeek";
			this.btnViewWeek.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWeek.Off")));
			this.btnViewWeek.On = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWeek.On")));
			this.btnViewWeek.Onover = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWeek.Onover")));
			this.btnViewWeek.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWeek.Over")));
			this.btnViewWeek.Size = new System.Drawing.Size(38, 37);
			this.btnViewWeek.TabIndex = 8;
			this.btnViewWeek.TabStop = false;
			this.btnViewWeek.Text = "Switch to Week View";
			this.btnViewWeek.Click += new System.EventHandler(this.OnViewWeek);
			this.btnViewWeek.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnViewWeek.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnViewWorkWeek
			// 
			this.btnViewWorkWeek.Checked = false;
			this.btnViewWorkWeek.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWorkWeek.Down")));
			this.btnViewWorkWeek.Location = new System.Drawing.Point(126, 2);
			this.btnViewWorkWeek.Name = "btnViewWorkWeek";
			this.btnViewWorkWeek.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWorkWeek.Off")));
			this.btnViewWorkWeek.On = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWorkWeek.On")));
			this.btnViewWorkWeek.Onover = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWorkWeek.Onover")));
			this.btnViewWorkWeek.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnViewWorkWeek.Over")));
			this.btnViewWorkWeek.Size = new System.Drawing.Size(38, 37);
			this.btnViewWorkWeek.TabIndex = 7;
			this.btnViewWorkWeek.TabStop = false;
			this.btnViewWorkWeek.Text = "Switch to Workweek View";
			this.btnViewWorkWeek.Click += new System.EventHandler(this.OnViewWorkWeek);
			this.btnViewWorkWeek.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnViewWorkWeek.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnViewDay
			// 
			this.btnViewDay.Checked = false;
			this.btnViewDay.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnViewDay.Down")));
			this.btnViewDay.Location = new System.Drawing.Point(86, 2);
			this.btnViewDay.Name = "btnViewDay";
			this.btnViewDay.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnViewDay.Off")));
			this.btnViewDay.On = ((System.Drawing.Bitmap)(resources.GetObject("btnViewDay.On")));
			this.btnViewDay.Onover = ((System.Drawing.Bitmap)(resources.GetObject("btnViewDay.Onover")));
			this.btnViewDay.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnViewDay.Over")));
			this.btnViewDay.Size = new System.Drawing.Size(38, 37);
			this.btnViewDay.TabIndex = 6;
			this.btnViewDay.TabStop = false;
			this.btnViewDay.Text = "Switch to Day View";
			this.btnViewDay.Click += new System.EventHandler(this.OnViewDay);
			this.btnViewDay.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnViewDay.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnSearch
			// 
			this.btnSearch.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnSearch.Down")));
			this.btnSearch.Location = new System.Drawing.Point(373, 2);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnSearch.Off")));
			this.btnSearch.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnSearch.Over")));
			this.btnSearch.Size = new System.Drawing.Size(38, 37);
			this.btnSearch.TabIndex = 11;
			this.btnSearch.TabStop = false;
			this.btnSearch.Text = "Advanced Search";
			this.btnSearch.Click += new System.EventHandler(this.OnAdvancedSearch);
			this.btnSearch.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnSearch.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// searchTextBox
			// 
			this.searchTextBox.BackColor = System.Drawing.Color.White;
			this.searchTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.searchTextBox.Location = new System.Drawing.Point(252, 11);
			this.searchTextBox.Name = "searchTextBox";
			this.searchTextBox.Size = new System.Drawing.Size(112, 26);
			this.searchTextBox.TabIndex = 10;
			this.searchTextBox.Text = "";
			this.toolBarToolTip.SetToolTip(this.searchTextBox, "Enter a Word to Search For");
			this.searchTextBox.TextChanged += new System.EventHandler(this.OnSearch);
			// 
			// btnToday
			// 
			this.btnToday.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnToday.Down")));
			this.btnToday.Location = new System.Drawing.Point(46, 2);
			this.btnToday.Name = "btnToday";
			this.btnToday.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnToday.Off")));
			this.btnToday.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnToday.Over")));
			this.btnToday.Size = new System.Drawing.Size(38, 37);
			this.btnToday.TabIndex = 5;
			this.btnToday.TabStop = false;
			this.btnToday.Text = "View Today";
			this.btnToday.Click += new System.EventHandler(this.OnViewToday);
			this.btnToday.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnToday.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnNewAppt
			// 
			this.btnNewAppt.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnNewAppt.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnNewAppt.Down")));
			this.btnNewAppt.Location = new System.Drawing.Point(6, 2);
			this.btnNewAppt.Name = "btnNewAppt";
			this.btnNewAppt.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnNewAppt.Off")));
			this.btnNewAppt.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnNewAppt.Over")));
			this.btnNewAppt.Size = new System.Drawing.Size(38, 37);
			this.btnNewAppt.TabIndex = 4;
			this.btnNewAppt.TabStop = false;
			this.btnNewAppt.Text = "Create New Event";
			this.btnNewAppt.Click += new System.EventHandler(this.OnNewAppointment);
			this.btnNewAppt.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnNewAppt.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// squishy
			// 
			this.squishy.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this.squishy.LargeChange = 1;
			this.squishy.Location = new System.Drawing.Point(459, -1);
			this.squishy.Maximum = 5;
			this.squishy.Name = "squishy";
			this.squishy.Size = new System.Drawing.Size(56, 45);
			this.squishy.TabIndex = 19;
			this.squishy.Value = 5;
			this.squishy.Visible = false;
			this.squishy.ValueChanged += new System.EventHandler(this.squishy_ValueChanged);
			// 
			// calendarTitle1
			// 
			this.calendarTitle1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.calendarTitle1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(235)), ((System.Byte)(239)));
			this.calendarTitle1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("calendarTitle1.BackgroundImage")));
			this.calendarTitle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.calendarTitle1.Location = new System.Drawing.Point(161, 40);
			this.calendarTitle1.Name = "calendarTitle1";
			this.calendarTitle1.Size = new System.Drawing.Size(460, 19);
			this.calendarTitle1.TabIndex = 3;
			this.calendarTitle1.ClickNext += new System.EventHandler(this.OnClickNext);
			this.calendarTitle1.ClickPrevious += new System.EventHandler(this.OnClickPrevious);
			// 
			// theGuts
			// 
			this.theGuts.Controls.Add(this.innerGuts);
			this.theGuts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.theGuts.Location = new System.Drawing.Point(0, 48);
			this.theGuts.Name = "theGuts";
			this.theGuts.Size = new System.Drawing.Size(792, 518);
			this.theGuts.TabIndex = 47;
			// 
			// btnCommunity
			// 
			this.btnCommunity.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnCommunity.Down")));
			this.btnCommunity.Location = new System.Drawing.Point(0, 112);
			this.btnCommunity.Name = "btnCommunity";
			this.btnCommunity.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnCommunity.Off")));
			this.btnCommunity.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnCommunity.Over")));
			this.btnCommunity.Size = new System.Drawing.Size(160, 56);
			this.btnCommunity.TabIndex = 4;
			this.btnCommunity.TabStop = false;
			this.btnCommunity.Text = "Visit the eventSherpa Community";
			this.toolBarToolTip.SetToolTip(this.btnCommunity, "Add New Group");
			this.btnCommunity.Click += new System.EventHandler(this.OnCommunity);
			this.btnCommunity.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnCommunity.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnHomepage
			// 
			this.btnHomepage.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnHomepage.Down")));
			this.btnHomepage.Location = new System.Drawing.Point(0, 0);
			this.btnHomepage.Name = "btnHomepage";
			this.btnHomepage.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnHomepage.Off")));
			this.btnHomepage.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnHomepage.Over")));
			this.btnHomepage.Size = new System.Drawing.Size(160, 56);
			this.btnHomepage.TabIndex = 2;
			this.btnHomepage.TabStop = false;
			this.btnHomepage.Text = "Go To My Homepage";
			this.btnHomepage.Click += new System.EventHandler(this.OnHomePage);
			this.btnHomepage.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnHomepage.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// btnSearchWeb
			// 
			this.btnSearchWeb.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnSearchWeb.Down")));
			this.btnSearchWeb.Location = new System.Drawing.Point(0, 56);
			this.btnSearchWeb.Name = "btnSearchWeb";
			this.btnSearchWeb.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnSearchWeb.Off")));
			this.btnSearchWeb.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnSearchWeb.Over")));
			this.btnSearchWeb.Size = new System.Drawing.Size(160, 56);
			this.btnSearchWeb.TabIndex = 3;
			this.btnSearchWeb.TabStop = false;
			this.btnSearchWeb.Text = "Find Calendars and Events on the Web";
			this.btnSearchWeb.Click += new System.EventHandler(this.OnWebSearch);
			this.btnSearchWeb.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.btnSearchWeb.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// timerSubscribe
			// 
			this.timerSubscribe.Interval = 60000;
			this.timerSubscribe.Tick += new System.EventHandler(this.OnTimerSubscribe);
			// 
			// homepagePanel
			// 
			this.homepagePanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.homepagePanel.Controls.Add(this.btnCommunity);
			this.homepagePanel.Controls.Add(this.btnSearchWeb);
			this.homepagePanel.Controls.Add(this.btnHomepage);
			this.homepagePanel.Controls.Add(this.browser);
			this.homepagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.homepagePanel.Location = new System.Drawing.Point(0, 48);
			this.homepagePanel.Name = "homepagePanel";
			this.homepagePanel.Size = new System.Drawing.Size(792, 518);
			this.homepagePanel.TabIndex = 52;
			// 
			// topSpacerPanel
			// 
			this.topSpacerPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.topSpacerPanel.Controls.Add(this.topthinline);
			this.topSpacerPanel.Controls.Add(this.helpLabel);
			this.topSpacerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topSpacerPanel.Location = new System.Drawing.Point(0, 24);
			this.topSpacerPanel.Name = "topSpacerPanel";
			this.topSpacerPanel.Size = new System.Drawing.Size(792, 24);
			this.topSpacerPanel.TabIndex = 57;
			// 
			// topthinline
			// 
			this.topthinline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.topthinline.BackColor = System.Drawing.Color.Gray;
			this.topthinline.Location = new System.Drawing.Point(0, 23);
			this.topthinline.Name = "topthinline";
			this.topthinline.Size = new System.Drawing.Size(800, 1);
			this.topthinline.TabIndex = 63;
			// 
			// helpLabel
			// 
			this.helpLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.helpLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
			this.helpLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.helpLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(108)), ((System.Byte)(188)));
			this.helpLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.helpLabel.Location = new System.Drawing.Point(160, 0);
			this.helpLabel.Name = "helpLabel";
			this.helpLabel.Size = new System.Drawing.Size(640, 24);
			this.helpLabel.TabIndex = 62;
			this.helpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// printDocListView
			// 
			this.printDocListView.DocumentName = "Event List";
			this.printDocListView.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.OnBeginPrintList);
			this.printDocListView.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.OnEndPrintList);
			this.printDocListView.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPageList);
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Document = this.printDocListView;
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Location = new System.Drawing.Point(146, 17);
			this.printPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog.Visible = false;
			// 
			// printDialog
			// 
			this.printDialog.Document = this.printDocListView;
			// 
			// timerSave
			// 
			this.timerSave.Interval = 60000;
			this.timerSave.Tick += new System.EventHandler(this.OnTimerSave);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(627, 2);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(164, 42);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 62;
			this.pictureBox2.TabStop = false;
			// 
			// hackPanel
			// 
			this.hackPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hackPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(216)), ((System.Byte)(216)));
			this.hackPanel.Location = new System.Drawing.Point(0, 23);
			this.hackPanel.Name = "hackPanel";
			this.hackPanel.Size = new System.Drawing.Size(800, 2);
			this.hackPanel.TabIndex = 67;
			// 
			// timerPalmMsg
			// 
			this.timerPalmMsg.Interval = 3000;
			this.timerPalmMsg.Tick += new System.EventHandler(this.timerPalmMsg_Tick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(130)), ((System.Byte)(130)));
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.calendarTabs1);
			this.Controls.Add(this.hackPanel);
			this.Controls.Add(this.theGuts);
			this.Controls.Add(this.homepagePanel);
			this.Controls.Add(this.topSpacerPanel);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Bottom);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.Text = "eventSherpa - Unregistered";
			this.Resize += new System.EventHandler(this.OnResize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.toolbarManager)).EndInit();
			this.innerGuts.ResumeLayout(false);
			this.calPanel.ResumeLayout(false);
			this.calToolbarPanel.ResumeLayout(false);
			this.searchSplitPanel.ResumeLayout(false);
			this.calViewPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.paneDay)).EndInit();
			this.toolbar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.squishy)).EndInit();
			this.theGuts.ResumeLayout(false);
			this.homepagePanel.ResumeLayout(false);
			this.topSpacerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
