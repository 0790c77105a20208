/*
 * Builds the main calendar window. The constructor creates the designer controls and then wires
 * one shared CalendarInfo into the day, week and month panes, the properties pane and the calendar
 * tool. It attaches draw filters, creation filters and event handlers, selects today and opens the
 * month view. The CalInfo property creates that CalendarInfo from the calendar engine's groups on
 * first access, so every consumer in the constructor gets the same instance. After the panes are
 * set up, the constructor checks the installed sync software, disables or repairs the sync
 * options, sets the window title and collapses the properties and search splitters.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Renrero.Shared.Utilities;
using SynoNor.Components;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Filters;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarAgent.Reminders;
using Microsoft.Win32;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Synchronize;
using Renrero.Shared.Diagnostics;

namespace SynoNor
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private string titleLeft     = "";
        private string titleRight    = "";
        private System.DateTime current;
        private System.DateTime start;
        private System.DateTime end;
        private int page = 0;
        private Infragistics.Win.UltraWinSchedule.Appointment last = null;
        private AdvancedSearch advancedSearch;
        /// <summary>
        /// Filled once in the constructor from the application domain's base directory, and always
        /// ends with a backslash.
        /// </summary>
        private string applicationDirectory;
        private Views view;
        /// <summary>
        /// Backing field for CalInfo. It stays null until that property is first read, and that
        /// read creates it.
        /// </summary>
        private Renrero.Shared.CalendarAgent.Calendars.CalendarInfo calInfo;
        /// <summary>
        /// Created in SetupFormForSyncing during construction, and null before that call.
        /// </summary>
        private Renrero.Synchronize.InstallConduit palmInstall = null;
        // Collection to hold unposted appointments from a recurrence.
        private System.Collections.ArrayList appList = new ArrayList();
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _MainForm_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook calendarLook;
        private System.Windows.Forms.OpenFileDialog importDialog;
        private CalendarTabs   calendarTabs1;
        private SynoNor.Properties.Properties properties;
        private System.Windows.Forms.Panel calPanel;
        private System.Windows.Forms.Panel calViewPanel;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle     paneMonth;
        private Infragistics.Win.UltraWinSchedule.UltraWeekView            paneWeek;
        private Infragistics.Win.UltraWinSchedule.UltraDayView             paneDay;
        private CalendarTool calendarTool;
        private System.Windows.Forms.Panel toolbar;
        private Renrero.Shared.BitmapToggleButton btnViewMonth;
        private Renrero.Shared.BitmapToggleButton btnViewWeek;
        private Renrero.Shared.BitmapToggleButton btnViewWorkWeek;
        private Renrero.Shared.BitmapToggleButton btnViewDay;
        private Renrero.Shared.BitmapButton btnSearch;
        private Renrero.Shared.TextBox searchTextBox;
        private Renrero.Shared.BitmapButton btnToday;
        private Renrero.Shared.BitmapButton btnNewAppt;
        private Renrero.Shared.BitmapButton btnUpdateSubscribed;
        private Renrero.Shared.BitmapButton btnAddCal;
        private Renrero.Shared.BitmapButton btnAddGroup;
        private CalendarTitle calendarTitle1;
        private Renrero.Shared.Controls.SmartSplitter smartSplitter;
        private System.Windows.Forms.Panel innerGuts;
        private System.Windows.Forms.Panel theGuts;
        private Renrero.Shared.Controls.SmartSplitterBuddy buddy;
        private System.Windows.Forms.Panel searchSplitPanel;
        private Renrero.Shared.Controls.SmartSplitter searchSplitter;
        private System.Windows.Forms.TreeListView tlvSearchResults;
        private System.Windows.Forms.ColumnHeader chCalendar;
        private System.Windows.Forms.ColumnHeader chStartDate;
        private System.Windows.Forms.ColumnHeader chText;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ImageList searchResultsImages;
        private Renrero.Shared.BitmapButton btnSubscribe;
        private System.Windows.Forms.ToolTip toolBarToolTip;
        private System.Windows.Forms.Timer timerSubscribe;
        private System.Windows.Forms.TrackBar squishy;
        private System.Windows.Forms.Panel calToolbarPanel;
        private Renrero.Shared.BrowserComponent browser;
        private System.Windows.Forms.Panel homepagePanel;
        private Renrero.Shared.BitmapButton btnPublish;
        private System.Windows.Forms.Label zoomLabel;
        private System.Windows.Forms.Button zoomInButton;
        private System.Windows.Forms.Button zoomOutButton;
        private System.Windows.Forms.Panel topSpacerPanel;
        private System.Drawing.Printing.PrintDocument printDocListView;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
        private System.Windows.Forms.PrintDialog printDialog;
        private Renrero.Shared.BitmapButton btnPublishSecure;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Renrero.Shared.BitmapButton btnHomepage;
        private Renrero.Shared.BitmapButton btnSearchWeb;
        private Renrero.Shared.BitmapButton btnCommunity;
        private System.Windows.Forms.Timer timerSave;
        private System.Windows.Forms.Label helpLabel;
        private System.Windows.Forms.Panel topthinline;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel hackPanel;
        private System.Windows.Forms.Panel thinToolbarLine;
        private System.Windows.Forms.Timer timerPalmMsg;

        /// <summary>
        /// Set in the constructor to each splitter's MinExtra plus 15, so a MinExtra of 200 gives
        /// 215. Both stay zero until then.
        /// </summary>
        private int propertiesWidth = 0;
        private int searchHeight    = 0;

        #region Public Properties
        private Hashtable lastsearch = new Hashtable();

        public string ApplicationDirectory
        {
            get
            {
                return this.applicationDirectory;
            }
        }

        /// <summary>
        /// Setting View stores the value and then calls SetView right away. There is no equality
        /// check, so assigning the current value runs SetView again.
        /// </summary>
        private Views View 
        {
            get 
            {
                return this.view;
            }
            set 
            {
                this.view = value;
                this.SetView();
            }
        }

        /// <summary>
        /// Creates the CalendarInfo from CalendarEngine.Instance.Groups on the first read and
        /// returns that same object on every later read. The constructor depends on this, because
        /// the panes, the calendar tool and all the event subscriptions must share one instance.
        /// </summary>
        public Renrero.Shared.CalendarAgent.Calendars.CalendarInfo CalInfo
        {
            get
            {
                if (this.calInfo == null)
                {
                    this.calInfo = new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo(CalendarEngine.Instance.Groups);
                }

                return this.calInfo;
            }
        }
        #endregion Public Properties

        private bool smartSplitResizing = false;
        private System.ComponentModel.IContainer components; 	// required designer variable.

        #region Constructor & Destructor
        public MainForm()
        {
			AppDomain domain = AppDomain.CurrentDomain;
            this.applicationDirectory = domain.BaseDirectory;
            // A base directory without a trailing backslash gets one appended, and a directory
            // that already ends with one is left as it is.
            if (!this.applicationDirectory.EndsWith(@"\"))
            {
                this.applicationDirectory += @"\";
            }
            
			this.advancedSearch = null;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            //
            // NOT WINDOWS INIT -----
            //
			this.CalInfo.CalendarChanged                      += new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged( this.OnCalendarChanged );
			// properties is a designer control, so these subscriptions must come after
			// InitializeComponent. Calendar changes raised by the properties pane reach the same
			// OnCalendarChanged handler as those raised by CalInfo.
			properties.CalInfoCalendarChanged                 += new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged( this.OnCalendarChanged );
			properties.RequestContacts                        += new SynoNor.Properties.Properties.OnRequestContacts( this.properties_RequestContacts );
            this.CalInfo.AppointmentChanged                   += new CalendarInfo.OnAppointmentChanged( this.OnAppointmentChanged );
            this.calendarTool.SyncWithPalm                    += new CalendarInfo.OnSyncWithPalm       (this.OnSyncPalm         );

			// All three panes receive the same CalendarInfo before View is assigned, because the
			// View setter runs SetView immediately.
			this.paneDay.CalendarInfo                          = this.CalInfo;
			this.paneWeek.CalendarInfo                         = this.CalInfo;
			this.paneMonth.CalendarInfo                        = this.CalInfo;
			this.View                                          = Views.Month;
			this.ShowCalendar();
		
			// Reads the calendar tool's current selection after ShowCalendar has run.
			this.properties.View                               = this.calendarTool.SelectedCalendar;

			// Each pane gets a matching draw filter and creation filter. The casts below assume
			// exactly these creation filter types, so moving those subscriptions above these
			// assignments would make them fail.
			this.paneDay.DrawFilter                            = new Renrero.Shared.CalendarAgent.Filters.DayView();
			this.paneDay.CreationFilter                        = new Renrero.Shared.CalendarAgent.Filters.DayCreator();
			this.paneMonth.DrawFilter                          = new Renrero.Shared.CalendarAgent.Filters.SingleMonthView();
			this.paneMonth.CreationFilter                      = new Renrero.Shared.CalendarAgent.Filters.SingleMonthCreator();
			this.paneWeek.DrawFilter                           = new Renrero.Shared.CalendarAgent.Filters.WeekView();
			this.paneWeek.CreationFilter                       = new Renrero.Shared.CalendarAgent.Filters.WeekCreator();
			this.toolbarManager.DrawFilter                     = new MenubarFilter();

			//
			// register event handlers
			//
			CalInfo.AfterSelectedDateRangeChange              += new System.EventHandler(this.CalInfo_AfterSelectedDateRangeChange);
			CalInfo.AfterSelectedAppointmentsChange           += new System.EventHandler(this.CalInfo_AfterSelectedAppointmentsChange);
			// OnAppointmentChanged is already attached to this event above, so each appointment
			// change runs both handlers.
			CalInfo.AppointmentChanged                        += new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnAppointmentChanged(this.CalInfo_AppointmentChanged);
            this.CalInfo.AlarmAppointmentSelected             += new ReminderView.OnAppointmentSelected( this.CalInfo_AppointmentSelected );
			// Changes to the year pane's visible months and clicks on it are routed to this form.
			// The three toolbar-action subscriptions that follow all share one handler, whichever
			// pane raises them.
			this.calendarTool.PaneYear.VisibleMonthsChanged   += new EventHandler(this.PaneYear_VisibleMonthsChanged);
			this.calendarTool.PaneYear.Click                  += new EventHandler(this.CalInfo_PaneYearClicked);
			((SingleMonthCreator) this.paneMonth.CreationFilter).AppointmentToolbarAction += new AppointmentToolbarEventHandler(this.MainForm_AppointmentToolbarAction);
			((DayCreator) this.paneDay.CreationFilter).AppointmentToolbarAction   += new AppointmentToolbarEventHandler(this.MainForm_AppointmentToolbarAction);
			((WeekCreator) this.paneWeek.CreationFilter).AppointmentToolbarAction += new AppointmentToolbarEventHandler(this.MainForm_AppointmentToolbarAction);

			// SetParent links the tabs to this form before tab 0 is selected. HookUp then connects
			// the calendar tool to the shared CalendarInfo.
			this.calendarTabs1.SetParent(this);
			this.calendarTabs1.CurrentTab                     = 0;
			this.calendarTool.HookUp(this.CalInfo);
			// The active day starts at today's date, taken from the local clock, and is selected: a new
			// event (Ctrl+E) goes on the selected day.
			this.CalInfo.ActiveDay = this.CalInfo.GetDay(DateTime.Now, true);
			this.CalInfo.SelectedDateRanges.Add(this.CalInfo.ActiveDay.Date);
			// Runs after the active day and its date range have been set.
			this.ReadjustMonthView();

            //
            // NOW THAT THE PROPERTY IS CALCULATED, do the browser 
            //
            this.browser.Homepage = Constants.Homepage;
            // Navigates the embedded browser to the homepage assigned just above.
            this.browser.GoHome();
            this.buddy.Text = "Collapse or Expand the Properties Pane";

            // Each splitter is bound to the panel it docks before its size is computed and before
            // it is closed, so both panes start collapsed.
            this.smartSplitter.DockedControl   = this.calPanel;
            this.searchSplitter.DockedControl = this.calViewPanel;
            this.propertiesWidth = this.smartSplitter.MinExtra+15;
            this.searchHeight    = this.searchSplitter.MinExtra+15;
			this.smartSplitter.Open = false;
			this.searchSplitter.Open = false;

			// setup the form for syncing with palm
			this.SetupFormForSyncing();
			
			// set the title/text of the window depending if the user is logged in or not
			this.SetUsername();

            //
            // Setup PrintPreview Window
            //
            this.printPreviewDialog.Icon = base.Icon;

            // The tool is looked up by key and only hidden, so it stays in the Tools collection.
            this.toolbarManager.Tools["ICalParserTester"].SharedProps.Visible = false;
		}
		
        private void SetupFormForSyncing()
        {
			// Log.Dump runs first on every call. There are three outcomes. If IsPalmInstalled is
			// false, both sync commands are disabled. If the conduit software is installed and the
			// engine's Sync object exists, a backup conduit may be restored and the HotSync state
			// is recorded. In any other case nothing is changed and the sync commands keep their
			// current state.
			Log.Dump();
			palmInstall   = new Renrero.Synchronize.InstallConduit();
			
			// if Palm desktop isn't installed then disable palm sync options
			if (!Renrero.Synchronize.InstallConduit.IsPalmInstalled())
			{
				this.calendarTool.CalendarBarSyncMenuItemSharedProps.Enabled = false;
				this.toolbarManager.Tools["ToolsSync"].SharedProps.Enabled = false;
			}
			else if (Renrero.Synchronize.InstallConduit.IsConduitSoftwareInstalled() && (CalendarEngine.Instance.Sync != null))
            {
				// Read once and used for both the restore call and WasHotSyncRunning, so the two
				// see the same snapshot.
				bool hotSyncRunning = Renrero.Synchronize.InstallConduit.IsHotSyncRunning();


				// if Sherpa wasn't installed when iCal was loaded, 
                // we have "fried" the sherpa conduit.  Need to restore the
                // backup (which might have the correct sherpa values)
				if (!CalendarEngine.Instance.Sync.SherpaIsDefault)
				{
					// The backup is restored only when SherpaIsDefault is false and a backup
					// conduit exists. Otherwise the current conduit is kept.
					if (CalendarEngine.Instance.Sync.DoesBackupConduitExist())
					{
                        CalendarEngine.Instance.Sync.RestoreBackUpConduit(hotSyncRunning);
					}
                }
                
                // if palm was running when we uninstalled the conduit, then reinstall
                // the conduit software
				if (hotSyncRunning)
				{
                    // Together the two branches store exactly the value of hotSyncRunning.
                    CalendarEngine.Instance.Sync.WasHotSyncRunning = true;
				}
                else
                {
					CalendarEngine.Instance.Sync.WasHotSyncRunning = false;
				}
			}
		}


		/// <summary>
		/// Walks every tool in the manager and removes each one whose Key equals the given key. The
		/// match uses string Equals, so it is case-sensitive.
		/// </summary>
		private void RemoveToolBaseItem( string key )
		{
			foreach( object obj in this.toolbarManager.Tools )
			{
				if( obj is ToolBase )
				{
					ToolBase toolBase = obj as ToolBase;

					if( toolBase.Key.Equals( key ) )
						this.toolbarManager.Tools.Remove( toolBase );
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only when disposing is true. The base form is
			// disposed in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion Constructor & Destructor
    }
}
