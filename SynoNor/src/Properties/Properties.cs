/*
 * A properties panel that shows a different set of tab pages depending on what kind of object is
 * assigned to View: a calendar, an appointment, a group, a date range, or anything else. SetView
 * first hands the object to the matching editor controls, then sets Status; SetStatus rebuilds the
 * tab strip and then splits the control's width evenly across the tab headers. The editors are
 * created once and keep their event wiring for the life of the control. Their change events are
 * re-raised through this control's own events, mostly with this control as sender. The tab headers
 * are owner drawn from on/off bitmap pairs that are loaded from embedded resources in the
 * constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using Renrero.Shared;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarAgent;
using Renrero.Shared.CalendarAgent.Calendars;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans;

namespace SynoNor.Properties
{
	public class Properties : System.Windows.Forms.UserControl
	{
		#region Instance_Variables

		/// <summary>
		/// Backing delegate for the FinishedPublishing event, filled through its custom add/remove
		/// accessors; it is raised only in OnFinishedPublishing, with this control as sender.
		/// </summary>
		private FinishedPublishingDelegate onFinishedPublishing;

		/// <summary>
		/// Records which tab layout is currently shown; SetStatus compares the requested value with
		/// eStatus to decide whether the tabs must be rebuilt.
		/// </summary>
		public enum eStati { NONE, GROUP, CALENDAR, EVENT, DATE_RANGE };
		/// <summary>
		/// Starts at NONE to match the tabs cleared in the constructor, so a first View that falls
		/// to NONE returns early with nothing to rebuild.
		/// </summary>
		private eStati eStatus = eStati.NONE;

		public event FinishedPublishingDelegate FinishedPublishing
		{
			add { onFinishedPublishing += value; }
			remove {  onFinishedPublishing -= value; }
		}

		public delegate void FinishedPublishingDelegate(object sender, FinishedPublishingEventArgs e);
		#endregion Instance_Variables

		#region Class_Events

		public delegate void OnCalendarChanged(object sender, CalendarChangedEventArgs e);
		public event OnCalendarChanged CalendarChanged;
		
		/// <summary>
		/// Raised from appointment_change when the appointment info or recurrence editor reports a
		/// calendar change; calendarInfo's own changes go out through CalendarChanged instead.
		/// </summary>
		public event Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged CalInfoCalendarChanged;

		public delegate void OnAppointmentChanged(object sender, AppointmentChangedEventArgs e);
		public event OnAppointmentChanged AppointmentChanged;

		public delegate void OnDateRangeChanged(object sender, DateRangeChangedEventArgs e);
		public event OnDateRangeChanged DateRangeChanged;

		public delegate void OnBeforeAppointmentChanged(object sender, CancelAppointmentEventArgs e);
		public event OnBeforeAppointmentChanged BeforeAppointmentChanged;

		public delegate void OnRequestContacts(object sender, EventArgs e);
		public event OnRequestContacts RequestContacts;

		public delegate void OnGroupChanged(object sender, GroupChangedEventArgs e);
		public event OnGroupChanged GroupChanged;

		public delegate void OnAppointmentMoveCopy(object sender, AppointmentMoveCopyEventArgs e);
		public event OnAppointmentMoveCopy AppointmentMoveCopy;

		#endregion Class_Events

		#region Constants
		public enum Panes { Info, Subscribe, Publish, Alarms, Attachments, Invitees, Recurrance };
		/// <summary>
		/// The object last passed to SetView; the CALENDAR case of SetStatus casts it to
		/// ICCalendar, and the Set...Pane methods compare it by reference.
		/// </summary>
		private Object view = null;
		#endregion Constants
	
		#region Status

		/// <summary>
		/// Each tab kind has an on (selected) and an off bitmap; infoon's size also sets the icon
		/// rectangle used for every tab in tabsControl_DrawItem.
		/// </summary>
		private Bitmap infooff;
		private Bitmap infoon;

		private Bitmap alarmon;
		private Bitmap alarmoff;

		private Bitmap attachmentson;
		private Bitmap attachmentsoff;

		private Bitmap attendeeson;
		private Bitmap attendeesoff;

		private Bitmap publishedon;
		private Bitmap publishedoff;

		private Bitmap reoccurranceon;
		private Bitmap reoccurranceoff;

		private Bitmap subscribedon;
		private Bitmap subscribedoff;

		/// <summary>
		/// Tiled by a TextureBrush across the whole tab header, behind the icon.
		/// </summary>
		private Bitmap backgroundoff;
		private Bitmap backgroundon;

		/// <summary>
		/// The pages are only removed from and re-added to TabPages, never recreated, so each
		/// editor keeps its state and event wiring between views.
		/// </summary>
		private TabControl tabsControl;
		private TabPage tabCalendarInfo;
		private TabPage tabCalendarPublish;
		private TabPage tabSubscribe;
		private TabPage tabEventInfo;
		private TabPage tabAlarm;
		private TabPage tabAttachments;
		private TabPage tabReoccur;
		private TabPage tabDateRange;
		private TabPage tabGroupInfo;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, so it joins the strip
		/// only when SetStatus builds the EVENT layout.
		/// </summary>
		private TabPage tabInvitees;

		private CalendarInfo calendarInfo;
		private AppointmentInfo appointmentInfo;
		private CalendarPublish calendarPublish;
		private CalendarSubscribe calendarSubscribe;
		
		private AppointmentAttachments appointmentAttachments;
		private AppointmentAlarms appointmentAlarms;
		private AppointmentRecurrance appointmentRecurrance;
		private GroupInfo groupInfo;
		private DateRangeInfo dateRangeInfo;
		private AppointmentInvitees appointmentInvitees;

		private System.ComponentModel.IContainer components = null;

		#endregion Status

		#region Setters
		/// <summary>
		/// The setter always goes through SetStatus; CALENDAR and EVENT can rebuild the tabs even
		/// when the value does not change.
		/// </summary>
		private eStati Status
		{
			get { return eStatus; }
			set { SetStatus(value); }
		}
		#endregion Setters

		#region Getters
		/// <summary>
		/// Every assignment runs SetView, even for the same object, which pushes it into the
		/// editors again.
		/// </summary>
		public Object View
		{
			get { return view; }
			set { SetView(value); }
		}
		#endregion Getters

		public Properties()
		{
			InitializeComponent();
			// InitializeComponent adds nine pages; they are removed so that nothing shows until a
			// View is set.
			tabsControl.TabPages.Clear();
            
			// Must run before the first paint, because tabsControl_DrawItem reads the bitmaps,
			// infoon among them, without a null check.
			LoadImages();

			this.tabInvitees = new TabPage();
			// sized as the other tabs, so the editor docked into it does not first shrink below its list
			this.tabInvitees.Size = new System.Drawing.Size(392, 509);
			this.appointmentInvitees = new AppointmentInvitees();
			this.appointmentInvitees.Dock = DockStyle.Fill;
			this.tabInvitees.Controls.Add(this.appointmentInvitees);
			// Shares the handler with the other appointment editors, so invitee edits surface as
			// this control's AppointmentChanged.
			this.appointmentInvitees.AppointmentChanged += new OnAppointmentChanged(this.appointmentInfo_AppointmentChanged);
			this.appointmentInvitees.ContactsClicked += new AppointmentInvitees.OnContactsClicked(this.appointmentInvitees_ContactsClicked);

			// These calendar-change events feed CalInfoCalendarChanged through appointment_change,
			// separately from calendarInfo's CalendarChanged.
			this.appointmentInfo.CalendarChanged+=new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged(appointment_change);
			this.appointmentRecurrance.CalendarChanged+=new Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged(appointment_change);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component_Designer_generated_code

		/// <summary>
		/// Builds nine tab pages, each hosting one editor docked to fill it; the 34-pixel item
		/// width set here is replaced by SetTabSize, while the height of 35 is kept.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabsControl = new System.Windows.Forms.TabControl();
			this.tabCalendarInfo = new System.Windows.Forms.TabPage();
			this.calendarInfo = new CalendarInfo();
			this.tabCalendarPublish = new System.Windows.Forms.TabPage();
			this.calendarPublish = new CalendarPublish();
			this.tabEventInfo = new System.Windows.Forms.TabPage();
			this.appointmentInfo = new AppointmentInfo();
			this.tabGroupInfo = new System.Windows.Forms.TabPage();
			this.groupInfo = new GroupInfo();
			this.tabAttachments = new System.Windows.Forms.TabPage();
			this.appointmentAttachments = new AppointmentAttachments();
			this.tabAlarm = new System.Windows.Forms.TabPage();
			this.appointmentAlarms = new AppointmentAlarms();
			this.tabSubscribe = new System.Windows.Forms.TabPage();
			this.calendarSubscribe = new CalendarSubscribe();
			this.tabDateRange = new System.Windows.Forms.TabPage();
			this.dateRangeInfo = new DateRangeInfo();
			this.tabReoccur = new System.Windows.Forms.TabPage();
			this.appointmentRecurrance = new AppointmentRecurrance();
			this.tabsControl.SuspendLayout();
			this.tabCalendarInfo.SuspendLayout();
			this.tabCalendarPublish.SuspendLayout();
			this.tabEventInfo.SuspendLayout();
			this.tabGroupInfo.SuspendLayout();
			this.tabAttachments.SuspendLayout();
			this.tabAlarm.SuspendLayout();
			this.tabSubscribe.SuspendLayout();
			this.tabDateRange.SuspendLayout();
			this.tabReoccur.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabsControl
			// 
			this.tabsControl.Controls.Add(this.tabCalendarInfo);
			this.tabsControl.Controls.Add(this.tabCalendarPublish);
			this.tabsControl.Controls.Add(this.tabEventInfo);
			this.tabsControl.Controls.Add(this.tabGroupInfo);
			this.tabsControl.Controls.Add(this.tabAttachments);
			this.tabsControl.Controls.Add(this.tabAlarm);
			this.tabsControl.Controls.Add(this.tabSubscribe);
			this.tabsControl.Controls.Add(this.tabDateRange);
			this.tabsControl.Controls.Add(this.tabReoccur);
			this.tabsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabsControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabsControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabsControl.ItemSize = new System.Drawing.Size(34, 35);
			this.tabsControl.Location = new System.Drawing.Point(0, 0);
			this.tabsControl.Name = "tabsControl";
			this.tabsControl.SelectedIndex = 0;
			this.tabsControl.Size = new System.Drawing.Size(400, 552);
			this.tabsControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabsControl.TabIndex = 0;
			this.tabsControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabsControl_DrawItem);
			// 
			// tabCalendarInfo
			// 
			this.tabCalendarInfo.Controls.Add(this.calendarInfo);
			this.tabCalendarInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabCalendarInfo.Location = new System.Drawing.Point(4, 39);
			this.tabCalendarInfo.Name = "tabCalendarInfo";
			this.tabCalendarInfo.Size = new System.Drawing.Size(392, 509);
			this.tabCalendarInfo.TabIndex = 0;
			// 
			// calendarInfo
			// 
			this.calendarInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.calendarInfo.Calendar = null;
			this.calendarInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.calendarInfo.Location = new System.Drawing.Point(0, 0);
			this.calendarInfo.Name = "calendarInfo";
			this.calendarInfo.Size = new System.Drawing.Size(392, 509);
			this.calendarInfo.TabIndex = 0;
			this.calendarInfo.CalendarChanged += new OnCalendarChanged(this.calendarInfo_CalendarChanged);
			// 
			// tabCalendarPublish
			// 
			this.tabCalendarPublish.Controls.Add(this.calendarPublish);
			this.tabCalendarPublish.Location = new System.Drawing.Point(4, 39);
			this.tabCalendarPublish.Name = "tabCalendarPublish";
			this.tabCalendarPublish.Size = new System.Drawing.Size(392, 509);
			this.tabCalendarPublish.TabIndex = 1;
			// 
			// calendarPublish
			// 
			this.calendarPublish.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.calendarPublish.Calendar = null;
			this.calendarPublish.Dock = System.Windows.Forms.DockStyle.Fill;
			this.calendarPublish.Location = new System.Drawing.Point(0, 0);
			this.calendarPublish.Name = "calendarPublish";
			this.calendarPublish.Size = new System.Drawing.Size(392, 509);
			this.calendarPublish.TabIndex = 0;
			// 
			// tabEventInfo
			// 
			this.tabEventInfo.Controls.Add(this.appointmentInfo);
			this.tabEventInfo.Location = new System.Drawing.Point(4, 39);
			this.tabEventInfo.Name = "tabEventInfo";
			this.tabEventInfo.Size = new System.Drawing.Size(392, 509);
			this.tabEventInfo.TabIndex = 3;
			// 
			// appointmentInfo
			// 
			this.appointmentInfo.Appointment = null;
			this.appointmentInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.appointmentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appointmentInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.appointmentInfo.Location = new System.Drawing.Point(0, 0);
			this.appointmentInfo.Name = "appointmentInfo";
			this.appointmentInfo.ReadOnly = false;
			this.appointmentInfo.Size = new System.Drawing.Size(392, 509);
			this.appointmentInfo.TabIndex = 0;
			this.appointmentInfo.BeforeAppointmentChanged += new OnBeforeAppointmentChanged(this.allComponents_BeforeAppointmentChanged);
			this.appointmentInfo.AppointmentChanged += new OnAppointmentChanged(this.appointmentInfo_AppointmentChanged);
			this.appointmentInfo.AppointmentMoveCopy += new SynoNor.Properties.Properties.OnAppointmentMoveCopy(this.appointmentInfo_AppointmentMoveCopy);
			// 
			// tabGroupInfo
			// 
			this.tabGroupInfo.Controls.Add(this.groupInfo);
			this.tabGroupInfo.Location = new System.Drawing.Point(4, 39);
			this.tabGroupInfo.Name = "tabGroupInfo";
			this.tabGroupInfo.Size = new System.Drawing.Size(392, 509);
			this.tabGroupInfo.TabIndex = 11;
			// 
			// groupInfo
			// 
			this.groupInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.groupInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupInfo.Group = null;
			this.groupInfo.Location = new System.Drawing.Point(0, 0);
			this.groupInfo.Name = "groupInfo";
			this.groupInfo.Size = new System.Drawing.Size(392, 509);
			this.groupInfo.TabIndex = 0;
			this.groupInfo.GroupChanged += new OnGroupChanged(this.groupInfo_GroupChanged);
			// 
			// tabAttachments
			// 
			this.tabAttachments.Controls.Add(this.appointmentAttachments);
			this.tabAttachments.Location = new System.Drawing.Point(4, 39);
			this.tabAttachments.Name = "tabAttachments";
			this.tabAttachments.Size = new System.Drawing.Size(392, 509);
			this.tabAttachments.TabIndex = 7;
			// 
			// appointmentAttachments
			// 
			this.appointmentAttachments.Appointment = null;
			this.appointmentAttachments.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.appointmentAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appointmentAttachments.Location = new System.Drawing.Point(0, 0);
			this.appointmentAttachments.Name = "appointmentAttachments";
			this.appointmentAttachments.Size = new System.Drawing.Size(392, 509);
			this.appointmentAttachments.TabIndex = 0;
			this.appointmentAttachments.AppointmentChanged += new OnAppointmentChanged(this.appointmentInfo_AppointmentChanged);
			// 
			// tabAlarm
			// 
			this.tabAlarm.Controls.Add(this.appointmentAlarms);
			this.tabAlarm.Location = new System.Drawing.Point(4, 39);
			this.tabAlarm.Name = "tabAlarm";
			this.tabAlarm.Size = new System.Drawing.Size(392, 509);
			this.tabAlarm.TabIndex = 4;
			// 
			// appointmentAlarms
			// 
			this.appointmentAlarms.Appointment = null;
			this.appointmentAlarms.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.appointmentAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appointmentAlarms.Location = new System.Drawing.Point(0, 0);
			this.appointmentAlarms.Name = "appointmentAlarms";
			this.appointmentAlarms.Size = new System.Drawing.Size(392, 509);
			this.appointmentAlarms.TabIndex = 0;
			this.appointmentAlarms.BeforeAppointmentChanged += new OnBeforeAppointmentChanged(this.allComponents_BeforeAppointmentChanged);
			this.appointmentAlarms.AppointmentChanged += new OnAppointmentChanged(this.appointmentInfo_AppointmentChanged);
		
			// 
			// tabSubscribe
			// 
			this.tabSubscribe.Controls.Add(this.calendarSubscribe);
			this.tabSubscribe.Location = new System.Drawing.Point(4, 39);
			this.tabSubscribe.Name = "tabSubscribe";
			this.tabSubscribe.Size = new System.Drawing.Size(392, 509);
			this.tabSubscribe.TabIndex = 2;
			// 
			// calendarSubscribe
			// 
			this.calendarSubscribe.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.calendarSubscribe.Calendar = null;
			this.calendarSubscribe.Dock = System.Windows.Forms.DockStyle.Fill;
			this.calendarSubscribe.Location = new System.Drawing.Point(0, 0);
			this.calendarSubscribe.Name = "calendarSubscribe";
			this.calendarSubscribe.Size = new System.Drawing.Size(392, 509);
			this.calendarSubscribe.TabIndex = 0;
			this.calendarSubscribe.CalendarChanged += new OnCalendarChanged(this.calendarInfo_CalendarChanged);
		
			// 
			// tabDateRange
			// 
			this.tabDateRange.Controls.Add(this.dateRangeInfo);
			this.tabDateRange.Location = new System.Drawing.Point(4, 39);
			this.tabDateRange.Name = "tabDateRange";
			this.tabDateRange.Size = new System.Drawing.Size(392, 509);
			this.tabDateRange.TabIndex = 13;
			// 
			// dateRangeInfo
			// 
			this.dateRangeInfo.AllDayEvent = true;
			this.dateRangeInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
			this.dateRangeInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateRangeInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateRangeInfo.Location = new System.Drawing.Point(0, 0);
			this.dateRangeInfo.Name = "dateRangeInfo";
			this.dateRangeInfo.Range = null;
			this.dateRangeInfo.Size = new System.Drawing.Size(392, 509);
			this.dateRangeInfo.TabIndex = 0;
			this.dateRangeInfo.DateRangeChanged += new OnDateRangeChanged(this.dateRangeInfo_DateRangeChanged);
			// 
			// tabReoccur
			// 
			this.tabReoccur.Controls.Add(this.appointmentRecurrance);
			this.tabReoccur.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabReoccur.Location = new System.Drawing.Point(4, 39);
			this.tabReoccur.Name = "tabReoccur";
			this.tabReoccur.Size = new System.Drawing.Size(392, 509);
			this.tabReoccur.TabIndex = 9;
			// 
			// appointmentRecurrance
			// 
			this.appointmentRecurrance.Appointment = null;
			this.appointmentRecurrance.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.appointmentRecurrance.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appointmentRecurrance.Location = new System.Drawing.Point(0, 0);
			this.appointmentRecurrance.Name = "appointmentRecurrance";
			this.appointmentRecurrance.Size = new System.Drawing.Size(392, 509);
			this.appointmentRecurrance.TabIndex = 0;
			this.appointmentRecurrance.AppointmentChanged += new OnAppointmentChanged(this.appointmentInfo_AppointmentChanged);
			// 
			// Properties
			// 
			this.Controls.Add(this.tabsControl);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Properties";
			this.Size = new System.Drawing.Size(400, 552);
			this.Resize += new System.EventHandler(this.Properties_Resize);
			this.tabsControl.ResumeLayout(false);
			this.tabCalendarInfo.ResumeLayout(false);
			this.tabCalendarPublish.ResumeLayout(false);
			this.tabEventInfo.ResumeLayout(false);
			this.tabGroupInfo.ResumeLayout(false);
			this.tabAttachments.ResumeLayout(false);
			this.tabAlarm.ResumeLayout(false);
			this.tabSubscribe.ResumeLayout(false);
			this.tabDateRange.ResumeLayout(false);
			this.tabReoccur.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component_Designer_generated_code

		#region Setting_View

		/// <summary>
		/// Rebuilds the tab strip for the requested layout; every case except CALENDAR may return
		/// early when the layout already matches, which keeps the selected tab.
		/// </summary>
		private void SetStatus(eStati status)
		{
			eStati s = status;

			switch(s)
			{
				// No same-status check here, because the next calendar may differ in its
				// Subscribed or Published flags; at most one extra tab is added, and Subscribed
				// takes precedence.
				case eStati.CALENDAR:
					eStatus = status;
					ClearTabs();
					tabsControl.TabPages.Add(tabCalendarInfo);

                    // view holds an ICCalendar at this point because SetView assigned it before
                    // setting Status.
                    if (((ICCalendar)view).Subscribed)
                    {
                        tabsControl.TabPages.Add(tabSubscribe);
                    }
                    else if (((ICCalendar)view).Published)
                    {
                        tabsControl.TabPages.Add(tabCalendarPublish);
                    }

                    calendarInfo.SetFocus();
					break;
				case eStati.EVENT:

					// The appointment checked is the new one, since SetView sets
					// appointmentInfo.Appointment before Status. An unsubscribed event shows five
					// tabs (info, alarm, recurrence, attachments, invitees) and a subscribed one
					// shows four, so with more than two tabs an unsubscribed or calendar-less
					// event keeps the current strip and a subscribed one rebuilds.
					if (status == eStatus)
					{
						if (tabsControl.TabPages.Count > 2)
						{
							if (appointmentInfo.Appointment.Calendar == null || !appointmentInfo.Appointment.Calendar.Subscribed)
							{
								return;
							}
						}
						else
						{
							if (appointmentInfo.Appointment.Calendar != null)
							{
								if (appointmentInfo.Appointment.Calendar.Subscribed)
								{
									return;
								}
							}
						}

					}

					eStatus = status;

					ClearTabs();
					tabsControl.TabPages.Add(tabEventInfo);

					// The alarm tab is left out only when the appointment has a calendar and that
					// calendar is subscribed; a null appointment or a null calendar still gets it.
					if (appointmentInfo.Appointment != null)
					{
						if (appointmentInfo.Appointment.Calendar != null)
						{
							if (!appointmentInfo.Appointment.Calendar.Subscribed)
							{
								tabsControl.TabPages.Add(tabAlarm);
							}
						}
						else
						{
							tabsControl.TabPages.Add(tabAlarm);
						}
					}
					else
					{
						tabsControl.TabPages.Add(tabAlarm);
					}
					// Added in every case; for a subscribed calendar SetView has already disabled
					// the recurrence and attachment editors.
					tabsControl.TabPages.Add(tabReoccur);
					tabsControl.TabPages.Add(tabAttachments);
					tabsControl.TabPages.Add(tabInvitees);

					break;
				case eStati.GROUP:
					// The focus call comes before the same-status check, so choosing another group
					// refocuses the editor without rebuilding the tabs.
					this.groupInfo.SetFocus();
					 
					if (status == eStatus)
						return;
					eStatus = status;

					ClearTabs();
					tabsControl.TabPages.Add(tabGroupInfo);
					break;
				// Clears every tab; SetTabSize then returns at once because the count is 0.
				case eStati.NONE:
					if (status == eStatus)
						return;

					eStatus = status;

					ClearTabs();
					break;
				case eStati.DATE_RANGE:
					if (status == eStatus)
						return;

					eStatus = status;

					ClearTabs();
					tabsControl.TabPages.Add(tabDateRange);
					break;

			}

			// Reached only when no case returned early, after the page count has changed.
			SetTabSize();

		}

		/// <summary>
		/// Mono's TabControl fails when the page that holds the active control is the last one removed, so the
		/// tabs become the active control first (the editor left commits its edit).
		/// </summary>
		private void ClearTabs()
		{
			// Both this control and its form are checked because each ContainerControl tracks its
			// own ActiveControl; FindForm is null while the control is not on a form, and the null
			// test skips that case.
			foreach (ContainerControl container in new ContainerControl[] { this, FindForm() })
				if (container != null && container.ActiveControl != null && tabsControl.Contains(container.ActiveControl))
					container.ActiveControl = tabsControl;
			tabsControl.TabPages.Clear();
		}

		/// <summary>
		/// The type tests run in order and the first match wins; null and unrecognised objects fall
		/// through to NONE, while view still holds the object.
		/// </summary>
		private void SetView(Object _view)
		{
			this.view = _view;
				
			if (view is ICCalendar)
			{
				ICCalendar calendar = (ICCalendar)view;
				this.calendarInfo.Calendar = calendar;
				this.calendarPublish.Calendar = calendar;
				this.calendarSubscribe.Calendar = calendar;
				this.Status = eStati.CALENDAR;
			}
			else if (view is Infragistics.Win.UltraWinSchedule.Appointment)
			{
				Infragistics.Win.UltraWinSchedule.Appointment appointment = (Infragistics.Win.UltraWinSchedule.Appointment)view;


				this.appointmentAlarms.Appointment = appointment;
				this.appointmentInfo.Appointment = appointment;
				this.appointmentInvitees.Appointment = appointment;

				// For a subscribed calendar the info editor becomes read-only and the attachment
				// and recurrence editors are disabled, but they are still given an appointment so
				// they can show it.
				if (appointment.Calendar.Subscribed)
				{
					this.appointmentInfo.ReadOnly = true;
					this.appointmentAttachments.Enabled = false;
					this.appointmentRecurrance.Enabled = false;

					// When IsRecurrence is set, the attachment and recurrence editors get
					// appointment.Recurrence rather than the appointment itself; the info, alarm
					// and invitee editors always get the appointment.
					if (appointment.IsRecurrence)
					{
						this.appointmentAttachments.Appointment = appointment.Recurrence;
						this.appointmentRecurrance.Appointment = appointment.Recurrence;
					}
					else
					{
						this.appointmentAttachments.Appointment = appointment;
						this.appointmentRecurrance.Appointment = appointment;
					}			
				}
				else
				{
					this.appointmentInfo.ReadOnly = false;
					this.appointmentRecurrance.Enabled = true;
					
					// In an editable calendar, attachments are disabled for an appointment with
					// IsRecurrence set, while recurrence editing stays enabled.
					if (appointment.IsRecurrence)
					{
						this.appointmentAttachments.Enabled = false;
						this.appointmentAttachments.Appointment = appointment.Recurrence;
						this.appointmentRecurrance.Appointment = appointment.Recurrence;
					}
					else
					{
						this.appointmentAttachments.Enabled = true;
						this.appointmentAttachments.Appointment = appointment;
						this.appointmentRecurrance.Appointment = appointment;
					}
				}
			
				// Set last so that SetStatus sees the appointment already pushed into
				// appointmentInfo.
				this.Status = eStati.EVENT;
							
			}	
			else if (view is Renrero.Shared.CalendarBeans.Groups.ICGroup)
			{
				this.groupInfo.Group = (Renrero.Shared.CalendarBeans.Groups.ICGroup)this.view;
				this.Status = eStati.GROUP;
			}
			else if (view is ICDateRange)
			{
				this.dateRangeInfo.Range = (ICDateRange)this.view;
				this.Status = eStati.DATE_RANGE;
			}
			else
			{
				this.Status = eStati.NONE;
			}


		}
		
		public void SetAppointmentAlarmPane(Infragistics.Win.UltraWinSchedule.Appointment appointment)
		{
			// Reference comparison: the view is switched only for a different object, which keeps
			// the current tabs and editor state when it is the same one.
			if (view != appointment)
			{
				SetView(appointment);
			}

			tabsControl.SelectedTab = tabAlarm;
			this.appointmentAlarms.Focus();
		}

		public void SetAppointmentRecurrencePane(Infragistics.Win.UltraWinSchedule.Appointment appointment)
		{
			if (view != appointment)
			{
				SetView(appointment);
			}

			tabsControl.SelectedTab = tabReoccur;
			this.appointmentRecurrance.Focus();
		}

		/// <summary>
		/// With typing set, the info editor gets FocusAndType instead of a plain Focus.
		/// </summary>
		public void SetAppointmentInfoPane(Infragistics.Win.UltraWinSchedule.Appointment appointment,
											bool typing)
		{
			if (view != appointment)
			{
				SetView(appointment);
			}

			tabsControl.SelectedTab = tabEventInfo;
			if (typing)
			{
				this.appointmentInfo.FocusAndType();
			}
			else
			{
				this.appointmentInfo.Focus();
			}
		}

		/// <summary>
		/// Ignores any appointment other than the one shown; for that one it reruns SetView, so the
		/// read-only state, enabled editors and tab layout are worked out again.
		/// </summary>
		public void UpdateAppointmentInfoPane(Infragistics.Win.UltraWinSchedule.Appointment appointment)
		{
			if (view != appointment)
			{
				return;
			}

			SetView(appointment);
		}

		/// <summary>The contacts join the invitees of the event shown, as when they are dropped on its invitee list.</summary>
		public void AddInvitees(Renrero.Shared.CalendarBeans.Contacts.ContactList contacts)
		{
			// Contacts are ignored unless an appointment is being shown.
			if (view is Infragistics.Win.UltraWinSchedule.Appointment)
				this.appointmentInvitees.AddInvitees(contacts);
		}

		public void RefreshCalendarList()
		{
			this.appointmentInfo.RefreshCalendarList();
		}

		/// <summary>
		/// The subject state and the all-day flag are applied on every call, even when the range is
		/// already the view.
		/// </summary>
		public void SetDateRangeInfoPane(ICDateRange range, 
														bool allDay,
														bool enableSubject)
		{
			if (view != range)
			{
				SetView(range);
			}

			if (enableSubject)
			{
				dateRangeInfo.EnableSubject();
			}
			else
			{
				dateRangeInfo.DisableSubject();
			}

			dateRangeInfo.AllDayEvent = allDay;
		}

		/// <summary>
		/// Each bitmap is read from a manifest resource stream of the assembly that defines this
		/// control.
		/// </summary>
		private void LoadImages()
		{
			backgroundoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Background_Off.bmp"));
			backgroundon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Background.bmp"));

			infoon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Properties.bmp"));
			infooff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Properties_Off.bmp"));

			alarmon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Alarm.bmp"));
			alarmoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Alarm_Off.bmp"));

			attachmentson = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Attachments.bmp"));
			attachmentsoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Attachments_Off.bmp"));

			attendeeson = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Attendees.bmp"));
			attendeesoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Attendees_Off.bmp"));

			publishedon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Published.bmp"));
			publishedoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Published_Off.bmp"));

			reoccurranceon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Reoccurrance.bmp"));
			reoccurranceoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Reoccurrance_Off.bmp"));

			subscribedon = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Subscribed.bmp"));
			subscribedoff = new Bitmap(Assembly.GetAssembly(typeof(Properties)).GetManifestResourceStream("SynoNor.Images.Properties.Subscribed_Off.bmp"));		
		}

		/// <summary>
		/// Shares the control's width evenly among the tab headers. For example, width 400 with 5
		/// tabs gives (400 - 3) / 5 = 79 per header; the header height is kept.
		/// </summary>
		private void SetTabSize()
		{
			int tabSize;

			// With no tabs there is nothing to size, and returning here avoids dividing by zero.
			if (tabsControl.TabPages.Count <= 0)
			{
				return;
			}

			tabSize = (this.tabsControl.Width -3) / tabsControl.TabPages.Count;

			// A width below 3 would give a negative size, so it is clamped to 0.
			if (tabSize < 0)
				tabSize = 0;
			
			tabsControl.ItemSize = new Size(tabSize,tabsControl.ItemSize.Height);
		}

		/// <summary>
		/// Fills the header with the on or off background, then draws the tab's icon in a rectangle
		/// as wide as infoon and centred in the header.
		/// </summary>
		private void tabsControl_DrawItem(object sender, DrawItemEventArgs e)
		{
			TabPage p = tabsControl.TabPages[e.Index];
			int height;
			  
			// A selected tab draws its icon at the bitmap's own height; other tabs stretch it to
			// the header height.
			if (e.State == DrawItemState.Selected)
			{
				height = infoon.Height;
			}
			else
			{
				height = e.Bounds.Height;
			}
   
			// For example, a 79-wide header at left 0 with a 32-wide icon puts the icon at x = 39
			// - 16 + 0 = 23.
			Rectangle r = new Rectangle(e.Bounds.Width / 2 - infoon.Width / 2 +e.Bounds.Left , e.Bounds.Top, infoon.Width, height);

			if (e.State == DrawItemState.Selected)
			{
				TextureBrush brush;
				brush = new TextureBrush(backgroundon);
				e.Graphics.FillRectangle(brush, e.Bounds);
			}
			else
			{
				TextureBrush brush;
				brush = new TextureBrush(backgroundoff);
				e.Graphics.FillRectangle(brush, e.Bounds);
			}

			// The calendar, group and event info tabs all use the same info icon pair.
			if (p == tabCalendarInfo)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(infoon, r);
				}
				else
				{
					e.Graphics.DrawImage(infooff, r);
				}
			}
			if (p == tabGroupInfo)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(infoon, r);
				}
				else
				{
					e.Graphics.DrawImage(infooff, r);
				}
			}
			else if (p == tabCalendarPublish)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(publishedon, r);
				}
				else
				{
					e.Graphics.DrawImage(publishedoff, r);
				}
			}
			else if (p == tabSubscribe)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(subscribedon, r);
				}
				else
				{
					e.Graphics.DrawImage(subscribedoff, r);
				}
			}
			else if (p == tabEventInfo)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(infoon, r);
				}
				else
				{
					e.Graphics.DrawImage(infooff, r);
				}
			}
			else if (p == tabAlarm)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(alarmon, r);
				}
				else
				{
					e.Graphics.DrawImage(alarmoff, r);
				}
			}
			else if (p == tabAttachments)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(attachmentson, r);
				}
				else
				{
					e.Graphics.DrawImage(attachmentsoff, r);
				}
			}
			else if (p == tabInvitees)
			{
				e.Graphics.DrawImage(e.State == DrawItemState.Selected ? attendeeson : attendeesoff, r);
			}
			else if (p == tabReoccur)
			{
				if (e.State == DrawItemState.Selected)
				{
					e.Graphics.DrawImage(reoccurranceon, r);
				}
				else
				{
					e.Graphics.DrawImage(reoccurranceoff, r);
				}
			}
			
		}

		#endregion Setting_View

		#region Event_Transfer_Hendlers

		/// <summary>
		/// Re-raises with this control as sender, for changes from both the calendar info and the
		/// subscribe editors.
		/// </summary>
		private void calendarInfo_CalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			if (CalendarChanged != null)
			{
				CalendarChanged(this, e);
			}
		}
		
		/// <summary>
		/// Shared by every appointment editor and the invitee editor; each change is re-raised with
		/// this control as sender.
		/// </summary>
		private void appointmentInfo_AppointmentChanged(object sender, AppointmentChangedEventArgs e)
		{			
			if (AppointmentChanged != null)
			{
				AppointmentChanged(this, e);
			}
		}

		private void appointmentInvitees_ContactsClicked(object sender,System.EventArgs e)
		{
			if (RequestContacts != null)
			{
				RequestContacts(this,e);
			}
		}

		private void groupInfo_GroupChanged(object sender, GroupChangedEventArgs e)
		{
			if (GroupChanged != null)
			{
				GroupChanged(this,e);
			}
		}

		#endregion Event_Transfer_Hendlers

		/// <summary>
		/// Recomputes the header widths whenever the control changes size, because they depend on
		/// its width.
		/// </summary>
		private void Properties_Resize(object sender, System.EventArgs e)
		{
			SetTabSize();
		}

		/// <summary>
		/// Unlike most relays, this passes on the original editor as sender, and the same
		/// CancelAppointmentEventArgs instance, so a subscriber's cancel reaches the editor.
		/// </summary>
		private void allComponents_BeforeAppointmentChanged(object sender, CancelAppointmentEventArgs e)
		{
			if (BeforeAppointmentChanged != null)
			{
				BeforeAppointmentChanged(sender, e);
			}
		}

		private void OnFinishedPublishing(object sender,FinishedPublishingEventArgs e)
		{
			if (onFinishedPublishing != null)
				onFinishedPublishing(this,e);
		}

		/// <summary>
		/// Also passes on the original sender rather than this control.
		/// </summary>
		private void dateRangeInfo_DateRangeChanged(object sender, DateRangeChangedEventArgs e)
		{
			if (DateRangeChanged != null)
			{
				DateRangeChanged(sender, e);
			}
		}

		private void appointmentInfo_AppointmentMoveCopy(object sender, AppointmentMoveCopyEventArgs e)
		{
			if (AppointmentMoveCopy != null)
			{
				AppointmentMoveCopy(this,e);
			}
		}

		/// <summary>
		/// Relays calendar changes from the info and recurrence editors with this control as
		/// sender.
		/// </summary>
		private void appointment_change(object sender, Renrero.Shared.CalendarAgent.Calendars.CalendarEventArgs e)
		{
			if (CalInfoCalendarChanged != null)
				this.CalInfoCalendarChanged(this,e);
		}


	}
}
