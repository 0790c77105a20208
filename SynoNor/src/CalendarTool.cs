/*
 * Wraps a calendar bar and a multi-month year pane in one panel and passes the bar's selection,
 * properties, publishing and sync events on to this control's own subscribers. The host calls
 * HookUp to give both child controls one CalendarInfo. SelectCalendar, Publish and
 * OnCalendarChanged hand their work to the bar. Selection lives only in the bar: SelectedCalendar
 * and SelectedGroup read the bar's selected item and return its calendar or group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Renrero.Synchronize;
using Renrero.Shared;

using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

using Renrero.Shared.CalendarAgent;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.CalendarAgent.Filters;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;

namespace SynoNor
{
	/// <summary>
	/// Side panel that holds the calendar bar and the year pane and re-raises the bar's events to
	/// the host.
	/// </summary>
	public class CalendarTool : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// FinishedPublishing and FinishedUnPublishing share this signature, and handlers receive
		/// the bar's FinishedPublishingEventArgs unchanged.
		/// </summary>
		public delegate void FinishedPublishingDelegate( object sender, FinishedPublishingEventArgs e );
		public event FinishedPublishingDelegate FinishedPublishing;
		public event FinishedPublishingDelegate FinishedUnPublishing;

		public event CalendarItem.OnCalendarSelected CalendarSelected;
		public event CalendarGroup.OnGroupSelected GroupSelected;
		public event CalendarBar.OnShowProperties ShowProperties;
		public event CalendarInfo.OnSyncWithPalm SyncWithPalm;

		/// <summary>
		/// Returns the bar's SyncMenuItemSharedProps as is, with no wrapping.
		/// </summary>
		public SharedProps CalendarBarSyncMenuItemSharedProps
		{
			get { return calendarBar.SyncMenuItemSharedProps; }
		}

		/// <summary>
		/// This only toggles the pane's visibility, and nothing in this control moves or resizes
		/// the calendar bar in response.
		/// </summary>
		public bool YearVisible
		{
			get { return paneYear.Visible; }
			set { paneYear.Visible = value; }
		}
		public CalendarBar Calendars
		{
			get { return calendarBar; }
		}
		public UltraMonthViewMulti PaneYear
		{
			get { return paneYear; }
		}
		public ICCalendar SelectedCalendar
		{
			get
			{
				// Null when nothing is selected.
				return Calendars.SelectedCalendar != null ? Calendars.SelectedCalendar.Calendar : null;
			}
		}
		/// <summary>
		/// Works like SelectedCalendar and gives null when the bar has no selected group.
		/// </summary>
		public ICGroup SelectedGroup
		{
			get
			{
				return Calendars.SelectedGroup != null ? Calendars.SelectedGroup.Group : null;
			}
		}
		/// <summary>
		/// Both child controls are created in InitializeComponent, so they are null until the
		/// constructor has called it.
		/// </summary>
		private UltraMonthViewMulti paneYear;
		private UltraCalendarLook multiCalendarLook;
		private System.Windows.Forms.Panel groupPanel;
		private CalendarBar calendarBar;

		/// <summary>
		/// Nothing here assigns this field, so Dispose finds it null and skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CalendarTool()
		{
			InitializeComponent();
			// Hooked here rather than in InitializeComponent, so designer edits do not remove it.
			calendarBar.SyncWithPalm += new CalendarInfo.OnSyncWithPalm( CalendarTool_SyncWithPalm );
			// Set after InitializeComponent, because paneYear only exists from then on.
			paneYear.DrawFilter = new MultiMonthView();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarTool));
			Infragistics.Win.Appearance  appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance  appearance18 = new Infragistics.Win.Appearance();
			this.calendarBar = new CalendarBar();
			this.paneYear = new Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti();
			this.multiCalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook();
			this.groupPanel = new System.Windows.Forms.Panel();
			this.groupPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// calendarBar
			// 
			this.calendarBar.AllowDrop = true;
			this.calendarBar.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.calendarBar.AutoScroll = true;
			this.calendarBar.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 250 ) ), ( ( System.Byte )( 250 ) ), ( ( System.Byte )( 250 ) ) );
			this.calendarBar.Editable = true;
			this.calendarBar.IndicatedCalendar = null;
			this.calendarBar.Location = new System.Drawing.Point( 0, 0 );
			this.calendarBar.Name = "calendarBar";
			this.calendarBar.SelectedCalendar = null;
			this.calendarBar.SelectedGroup = null;
			this.calendarBar.Size = new System.Drawing.Size( 160, 433 );
			this.calendarBar.TabIndex = 0;
			this.calendarBar.FinishedUnPublishing += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarBar.FinishedPublishingDelegate(this.calendarBar_FinishedUnPublishing);
			this.calendarBar.FinishedPublishing += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarBar.FinishedPublishingDelegate(this.calendarBar_FinishedPublishing);
			this.calendarBar.ShowProperties += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarBar.OnShowProperties(this.calendarBar_ShowProperties);
			this.calendarBar.GroupSelected += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarGroup.OnGroupSelected(this.calendarBar_GroupSelected);
			this.calendarBar.CalendarSelected += new Renrero.Shared.CalendarAgent.CalendarBar.CalendarItem.OnCalendarSelected(this.calendarBar_CalendarSelected);
			// 
			// paneYear
			// 
			this.paneYear.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			appearance1.BackColor = System.Drawing.Color.Transparent;
			appearance1.ImageBackground = ( ( System.Drawing.Image )( resources.GetObject( "appearance1.ImageBackground" ) ) );
			appearance1.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.Stretched;
			this.paneYear.Appearance = appearance1;
			this.paneYear.BackColor = System.Drawing.SystemColors.Window;
			this.paneYear.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.paneYear.BorderStyleCalendar = Infragistics.Win.UIElementBorderStyle.None;
			this.paneYear.BorderStyleDay = Infragistics.Win.UIElementBorderStyle.None;
			this.paneYear.BorderStyleMonthHeader = Infragistics.Win.UIElementBorderStyle.None;
			this.paneYear.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
			this.paneYear.CalendarAlign = System.Drawing.ContentAlignment.TopCenter;
			this.paneYear.CalendarLook = this.multiCalendarLook;
			this.paneYear.Location = new System.Drawing.Point( 0, 434 );
			this.paneYear.MonthHeaderPadding = new System.Drawing.Size( 0, 2 );
			appearance3.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 240 ) ), ( ( System.Byte )( 246 ) ), ( ( System.Byte )( 250 ) ) );
			appearance3.BorderColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 175 ) ), ( ( System.Byte )( 199 ) ), ( ( System.Byte )( 218 ) ) );
			this.paneYear.MonthPopupAppearance = appearance3;
			this.paneYear.Name = "paneYear";
			this.paneYear.ResizeMode = Infragistics.Win.UltraWinSchedule.ResizeMode.Year;
			appearance9.BorderColor = System.Drawing.Color.Transparent;
			appearance9.ForeColor = System.Drawing.Color.Transparent;
			this.paneYear.ScrollButtonAppearance = appearance9;
			this.paneYear.Size = new System.Drawing.Size( 160, 126 );
			this.paneYear.SupportThemes = false;
			this.paneYear.TabIndex = 2;
			this.paneYear.TrailingDaysVisible = false;
			// 
			// multiCalendarLook
			// 
			appearance12.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 248 ) ), ( ( System.Byte )( 200 ) ), ( ( System.Byte )( 24 ) ) );
			this.multiCalendarLook.ActiveDayAppearance = appearance12;
			appearance13.TextHAlign = Infragistics.Win.HAlign.Center;
			this.multiCalendarLook.DayAppearance = appearance13;
			appearance14.BorderColor = System.Drawing.Color.Transparent;
			this.multiCalendarLook.DayOfWeekHeaderAppearance = appearance14;
			appearance15.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			this.multiCalendarLook.DayWithActivityAppearance = appearance15;
			appearance16.BackColor = System.Drawing.Color.Transparent;
			appearance16.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			this.multiCalendarLook.MonthHeaderAppearance = appearance16;
			appearance17.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 248 ) ), ( ( System.Byte )( 200 ) ), ( ( System.Byte )( 24 ) ) );
			appearance17.ForeColor = System.Drawing.Color.Black;
			this.multiCalendarLook.SelectedDayAppearance = appearance17;
			appearance18.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 153 ) ), ( ( System.Byte )( 204 ) ), ( ( System.Byte )( 255 ) ) );
			this.multiCalendarLook.TodayAppearance = appearance18;
			// 
			// groupPanel
			// 
			this.groupPanel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.groupPanel.Controls.Add( this.paneYear );
			this.groupPanel.Controls.Add( this.calendarBar );
			this.groupPanel.ForeColor = System.Drawing.Color.Black;
			this.groupPanel.Location = new System.Drawing.Point( 0, 0 );
			this.groupPanel.Name = "groupPanel";
			this.groupPanel.Size = new System.Drawing.Size( 160, 560 );
			this.groupPanel.TabIndex = 3;
			// 
			// CalendarTool
			// 
			this.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 200 ) ), ( ( System.Byte )( 200 ) ), ( ( System.Byte )( 200 ) ) );
			this.Controls.Add( this.groupPanel );
			this.Name = "CalendarTool";
			this.Size = new System.Drawing.Size( 160, 560 );
			this.Resize += new System.EventHandler(this.CalendarTool_Resize);
			this.groupPanel.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// This handler is empty, so on resize the layout comes only from the anchors set in
		/// InitializeComponent.
		/// </summary>
		private void CalendarTool_Resize(object sender, System.EventArgs e)
		{
		}

		private void calendarBar_CalendarSelected( object sender, CalendarSelectedEventArgs e )
		{
			// Re-raised with this control as sender. ShowProperties, FinishedUnPublishing and
			// SyncWithPalm pass the bar's sender instead.
			if ( CalendarSelected != null )
				CalendarSelected( this, e );
		}
		/// <summary>
		/// Like CalendarSelected, this re-raises the event with this control as sender.
		/// </summary>
		private void calendarBar_GroupSelected( object sender, GroupSelectedEventArgs e )
		{
			if ( GroupSelected != null )
				GroupSelected( this, e );
		}
		private void calendarBar_ShowProperties( object sender, ShowPropertiesEventArgs e )
		{
			if ( ShowProperties != null )
				ShowProperties( sender, e );
		}
		/// <summary>
		/// Uses this control as sender, whereas FinishedUnPublishing passes on the bar's sender.
		/// </summary>
		private void calendarBar_FinishedPublishing( object sender, FinishedPublishingEventArgs e )
		{
			if ( FinishedPublishing != null )
				FinishedPublishing( this, e );
		}
		/// <summary>
		/// Reads only e.Calendar and ignores sender, so it can be attached directly to a
		/// CalendarEventArgs event.
		/// </summary>
		public void OnCalendarChanged( object sender, CalendarEventArgs e )
		{
			calendarBar.OnCalendarChanged( e.Calendar );
		}
		public bool SelectCalendar( ICCalendar cal )
		{
			calendarBar.SelectCalendar( cal );
			// Reports only that some calendar is selected afterward; it does not compare the
			// selection with cal.
			return calendarBar.SelectedCalendar != null;
		}
		public void HookUp( CalendarInfo info )
		{
			// The year pane and the calendar bar share the same CalendarInfo.
			paneYear.CalendarInfo = info;
			calendarBar.HookUp( info );
		}
		/// <summary>
		/// Passes both flags to the bar unchanged.
		/// </summary>
		public void Publish( bool secure, bool prompt )
		{
			calendarBar.Publish( secure, prompt );
		}

		/// <summary>
		/// Passes on the bar's sender, not this control.
		/// </summary>
		private void calendarBar_FinishedUnPublishing( object sender, FinishedPublishingEventArgs e )
		{
			if ( FinishedUnPublishing != null )
				FinishedUnPublishing( sender, e );
		}

		/// <summary>
		/// Subscribed in the constructor, so removing the bar in the designer does not silently
		/// drop this forwarding.
		/// </summary>
		private void CalendarTool_SyncWithPalm( object sender, EventArgs e )
		{
			if ( SyncWithPalm != null )
				SyncWithPalm( sender, e );
		}
	}
}
