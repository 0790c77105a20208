/*
 * Handles the main window's commands: creating and deleting events, switching and paging the
 * calendar views, searching, publishing and subscribing calendars, preferences, help and device
 * sync. Before creating or publishing an event, the code checks that a suitable calendar is
 * selected. If none is, it shows a selection dialog prefilled with the first calendar that
 * qualifies. Subscription updates share the CalendarBar.SaveLock flag and the timerSubscribe
 * timer: UpdateSubscribed sets the lock, and the completion callback OnFinishedSubscribing clears
 * it and restarts the timer. The timer interval is the preference in minutes converted to
 * milliseconds. OnFinishedPublishing and OnFinishedUnPublishing handle publish results by steering
 * the embedded browser and the tab strip.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Renrero.Shared;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarAgent;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.CalendarAgent.Filters;
using Renrero.Shared.Utilities;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Synchronize;
using SynoNor.Components;
namespace SynoNor
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : Form
	{
		/// <summary>
		/// Returns true when a new event has a writable calendar to go into, and false when the
		/// user can't or won't pick one. A modifiable current selection passes straight through
		/// without any dialog.
		/// </summary>
		private bool CheckNewAppointment()
		{
			// A calendar that is missing or read-only triggers a search for the first modifiable
			// calendar in CalInfo.Calendars, in collection order.
			if (SelectedCalendar == null || !SelectedCalendar.IsModifyable)
			{
				ICCalendar cal = null;
				foreach (ICCalendar c in CalInfo.Calendars)
				{
					if (c.IsModifyable)
					{
						cal = c;
						break;
					}
				}

				if (cal == null)
				{
					SMessageBox.Show("You currently do not have any calendars that can be edited.  Please create a new calendar.", "New Event");
					return false;
				}

				// The dialog opens on the calendar found above. Choosing a calendar makes it the
				// selected one in calendarTool, so later reads of SelectedCalendar see it.
				Dialogs.SelectCalendarDialog scd = new Dialogs.SelectCalendarDialog(false);
				scd.Calendar = cal;
				ICCalendar selCal;
				if (scd.ShowDialog() == DialogResult.OK)
				{
					selCal = scd.Calendar;
					if (selCal == null)
					{
						return false;
					}
					else
					{
						calendarTool.SelectCalendar(selCal);
					}
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Creates an event from whatever the visible pane has selected, then selects it and opens
		/// it in the properties pane. The month pane is checked first, then the week pane, and the
		/// day pane is the fallback.
		/// </summary>
		private void NewAppointment()
		{
			if (!CheckNewAppointment())
			{
				return;
			}

			Appointment app = null;

			if (paneMonth.Visible)
			{
				// An empty month selection gives no dates to use, so no event is created.
				if (paneMonth.CalendarInfo.SelectedDateRanges.Count == 0 || SelectedCalendar == null)
				{
					return;
				}

				// The event spans the first selected range only; any further selected ranges are
				// ignored.
				app = CalInfo.AddAppointment(SelectedCalendar, paneMonth.CalendarInfo.SelectedDateRanges[0].StartDate, paneMonth.CalendarInfo.SelectedDateRanges[0].EndDate, false);
			}

			else if (paneWeek.Visible)
			{
				// Start and end are both the active day's date, so the event starts with zero
				// length at midnight.
				app = CalInfo.AddAppointment(SelectedCalendar, paneWeek.CalendarInfo.ActiveDay.Date, paneWeek.CalendarInfo.ActiveDay.Date, false);
			}

			else
			{
				// A time-slot selection is used only when its date differs from the pane's
				// MinDate. Otherwise the selected days are used as an all-day span.
				if ((paneDay.SelectedTimeSlotRange != null) && (paneDay.SelectedTimeSlotRange.StartDateTime.Date != paneDay.CalendarInfo.MinDate))
				{
					app = CalInfo.AddAppointment(SelectedCalendar, paneDay.SelectedTimeSlotRange.StartDateTime, paneDay.SelectedTimeSlotRange.EndDateTime, false);
				}
				else
				{
					if (paneDay.SelectedVisibleDays.Count > 0)
					{
						// The span runs from the first to the last selected visible day. For
						// example, selecting Tuesday to Thursday gives a three-day all-day event.
						app = CalInfo.AddAppointment(SelectedCalendar, paneDay.SelectedVisibleDays[0].Date, paneDay.SelectedVisibleDays[paneDay.SelectedVisibleDays.Count - 1].Date, false);
						app.AllDayEvent = true;
					}
					// The all-day path returns here, so the selection and properties-pane steps
					// below are not run for it.
					return;
				}
			}

			if (app != null)
			{
				SelectAppointment(app);
				properties.View = app;
				TogglePane(properties, true);
			}
		}

		/// <summary>
		/// Creates an event with explicit times and text after the same calendar check. It targets
		/// calendarTool.SelectedCalendar and opens the appointment's info pane.
		/// </summary>
		private void NewAppointment(DateTime start, DateTime end, bool allDay, string text)
		{
			if (!CheckNewAppointment())
			{
				return;
			}

			Appointment app = CalInfo.AddAppointment(calendarTool.SelectedCalendar, start, end, allDay, text);
			SelectAppointment(app);
			properties.SetAppointmentInfoPane(app, true);
			TogglePane(properties, true);
		}

		/// <summary>
		/// Cancels every scroll except dragging the thumb to a position, so the month pane cannot
		/// be stepped with arrows or paging.
		/// </summary>
		private void paneMonth_BeforeScroll(object sender, BeforeScrollEventArgs e)
		{
			if (e.ScrollAction != ScrollEventType.ThumbPosition)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Keeps keyboard movement in the month pane inside the active month, turns Delete into an
		/// event delete, and swallows every other key. For example, Right on the 31st of January
		/// would reach February, so it is marked handled and blocked.
		/// </summary>
		private void paneMonth_KeyDown(object sender, KeyEventArgs e)
		{
			DateTime ad = paneMonth.CalendarInfo.ActiveDay.Date;
			if (e.KeyCode == Keys.Right)
			{
				if (ad.Month != ad.AddDays(1).Month)
				{
					e.Handled = true;
					return;
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				if (ad.Month != ad.AddDays(-1).Month)
				{
					e.Handled = true;
					return;
				}
			}
			else if (e.KeyCode == Keys.Up)
			{
				// Up and Down move a whole week, so the check looks seven days back or ahead. From
				// the 3rd, Up lands in the previous month and is blocked.
				if (ad.Month != ad.AddDays(-7).Month)
				{
					e.Handled = true;
					return;
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				if (ad.Month != ad.AddDays(7).Month)
				{
					e.Handled = true;
					return;
				}
			}
			else if (e.KeyCode == Keys.Delete)
			{
				OnCalendarDayDelete(sender, e);
				e.Handled = true;
				return;
			}
			else
			{
				// Marking all other keys handled keeps the pane from reacting to them.
				e.Handled = true;
			}
		}

	
		/// <summary>
		/// Runs before an edit is applied to an event and decides which appointment the edit lands
		/// on, or cancels it. The series root asks for confirmation, while a single occurrence asks
		/// whether to change the whole series or just this one.
		/// </summary>
		private void properties_BeforeAppointmentChanged(object sender, Properties.CancelAppointmentEventArgs e)
		{
			Appointment app = e.Appointment;

			if (app.Recurs)
			{
				Dialogs.ModRootRecurrenceDialog mrrd = new Dialogs.ModRootRecurrenceDialog("modify");
				DialogResult dr = mrrd.ShowDialog(this);

				if (dr != DialogResult.OK)
				{
					e.Cancel = true;
				}

				// The date range properties are refreshed whether the user confirmed or cancelled.
				updateDateRangeProperties();

				this.Focus();
			}
			else if (app.IsRecurrence)
			{
				Dialogs.ModRecurrenceDialog mrd = new Dialogs.ModRecurrenceDialog("modify");
				DialogResult dr = mrd.ShowDialog(this);

				if (dr == DialogResult.OK)
				{
					if (mrd.IsAllChecked)
					{
						// Changing all occurrences redirects the edit to the series object instead
						// of the clicked occurrence.
						e.Appointment = app.Recurrence;
					}
					else
					{
						// Changing one occurrence detaches it from the series. A standalone copy
						// is added, the original date is exempted from the series so it no longer
						// repeats there, the occurrence is deleted, and the edit is redirected to
						// the copy.
						Appointment new_app = app.CreateAnomolousCopy();
						CalInfo.AddAppointment(new_app);

						app.Recurrence.AddExemption(app.StartDate);
						
						CalInfo.DeleteAppointment(app);

						e.Appointment = new_app;
					}
				}
				else
				{
					e.Cancel = true;
				}

				this.Focus();
			}
		}

		/// <summary>
		/// Only events raised by a CalendarTabs control are acted on. The Groups, Calendars and
		/// Events toolbar tools are shown only on tab 0.
		/// </summary>
		public void OnTabChanged(object sender, EventArgs e)
		{
			if (sender is CalendarTabs)
			{
				if (calendarTabs1.CurrentTab == 0)
				{
					//Allow calendar documents
					toolbarManager.Tools["Groups"].SharedProps.Visible = true;
					toolbarManager.Tools["Calendars"].SharedProps.Visible = true;
					toolbarManager.Tools["Events"].SharedProps.Visible = true;
				}
				else
				{
					//Not allowed for homepage.
					toolbarManager.Tools["Groups"].SharedProps.Visible = false;
					toolbarManager.Tools["Calendars"].SharedProps.Visible = false;
					toolbarManager.Tools["Events"].SharedProps.Visible = false;
				}

				SetTabPanel(calendarTabs1.CurrentTab);
			}
		}

		/// <summary>
		/// Called when an asynchronous subscription update completes. It releases the lock taken by
		/// UpdateSubscribed, tells calInfo the update is finished, and schedules the next periodic
		/// update.
		/// </summary>
		private void OnFinishedSubscribing(object sender, FinishedSubscribingEventArgs e)
		{
			CalendarBar.SaveLock = false;
			calInfo.FinishedSubscribing(null);
			RestartUpdateTimer();
		}

		/// <summary>Starts the periodic update again, unless an interval of zero has turned it off.</summary>
		private void RestartUpdateTimer()
		{
			if (Preferences.Instance.UpdateInterval != 0)
			{
				// The preference is in minutes, so for example an UpdateInterval of 15 sets 900000
				// milliseconds.
				timerSubscribe.Interval = Preferences.Instance.UpdateInterval * 60000;
				timerSubscribe.Start();
			}
		}

		/// <summary>
		/// Publishes all calendars when the network is available. When offline, quiet suppresses
		/// the message, so timer-driven calls fail silently.
		/// </summary>
		public void UpdatePublished(bool quiet)
		{
			if (Network.Available())
			{
				PubSubUtility.Instance.Publish(calInfo.Calendars);
			}
			else if (!quiet)
			{
				SMessageBox.Show("You must be connected to the Internet before re-publishing your calendars.", "Re-Publish");
			}
		}

        public void UpdateSubscribed(bool quiet)
        {
            // SaveLock keeps a second subscription update from starting while one runs. It stays
            // set until OnFinishedSubscribing clears it, and when the network is unavailable
            // it is cleared here at once.
            if (CalendarBar.SaveLock)
            {
                return;
            }

            CalendarBar.SaveLock = true;

            if (Network.Available())
            {
                PubSubUtility.Instance.UpdateSubscribed(calInfo.Calendars, new PubSubUtility.FinishedSubscribingDelegate(OnFinishedSubscribing), this);
            }
            else
            {
                CalendarBar.SaveLock = false;
                RestartUpdateTimer();
                if (!quiet)
                {
                    SMessageBox.Show("You must be connected to the Internet before updating your subscribed calendars.", "Update Subscribed");
                }
            }
        }

		/// <summary>
		/// Sends the subscription list only when online. When offline nothing happens, and a failed
		/// send is only logged by OnFinishedSendingSubscriptionList.
		/// </summary>
		public void SendSubscribedList()
		{
			if (Network.Available())
			{
				PubSubUtility.Instance.SendSubscriptionList(new PubSubUtility.FinishedSendSubscriptionListDelegate(OnFinishedSendingSubscriptionList), this);
			}
		}

		/// <summary>
		/// The warning about the account switch is shown only when the change is not flagged as a
		/// new user. The window title and browser home are refreshed in both cases.
		/// </summary>
		protected void OnUserInfoChanged(object sender, UserChangedEventArgs e)
		{
			if (!e.NewUser)
			{
				SMessageBox.Show("You are now logged in as a different user.\r\n" +
					"\r\nYour local calendars have not been changed.  When you publish or republish calendars, they will be sent to the new account." +
					"\r\n\r\nPublished calendars will not appear on the new account's web page until you republish them.  Calendars on the old account's web page will not be updated.",
					"Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}

			SetUsername();
			
			browser.Homepage = Constants.Homepage;
			browser.GoHome();
		}

		protected void SetUsername()
		{
			// An empty username gives the unregistered title; any other value is appended to the
			// registered title.
			if (User.Instance.Username == "")
			{
				this.Text = "lorraRia - Unregistered";
			}
			else
			{
				this.Text = "lorraRia - Registered to " + User.Instance.Username;
			}
		}

		/// <summary>
		/// Shows the calendar panel for 0 or the homepage panel for 1, and ignores any other index.
		/// Both panels are hidden first so exactly one ends up visible, with layout suspended
		/// around the change.
		/// </summary>
		protected void SetTabPanel(int i)
		{
			if (i < 0 || i > 1)
			{
				return;
			}

			SuspendLayout();

			theGuts.Visible = false;
			homepagePanel.Visible = false;

			switch (i)
			{
				case 0:
					theGuts.Visible = true;
					break;

				case 1:
					homepagePanel.Visible = true;
					break;
			}

			ResumeLayout();
		}

		private void OnAddGroup(object sender, EventArgs e)
		{
			CalInfo.NewGroup();
            TogglePane(properties, true);
		}

		/// <summary>
		/// A new calendar needs a group to hold it, so nothing happens when no group is selected.
		/// </summary>
		private void OnAddCalendar(object sender, EventArgs e)
		{
			if (calendarTool.SelectedGroup == null)
			{
				return;
			}

			CalInfo.AddCalendar(calendarTool.SelectedGroup, new ICCalendar("New Calendar"));
            TogglePane(properties, true);
		}

		private void OnPublishAll(object sender, EventArgs e)
		{
			UpdatePublished(false);
		}

		/// <summary>
		/// Tells the user when an update or save holds the lock. A direct call to UpdateSubscribed
		/// in that state would just return without any message.
		/// </summary>
		private void OnUpdateAll(object sender, EventArgs e)
		{
            if (CalendarBar.SaveLock)
            {
                SMessageBox.Show(this, "Your calendars are currently updating or saving, please try again in a few moments", "Cannot Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

			UpdateSubscribed(false);
		}

		private void OnPublishCalendar(object sender, EventArgs e)
		{
			PublishCalendar(false);
		}

		private void OnPublishCalendarSecure(object sender, EventArgs e)
		{
			PublishCalendar(true);
		}

		/// <summary>
		/// Publishes the selected calendar, optionally secure. When offline the user is told and
		/// the method stops before any selection dialog.
		/// </summary>
		private void PublishCalendar(bool secure)
		{
			if (!Network.Available())
			{
				SMessageBox.Show("You must be connected to the Internet before publishing.", "Publish");
				return;
			}

			// Publishing needs a modifiable calendar that is not already published. If the
			// selection does not qualify, the first calendar that does is offered in the dialog.
			if (SelectedCalendar == null || !SelectedCalendar.IsModifyable || SelectedCalendar.Published)
			{
				ICCalendar cal = null;
				foreach (ICCalendar c in CalInfo.Calendars)
				{
					if (c.IsModifyable && !c.Published)
					{
						cal = c;
						break;
					}
				}

				if (cal == null)
				{
					SMessageBox.Show("You currently do not have any calendars that can be published.  Please create a new calendar.", "Publish");
					return;
				}

				Dialogs.SelectCalendarDialog scd = new Dialogs.SelectCalendarDialog(true);
				scd.Calendar = cal;
				ICCalendar selCal;
				if (scd.ShowDialog() == DialogResult.OK)
				{
					selCal = scd.Calendar;
					if (selCal == null)
					{
						return;
					}
					else
					{
						calendarTool.SelectCalendar(selCal);
					}
				}
				else
				{
					return;
				}
			}
			// By this point SelectedCalendar is one that was valid for publishing, or one the user
			// picked in the dialog.
			calendarTool.Publish(secure, true);
		}

		private void OnNewAppointment(object sender, EventArgs e)
		{
			NewAppointment();
		}

		private void OnViewToday(object sender, EventArgs e)
		{
			SelectDate(DateTime.Now);
			ReadjustMonthView();
		}

		private void OnSearch(object sender, EventArgs e)
		{
			// Empty search text does nothing. Results go into tlvSearchResults and the search
			// splitter is opened to show them.
			if (searchTextBox.Text != null && searchTextBox.Text.Length > 0)
			{
				Cursor.Current = Cursors.WaitCursor;
				CalInfo.Search(new SearchCriteria(searchTextBox.Text), tlvSearchResults);
				this.searchSplitter.Open = true;
				Cursor.Current = Cursors.Default;
			}
		}

		private void OnAdvancedSearch(object sender, EventArgs e)
		{
			// The dialog is created on first use and the same instance is shown on later calls.
			if (advancedSearch == null)
			{
				advancedSearch = new AdvancedSearch();
			}

			if (advancedSearch.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				CalInfo.Search(advancedSearch.SearchCriteria, tlvSearchResults);
				this.searchSplitter.Open = true;
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Any exception from launching the homepage is swallowed, so a missing handler fails
		/// silently.
		/// </summary>
		private void OnLaunchHomepage(object sender, EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(Constants.Homepage);
			}
			catch
			{
			}
		}

		/// <summary>
		/// After the settings dialog closes, whatever its result, the subscription timer is
		/// reconfigured from the preferences. An interval of zero stops it.
		/// </summary>
		private void OnPreferences(object sender, EventArgs e)
		{
			Settings p = new Settings(InstallConduit.IsConduitSoftwareInstalled());
			p.ShowDialog();

			if (Preferences.Instance.UpdateInterval == 0)
			{
				timerSubscribe.Stop();
			}
			else
			{
				timerSubscribe.Interval = Preferences.Instance.UpdateInterval * 60000;
				timerSubscribe.Start();
			}
		}
		
		private void OnHelp(object sender, EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, ApplicationDirectory + "SemanticCalendar.chm");
		}

		private void OnHelpIndex(object sender, EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelpIndex(this, ApplicationDirectory + "SemanticCalendar.chm");
		}

		/// <summary>
		/// Switches to the browser tab and loads the download page.
		/// </summary>
		private void Upgrade()
		{
			calendarTabs1.CurrentTab = 1;
			browser.Navigate("http://www.calendar-downloads.example/download.html");
		}

		private void OnViewDay(object sender, EventArgs e)
		{
			calInfo.WorkWeekSelectionMode = false;

			// The month pane's active day is captured before the view switches and is then
			// reapplied to the day view.
			DateTime temp = paneMonth.CalendarInfo.ActiveDay.Date;
			View = Views.Day;
			SelectDate(temp);

			// A timed event starting on or after the active day scrolls the view to its start
			// hour. Otherwise the view scrolls to the active day itself.
			if (calInfo.SelectedAppointment != null && !calInfo.SelectedAppointment.AllDayEvent && calInfo.SelectedAppointment.StartDateTime >= calInfo.ActiveDay.Date)
			{
				ScrollToAppointmentHourInDay(calInfo.SelectedAppointment.StartDateTime.Hour);
				
			}
			else
			{
				ScrollToAppointmentInDay(paneMonth.CalendarInfo.ActiveDay.Date);
			}
		}

		private void OnViewWorkWeek(object sender, EventArgs e)
		{
			// Turns on work-week selection mode before switching the view, then reselects the
			// active day under that mode.
			calInfo.WorkWeekSelectionMode = true;
			View = Views.WorkWeek;
			SelectDate(calInfo.ActiveDay.Date);

			if (calInfo.SelectedAppointment != null && !calInfo.SelectedAppointment.AllDayEvent && calInfo.SelectedAppointment.StartDateTime >= paneMonth.CalendarInfo.ActiveDay.Date)
			{
				ScrollToAppointmentHourInDay(calInfo.SelectedAppointment.StartDateTime.Hour);
				
			}
			else
			{
				ScrollToAppointmentInDay(paneMonth.CalendarInfo.ActiveDay.Date);
			}
		}

		private void OnViewWeek(object sender, EventArgs e)
		{
			calInfo.WorkWeekSelectionMode = false;
			View = Views.Week;
			SelectDate(calInfo.ActiveDay.Date);
			updateMonthDateRangeProperties();
		}

		private void OnViewMonth(object sender, EventArgs e)
		{
			calInfo.WorkWeekSelectionMode = false;
			View = Views.Month;
			SelectDate(calInfo.ActiveDay.Date);
			updateMonthDateRangeProperties();
		}

		private void OnViewProperties(object sender, EventArgs e)
		{
			TogglePane(properties);
		}

		/// <summary>
		/// Import failures of any kind are caught, shown to the user with the exception message,
		/// and logged.
		/// </summary>
		private void OnImport()
		{
			DialogResult dr = importDialog.ShowDialog();

			if (dr == DialogResult.OK)
			{
				try
				{
					ImportCalendar(importDialog.FileName);
				}
				catch(Exception ex)
				{
					SMessageBox.Show("lorraRia was unable to import the selected file.\r\n" + ex.Message, "Importing File",MessageBoxButtons.OK,MessageBoxIcon.Exclamation); 
					Log.WriteLine(LogLevel.ERROR, "Unable to import the selected file. " + ex.Message); 
				}
			}
		}

		private void OnSubscribe(object sender, EventArgs e)
		{
			SubscribeDialog sw = new SubscribeDialog();

			if (sw.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Any exception while subscribing is reported as an invalid calendar URL and
					// logged.
					SubscribeCalendar(sw.CalendarURL, sw.SelectedGroup, sw.ShareSubscribed);
				}
				catch(Exception ex)
				{
					SMessageBox.Show("lorraRia was unable to subscribe to the calendar URL you have provided.", "Invalid Calendar URL",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					Log.WriteLine(LogLevel.ERROR, "Unable to subscribe to the calendar URL you have provided." + ex.Message);
				}
			}
		}

		/// <summary>
		/// Sets up handheld synchronisation. It first offers to install the conduit software if it
		/// is missing, and continues only when the software is present or the install succeeds.
		/// </summary>
		private void OnSyncPalm(object sender, EventArgs e)
		{
			bool okay = false;
			if (!InstallConduit.IsConduitSoftwareInstalled())
			{
				DialogResult res = SMessageBox.Show("In order to sync Palm with lorraRia, you will need to install lorraRia Palm Support.\r\nWould you like to install it now?",
					"Palm Conduit Support not Installed ", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (res == DialogResult.Yes)
				{
					string[] A_strCommandArguments = { "" };
					if (palmInstall.Install(A_strCommandArguments))
					{
						okay = true;
					}
					else
					{
						Log.WriteLine(LogLevel.ERROR, "Failed to install Palm Conduit");
					}
				}
			}
			else
			{
				okay = true;
			}

			// Nothing further happens when the engine has no Sync object. The sync manager is
			// started only if it was not already running, and the conduit is registered each time.
			if (okay && CalendarEngine.Instance.Sync != null)
			{
				if (!CalendarEngine.Instance.Sync.WasHotSyncRunning)
				{
					CalendarEngine.Instance.Sync.StartHotSyncManager();
				}
				
				CalendarEngine.Instance.Sync.RegisterCalendarConduit();

				CalendarEngine.Instance.Sync.ShowStartFromCradleMsg("lorraRia has been setup to synchronize with your Palm Pilot.  Please press the hot sync button on your Palm Pilot cradle at any time to synchronize your calendar information with lorraRia. If lorraRia is not your default Synchronization application, then your default application will be restored when the software is closed.");
			}
		}

		/// <summary>
		/// Deletes the selected event when its calendar is editable. A single occurrence, a series
		/// root and a plain event each take their own path, and the date range properties are
		/// refreshed afterwards.
		/// </summary>
		private void OnCalendarDayDelete(object sender, EventArgs e)
		{
			Appointment app = calInfo.SelectedAppointment;

			if (app != null && app.Calendar.Editable)
			{
				this.Cursor = Cursors.WaitCursor;
				
				if (app.IsRecurrence)
				{
			        ProcessDeleteRecurrence(app);
				}
				else if (app.Recurs)
				{
				    ProcessDeleteRootOccurence(app);
				}
				else
				{
					CalInfo.DeleteAppointment(app);
				}
				
				updateDateRangeProperties();

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Subscription updates on startup use a fixed 120000 ms, which is two minutes, and take
		/// precedence over the periodic interval. The save timer starts in every case.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			properties.SetDateRangeInfoPane(new Properties.ICDateRange(DateTime.Now), false, true);

            if (Preferences.Instance.UpdateOnStartup)
            {
                timerSubscribe.Interval = 120000;
                timerSubscribe.Start();
            }
            else if (Preferences.Instance.UpdateInterval != 0)
            {
                timerSubscribe.Interval = Preferences.Instance.UpdateInterval * 60000;
                timerSubscribe.Start();
            }

			timerSave.Start();
		}

		/// <summary>
		/// Moves forward by the current view's span: one day, seven days for work week and week, or
		/// one month. AddMonths clamps the day, so 31 January becomes 28 or 29 February.
		/// </summary>
		private void OnClickNext(object sender, EventArgs e)
		{
			switch (view)
			{
				case Views.Day:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(1));
					break;
				case Views.WorkWeek:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(7));
					break;
				case Views.Week:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(7));
					break;
				case Views.Month:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddMonths(1));
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Moves back by the same spans as OnClickNext, then readjusts the month view.
		/// </summary>
		private void OnClickPrevious(object sender, EventArgs e)
		{
			switch (view)
			{
				case Views.Day:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(-1));
					break;
				case Views.WorkWeek:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(-7));
					break;
				case Views.Week:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddDays(-7));
					break;
				case Views.Month:
					SelectDate(paneMonth.CalendarInfo.ActiveDay.Date.AddMonths(-1));
					break;
				default:
					break;
			}

			ReadjustMonthView();
		}

		/// <summary>
		/// The flags are checked in order and only the first one set is acted on: popup menu, then
		/// alarm pane, then recurrence pane.
		/// </summary>
		private void MainForm_AppointmentToolbarAction(object sender, AppointmentToolbarEventArgs e)
		{
			if (e.AppointmentMenu)
			{
				e.Appointment.Selected = true;
				toolbarManager.ShowPopup("AppointmentMenu");
			}
			else if (e.ShowAlarmProperties)
			{
				TogglePane(properties, true);
				properties.SetAppointmentAlarmPane(e.Appointment);
			}
			else if (e.ShowRecurrenceProperties)
			{
				TogglePane(properties, true);
				properties.SetAppointmentRecurrencePane(e.Appointment);
			}
		}

		/// <summary>
		/// Handles the result of publishing a calendar. On failure it offers the login page or
		/// reports an error. A republish returns to the calendar tab and reloads the browser, and a
		/// first publish opens that calendar's settings page on the browser tab.
		/// </summary>
		private void OnFinishedPublishing(object sender, FinishedPublishingEventArgs e)
		{
			ICCalendar c = e.ICCalendar;
			if (!e.Succeeded)
			{
				if (e.NotLoggedIn)
				{
					DialogResult retVal = SMessageBox.Show("In order to publish a calendar, you must be logged into a valid lorraRia account.  Navigate to the lorraRia login page?",
						"Accounts", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (retVal == DialogResult.Yes)
					{
						browser.Navigate(Constants.Homepage);
						calendarTabs1.CurrentTab = 1;
					}
				}
				else
				{
					SMessageBox.Show("lorraRia was unable to publish the selected calendar.", "Unable to Publish",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				}
				return;
			}
			else if (e.Republish)
			{
				calendarTabs1.CurrentTab = 0;
				browser.Reload();
			}
			else
			{
				// The settings page is chosen by the calendar's Secure flag and keyed by its
				// published name.
				if (c.Secure)
				{
					browser.Navigate(Constants.SecureCalendarSettings(c.PublishedName));
				}
				else
				{
					browser.Navigate(Constants.PublicCalendarSettings(c.PublishedName));
				}
				calendarTabs1.CurrentTab = 1;
			}
		}

		private void OnFinishedSendingSubscriptionList(object sender, FinishedSendingSubscribedListEventArgs e)
		{
			if (!e.Succeeded)
			{
				Log.WriteLine(LogLevel.WARN, "Failed to send subscription list to server, {0}", e.Message);
			}
		}

		/// <summary>
		/// Handles the result of unpublishing. Failures follow the same login or error path as
		/// publishing, and success reloads the browser.
		/// </summary>
		private void OnFinishedUnPublishing(object sender, FinishedPublishingEventArgs e)
		{				
			if (!e.Succeeded)
			{
				if (e.NotLoggedIn)
				{
					DialogResult retVal = SMessageBox.Show("In order to un-publish your calendar, you must be logged in to a valid lorraRia account.  Would you like to navigate to the lorraRia login page?",
						"Accounts", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (retVal == DialogResult.Yes)
					{
						browser.Navigate(Constants.Homepage);
						calendarTabs1.CurrentTab = 1;
					}
				}
				else
				{
					SMessageBox.Show("lorraRia was unable to un-publish the selected calendar", "Unable to un-publish",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					Log.WriteLine(LogLevel.ERROR, "Unable to publish. " + e.Error);
				}
				return;
			}
			else
			{
				browser.Reload();
			}
		}

		/// <summary>
		/// A date range edited in the properties pane becomes a new event with its times, all-day
		/// flag and text.
		/// </summary>
		private void properties_DateRangeChanged(object sender, Properties.DateRangeChangedEventArgs e)
		{
			NewAppointment(e.Range.StartDate, e.Range.EndDate, e.AllDayEvent, e.Text);
		}

		/// <summary>
		/// Refreshes the day pane's date range properties when that pane is visible, and the month
		/// version for any other view.
		/// </summary>
		private void updateDateRangeProperties()
		{
			if (paneDay.Visible)
			{
				updateDayDateRangeProperties();
			}
			else
			{
				updateMonthDateRangeProperties();
			}
		}
	}
}
