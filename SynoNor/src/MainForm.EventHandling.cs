using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using SynoNor.Dialogs;
using SynoNor.Components;
using SynoNor.Properties;
using Renrero.Shared;
using Renrero.Shared.Utilities;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.CalendarAgent.Reminders;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Synchronize;
using Renrero.Shared.Diagnostics;
using Day = Infragistics.Win.UltraWinSchedule.Day;

namespace SynoNor
{
	public partial class MainForm : Form
	{
		#region CalendarChanged Event Handling

		public void OnCalendarChanged(object sender, CalendarEventArgs e)
		{
			this.calendarTool.OnCalendarChanged(sender, e);
		}

		private void OnAppointmentChanged(object sender, Renrero.Shared.CalendarAgent.Calendars.AppointmentChangedEventArgs e)
		{
			Infragistics.Shared.PropChangeInfo info = e.PropChangeInfo;
			if(info.PropId.Equals(PropertyIds.Subject) ||
			   info.PropId.Equals(PropertyIds.Location) ||
			   info.PropId.Equals(PropertyIds.Notes))
			{
				this.properties.UpdateAppointmentInfoPane(e.Appointment);
			}
		}

		#endregion
		#region Menu Toolbar Event Handling
		
		private void toolbarManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			string menuClicked = e.Tool.Key;
			switch(menuClicked)
			{
				case "Import":
					OnImport();
					break;
				case "FileExit":
				{
					// invoke sync check here
					bool doSync = InstallConduit.IsConduitSoftwareInstalled();
					if (doSync)
					{
						// Only runs when a Sync object exists and is not the default, so it never
						// tears down conduit settings it did not register.
						if (CalendarEngine.Instance.Sync != null && !CalendarEngine.Instance.Sync.SherpaIsDefault)
						{
							CalendarEngine.Instance.Sync.UnRegisterCalendarConduit();
							// Stops the HotSync manager only if it was not already running before
							// this program, which leaves a manager the user had started still
							// running.
							if (!CalendarEngine.Instance.Sync.WasHotSyncRunning)
							{
								CalendarEngine.Instance.Sync.TerminateHotSyncManager();
							}
						}

					}
					// Sync cleanup happens before Close so it still runs while the engine is
					// alive.
					this.Close();
					break;
				}
				case "PrintPreview":
					OnPrintPreview();
					break;
				case "Print":
					OnPrint();
					break;
				case "MyTestSave":
					// The wait cursor is set back only on success. If SaveAll throws, the cursor
					// stays as the wait cursor.
					this.Cursor = Cursors.WaitCursor;
					CalendarEngine.Instance.SaveAll();
					this.Cursor = Cursors.Default;
					break;
				case "Subscribe":
					this.OnSubscribe(sender, e);
					break;
				case "SearchAdvanced":
					this.OnAdvancedSearch(this, new EventArgs());
					break;
				case "GroupAdd":
					this.OnAddGroup(this, e);
					break;
				case "CalendarAdd":
					this.OnAddCalendar(this, e);
					break;
				case "CalendarPublish":
					OnPublishCalendar(this, e);
					break;
				case "CalendarPublishSecure":
					OnPublishCalendarSecure(this, e);
					break;
				case "EventAdd":
					this.OnNewAppointment(this, e);
					break;
				case "ViewResults":
					// Every calendar view command first switches to tab 0, the calendar tab. The
					// web commands switch to tab 1.
					calendarTabs1.CurrentTab = 0;
					this.TogglePane(tlvSearchResults, true);
					break;
				case "ViewToday":
					calendarTabs1.CurrentTab = 0;
					this.OnViewToday(this, e);
					break;
				case "ViewDay":
					calendarTabs1.CurrentTab = 0;
					this.OnViewDay(this, e);
					break;
				case "ViewWorkweek":
					calendarTabs1.CurrentTab = 0;
					this.OnViewWorkWeek(this, e);
					break;
				case "ViewWeek":
					calendarTabs1.CurrentTab = 0;
					this.OnViewWeek(this, e);
					break;
				case "ViewMonth":
					calendarTabs1.CurrentTab = 0;
					this.OnViewMonth(this, e);
					break;
				case "ViewHomepage":
					OnHomePage(sender, e);
					break;
				case "ViewWebfind":
					OnWebSearch(sender, e);
					break;
				case "ViewCommunity":
					OnCommunity(sender, e);
					break;
				case "AppointmentProperties":
					this.TogglePane(properties);
					break;
				case "NewAppointment":
					OnNewAppointment(sender, e);
					break;
				case "AppointmentDelete":
					OnCalendarDayDelete(sender, e);
					break;
				case "Preferences":
					OnPreferences(sender, e);
					break;
				case "ToolsUpdate":
					OnUpdateAll(sender, e);
					break;
				case "ToolsSyncPalm":
					OnSyncPalm(sender, e);
					break;
				case "ToolsPublish":
					OnPublishAll(sender, e);
					break;
				case "HelpContents":
					OnHelp(sender, e);
					break;
				case "HelpIndex":
					OnHelpIndex(sender, e);
					break;
				case "HelpAbout":
				{
					AboutWindow aboutWindow = new AboutWindow();
					aboutWindow.ShowDialog();
					break;
				}
				case "HelpOnline":
				{
					calendarTabs1.CurrentTab = 1;
					browser.Navigate("http://www.vendor.example/support/");
					break;
				}
				case "Upgrade":
				{
					this.Upgrade();
					break;
				}
			}
		}
			
		private void OnHomePage(object sender, EventArgs e)
		{
			calendarTabs1.CurrentTab = 1;
			this.browser.GoHome();
		}

		private void OnWebSearch(object sender, EventArgs e)
		{
			calendarTabs1.CurrentTab = 1;
			browser.Navigate("http://www.find.example/");
		}

		private void OnCommunity(object sender, EventArgs e)
		{
			calendarTabs1.CurrentTab = 1;
			browser.Navigate("http://community.product.example");
		}

		#endregion
		#region Event Handling
		#region Properties Display

		private void properties_CalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			if(e.Pane == CalendarChangedEventType.General)
			{
				// Update the app calendar display
				this.calendarTool.Calendars.UpdateInfo(e.Calendar);
				// Register the calendar to update itself
				this.CalInfo.RefreshCalendar(e.Calendar);
			}
		}
		#endregion
		#region CalInfo Event Handling
		private void CalInfo_AfterSelectedDateRangeChange(object sender, System.EventArgs e)
		{
			// if last selection was due to the month view, then we need to readjust the number of visible
			// weeks in the month view so as to not have an unnecessary blank line at the bottom of
			// the pane
			if(CalInfo.IsSelectedRangeStale)
			{
			    this.ReadjustMonthView();
			    // Scrolls to the 1st of the month so the first row of the resized pane starts with
			    // that month.
			    this.paneMonth.ScrollDayIntoView(new DateTime(CalInfo.ActiveDay.Date.Year, CalInfo.ActiveDay.Date.Month, 1), true);
			}

			// prevent drilldown click from destructing the empty selection done to call this event. no need to call again
			if (CalInfo.SelectedDateRanges.Count > 0)
			{
				// call the selection stuff
				this.processSelectionEvents();
			}
			// set the date in the title control also
			SetTitleDate(paneMonth.CalendarInfo.ActiveDay);
		}

		private void ReadjustMonthView()
		{
			DateTime date = CalInfo.ActiveDay.Date;
			DateTime firstOfMonth = new DateTime(date.Year, date.Month, 1);

			// first we find out when is the first day of the week and
			// how this is mapped to a number 0 to 6 (the month pane's weeks start on Monday,
			// its weekend compressed into the last column)
			int intFDOW = ((int)firstOfMonth.DayOfWeek + 6) % 7;
            // then find out how many days are in the first week
			int intDaysInFirst = 7 - intFDOW;
			// now find out  the total number of days in the month
			int intDaysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
			// now subtract the number in the first week and
			// subtract one to account for index adjustment
			int intDaysRemainder = intDaysInMonth - intDaysInFirst - 1;
			// now calculate the number of full week lines we will have
			int intWeekLines = intDaysRemainder / 7;

			// Row count is the partial first week, plus the full weeks after it, plus one row for
			// the days left over. Example: a 31-day month whose 1st is a Wednesday (2) gives 5
			// days in the first row and 31-5-1 = 25, 25/7 = 3, so 3+2 = 5 rows. The -1 makes a
			// remainder of exactly 7 days count as one row, not two.
			if (this.paneMonth.VisibleWeeks != (intWeekLines + 2))
			{
				// The setter is only called when the count differs, so the month pane is not reset
				// when nothing changed.
				this.paneMonth.VisibleWeeks = intWeekLines + 2;
			}
		}

		private void paneDay_AfterAllDayAreaSelectionChanged(object sender, EventArgs e)
		{
			// prevent drilldown click from destructing the empty selection done to call this event. no need to call again
			if (paneDay.SelectedVisibleDays.Count > 0)
			{
			    this.processSelectionEvents();
			}
			
            //check if workweek is set and active day is not sat or sun
			if (this.View == Views.WorkWeek || this.View == Views.Day)
			{
				if (paneDay.SelectedVisibleDays.Count > 0)
				{
					// The last selected visible day becomes the active day. The NoNotify setter is
					// used here, unlike the time-slot handler, which assigns ActiveDay directly.
					this.CalInfo.ActiveDayNoNotify = paneDay.SelectedVisibleDays[paneDay.SelectedVisibleDays.Count - 1].Day;
					Log.WriteLine(LogLevel.SPEW, " Active Day set in mainform to " + CalInfo.ActiveDay.Date.DayOfWeek);
				}
			}

            // Next, set the selected start times from the all day area selection
			if (paneDay.SelectedTimeSlotRange != null)
			{
			    // Collapses the time-slot range to a single point at MinDate, so an all-day
			    // selection leaves no stale time slots selected.
			    paneDay.SelectedTimeSlotRange.SetRange(paneDay.CalendarInfo.MinDate, paneDay.CalendarInfo.MinDate);
			}
		}

		private void paneDay_AfterTimeSlotSelectionChanged(object sender, EventArgs e)
		{
			// prevent drilldown click from destructing the empty selection done to call this event. no need to call again
			if (paneDay.TimeSlots.Count > 0)
			{
			    this.processSelectionEvents();
			}

			//check if workweek is set and active day is not sat or sun
			if (this.View == Views.WorkWeek || this.View == Views.Day)
			{
				
				// Only index 0 of the selected ranges is read. If no range is selected this
				// throws, so the pane must always leave at least one range selected while in Day
				// or WorkWeek view.
				if (CalInfo.SelectedDateRanges[0].Days.Count > 0)
				{

					int i = 0;
					// Looks for the selected day whose weekday matches the start of the time-slot
					// selection. If none matches, the loop ends with i equal to Count, and the
					// active day stays as it is.
					for (i = 0; i < CalInfo.SelectedDateRanges[0].Days.Count; i++)
					{
						System.DayOfWeek d = CalInfo.SelectedDateRanges[0].Days[i].Date.DayOfWeek;
						
						if (paneDay.SelectedTimeSlotRange.StartDateTime.DayOfWeek == d)
							break;
					}

					if (i < CalInfo.SelectedDateRanges[0].Days.Count)
					{
						Day newDay = CalInfo.SelectedDateRanges[0].Days[i];
						this.calInfo.ActiveDay = newDay;
					}
				}
			}
		}

		private void CalInfo_AfterSelectedAppointmentsChange(object sender, System.EventArgs e)
		{
			if (this.paneDay.Visible && CalInfo.SelectedAppointment != null)
			{
				Appointment app = CalInfo.SelectedAppointment;
				this.calendarTool.Calendars.IndicateCalendar(app.Calendar);
				this.properties.View = app;
			}
		}

		private void CalInfo_AppointmentChanged(object sender, Renrero.Shared.CalendarAgent.Calendars.AppointmentChangedEventArgs e)
		{
			// a move or resize in a view: the properties pane shows the event as it now is (its own edits
			// are made with the focus in it)
			if (e.Appointment == this.properties.View && !this.properties.ContainsFocus)
				this.properties.View = e.Appointment;
		}

        private void CalInfo_AppointmentSelected(object sender, AppointmentSelectedEventArgs e)
        {
            this.SelectDate(e.Appointment.StartDate);
            ReadjustMonthView();
        }

		private void CalInfo_PaneYearClicked(object sender, System.EventArgs e)
		{
			if (this.View == Views.Day || this.View == Views.WorkWeek)
			{
                // reset the paneDay display interval
				CalInfo.ResetPaneDayInterval(this.paneDay);
			}
		}
        #endregion
		#region pane event handling

		// WARNING: These events can occur multiple times per selction (CalInfo.SelectedAppointment
		// or CalInfo.SelectedDatRanges

		private void processSelectionEvents()
		{
				if (this.CalInfo.SelectedAppointment != null)
				{
					Appointment app = CalInfo.SelectedAppointment;
					this.calendarTool.Calendars.IndicateCalendar(app.Calendar);
					this.properties.View = app;
				}
				else
				{
					// destroy any calendar indicator that might be present
					this.calendarTool.Calendars.IndicatedCalendar = null;
					// if there are selected dates, but no selected appointments
					// then this was either a drilldown on a panemonth
					// or a selction/drilldown on a paneDay - 
					// in these cases, we must update the properties window
					// to show the date range using the range handling method
					this.updateDateRangeProperties();
				}
		}

		private void paneMonth_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right Click
			if (e.Button == MouseButtons.Right)
			{
				// The clicked appointment may be null, which clears the selection. The context
				// menu then depends on whether something was hit.
				Appointment a = this.paneMonth.GetAppointmentFromPoint(e.X, e.Y);
				// make it selected
				this.SelectAppointment(a);
				// update the selecteddate ranges
				Day d = this.paneMonth.GetDayFromPoint(e.X, e.Y);
				if (d != null)
				{
					this.SelectDate(d.Date);
				}

				// Bring up context menu
				if(a == null)
				{
					this.UpdateCalendarDayPopup();
					this.toolbarManager.ShowPopup("Calendar Day");
				}
				else
				{
					this.UpdateAppointmentMenuPopup(a);
					this.toolbarManager.ShowPopup("AppointmentMenu");
				}
			}
		}

		private void paneWeek_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right Click
			if (e.Button == MouseButtons.Right)
			{
				// get the appointment at this location if any
				Appointment a = this.paneWeek.GetAppointmentFromPoint(e.X, e.Y);
				// make it selected
				this.SelectAppointment(a);
				// update the selecteddate ranges
				Day d = this.paneWeek.GetDayFromPoint(e.X, e.Y);
				if (d != null)
				{
					this.SelectDate(d.Date);
				}

				// Bring up context menu
				if(this.CalInfo.SelectedAppointments.Count == 0)
				{
					this.UpdateCalendarDayPopup();
					this.toolbarManager.ShowPopup("Calendar Day");
				}
				else
				{
					this.UpdateAppointmentMenuPopup(a);
					this.toolbarManager.ShowPopup("AppointmentMenu");
				}
			}
		}

		private void paneDay_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right Click
			if (e.Button == MouseButtons.Right)
			{
				// get the appointment at this location if any
				Appointment a = this.paneDay.GetAppointmentFromPoint(e.X, e.Y);
				// make it selected
				this.SelectAppointment(a);
				// no reason to worry about teh selected ranges, because its impossible

				// Bring up context menu
				if(this.CalInfo.SelectedAppointments.Count == 0)
				{
					this.UpdateCalendarDayPopup();
					this.toolbarManager.ShowPopup("Calendar Day");
				}
				else
				{
					this.UpdateAppointmentMenuPopup(a);
					this.toolbarManager.ShowPopup("AppointmentMenu");
				}
			}
		}
		#endregion
		#region Calendar Pane View Event Handling

		private void paneMonth_AfterAppointmentEdit(object sender, AfterAppointmentEditEventArgs e)
		{
			properties.View = e.Appointment;
		}
        #endregion
		#region Other Pane Views Event Handling

		private void calendarTool_GroupSelected(object sender, GroupSelectedEventArgs e)
		{
			this.CalInfo.SelectedAppointments.Clear();
			this.properties.View = this.calendarTool.SelectedGroup;
		}
		
		private void calendarTool_CalendarSelected(object sender, CalendarSelectedEventArgs e)
		{
			this.properties.View = this.SelectedCalendar;
		}
		#endregion

		private void properties_AppointmentChanged(object sender, SynoNor.Properties.AppointmentChangedEventArgs e)
		{
			// Owner and recurrence are reset before the appointment is selected again, so the
			// panes and the properties pane show the updated data.
			e.Appointment.ResetOwner();
			CalInfo.ResetRecurring(e.Appointment);

			SelectAppointment(e.Appointment);

			// Update repaints only the invalidated areas. All three panes are handled because any
			// one of them may be visible.
			this.paneMonth.Update();
			this.paneWeek.Update();
			this.paneDay.Update();
		}

		private void paneMonth_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
		{
			// Cancel inline editing shortcut
			e.Cancel = true;
		}

		private void paneWeek_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
		{
			e.Cancel = true;
		}

		private void paneDay_BeforeAppointmentEdited(object sender, CancelableAppointmentEventArgs e)
		{
			e.Cancel = true;
		}

		private void paneMonth_DoubleClick(object sender, EventArgs e)
		{
			Appointment a = paneMonth.GetAppointmentFromPoint(this.paneMonth.PointToClient(Cursor.Position));
			if(a != null)
			{
				// force=true only opens the pane. A double click never closes it.
				TogglePane(properties, true);
			}
		}

		private void paneWeek_DoubleClick(object sender, EventArgs e)
		{
			Appointment a = this.paneWeek.GetAppointmentFromPoint(this.paneWeek.PointToClient(Cursor.Position));
			if(a != null)
			{
				TogglePane(properties, true);
			}
		}

		private void paneDay_DoubleClick(object sender, EventArgs e)
		{
			Appointment a = paneDay.GetAppointmentFromPoint(this.paneDay.PointToClient(Cursor.Position));
			if (a != null)
			{
				TogglePane(properties, true);
			}
		}
		#endregion

		private void SetTitleDate(Day day)
		{
			calendarTitle1.View = view;
			switch (view)
			{
				default:
				{
					break;
				}
				case Views.Day:
				{
					calendarTitle1.Date = day.Date;
					break;
				}
				case Views.WorkWeek:
				{
			        // Works back from the active day to the Monday of its week by subtracting (day
			        // number - 1) days, so a day numbered 3 moves back 2 days. Work week shows
			        // Monday plus 4 days, five days in all.
			        int dayOfWeek = (int)day.DayOfWeek.DayOfTheWeek;
					DateTime monday = day.Date.AddDays((dayOfWeek - 1) * -1);
					this.calendarTitle1.DateRange(monday, monday.AddDays(4));
					break;
				}
				case Views.Week:
				{
					// The week view's weeks run Monday to Sunday, so a Sunday (0) counts as the
					// seventh day of the week shown; 6 more days cover the full seven-day week.
					int dayOfWeek2 = ((int)day.DayOfWeek.DayOfTheWeek + 6) % 7 + 1;
					DateTime monday2 = day.Date.AddDays((dayOfWeek2 - 1) * -1);
					this.calendarTitle1.DateRange(monday2, monday2.AddDays(6));
					break;
				}
				case Views.Month:
				{
					calendarTitle1.Date = day.Date;
					break;
				}
			}
		}

		private void paneMonth_MoreActivityIndicatorClicked(object sender, MoreActivityIndicatorClickedEventArgs e)
		{
			// The day is selected before the view switch so that the day view opens on the clicked
			// day.
			e.Day.Selected = true;
			this.CalInfo.ActiveDay = e.Day;
			this.OnViewDay(sender, e);
		}

		private void properties_GroupChanged(object sender, GroupChangedEventArgs e)
		{
			// Update the app calendar display
			this.calendarTool.Calendars.UpdateInfo(e.Group);
		}

		private void calendarTool_ShowProperties(object sender, ShowPropertiesEventArgs e)
		{
			this.TogglePane(this.properties, true);
			this.properties.View = e.Object;
		}

		private void SelectAppointment(Appointment appointment)
		{
			if (appointment != null)
			{
                this.CalInfo.SelectedAppointment = appointment;
				this.calendarTool.Calendars.IndicateCalendar(appointment.Calendar);
				this.properties.View = appointment;
			}
			else
			{
				// Clearing the indicator before the selection keeps the calendar bar from pointing
				// at an appointment that is no longer selected.
				this.calendarTool.Calendars.IndicatedCalendar = null;
				this.CalInfo.SelectedAppointment = null;
			}
		}
		
		#region User Alert

		private void ProcessDeleteRootOccurence(Appointment app)
		{
			ModRootRecurrenceDialog modRecDialog = 
				new ModRootRecurrenceDialog("delete");
			DialogResult dlgResult = modRecDialog.ShowDialog(this);

			if(dlgResult == DialogResult.OK)
			{
                // Delete all
				CalInfo.DeleteAppointment(app);                
				// Only the root path repaints here. The occurrence path depends on CalInfo
				// refreshing the panes.
				ShowCalendar();
			}
		}

		private void ProcessDeleteRecurrence(Appointment app)
		{
			ModRecurrenceDialog modRecDialog = new ModRecurrenceDialog("delete");
			DialogResult dlgResult = modRecDialog.ShowDialog(this);

			if(dlgResult == DialogResult.OK)
			{
				// "All" deletes the whole series through its Recurrence. Otherwise only this
				// occurrence is removed.
				if(modRecDialog.IsAllChecked)
				{
                    // Delete all
					CalInfo.DeleteAppointment(app.Recurrence);
				}
				else
				{
					// Delete this occurrence
					CalInfo.DeleteRecurrence(app);
				}
			}
		}

		#endregion
		#region Import/Subscribe/Upload

		private void ImportCalendar(string filename)
		{
			PubSubUtility.Instance.Import(filename, this.calendarTool.SelectedGroup, 
				new PubSubUtility.FinishedSubscribingDelegate(this.OnImportComplete), 
				this);
		}
		
		private void OnImportComplete(object sender, FinishedSubscribingEventArgs e)
		{
			// A null calendar is the only failure signal. Any group that came with it is ignored.
			if(e.Calendar == null)
			{
				SMessageBox.Show("eventSherpa was unable to import the selected file.", "Calendar Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				CalInfo.AfterImport(e.Calendar, e.Group);
			}
		}

		private void SubscribeCalendar(string url, ICGroup group, bool share)
		{
			PubSubUtility.Instance.Subscribe(url, group, share, true,
				new PubSubUtility.FinishedSubscribingDelegate(this.OnSubscribeComplete), this);
		}
		
		private void OnSubscribeComplete(object sender, FinishedSubscribingEventArgs e)
		{
			if(e.Calendar == null)
			{
				// error was thrown earlier
				SMessageBox.Show("eventSherpa was unable to subscribe to the selected file.", "Calendar Subscribe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
                CalInfo.AfterImport(e.Calendar, e.Group);
			}
		}
		
		#endregion

		/// <summary>
		/// Everything is hidden and unchecked first, then exactly one view is turned back on. A
		/// value not handled by the switch leaves every pane hidden.
		/// </summary>
		private void SetView()
		{
			// Turn off all display modes
			this.paneDay.Visible = false;
			this.paneWeek.Visible = false;
			this.paneMonth.Visible = false;
			SquishyVisible(false);

			// Deselect all buttons
			this.btnViewDay.Checked = false;
			this.btnViewWorkWeek.Checked = false;
			this.btnViewWeek.Checked = false;
			this.btnViewMonth.Checked = false;

			// Set the new setting
			switch (this.view)
			{
				case Views.Day:
				{
					this.btnViewDay.Checked = true;
					this.paneDay.Visible = true;
					// The day pane serves both Day and WorkWeek views. The squishy area is shown
					// only with it.
					SquishyVisible(true);
					break;
				}
				case Views.WorkWeek:
				{
					this.btnViewWorkWeek.Checked = true;
					SquishyVisible(true);
					this.paneDay.Visible = true;
					break;
				}
				case Views.Week:
				{
					this.btnViewWeek.Checked = true;
					this.paneWeek.Visible = true;
					break;
				}
				case Views.Month:
				{
					this.btnViewMonth.Checked = true;
					this.paneMonth.Visible = true;
					break;
				}
			}

			// The title is updated last because SetTitleDate reads the view that was just set.
			SetTitleDate(paneMonth.CalendarInfo.ActiveDay);
		}

		/// <summary>
		/// Toggles the open and closed state of the specified panel
		/// </summary>
		public void TogglePane(Control pane, bool force)
		{
			if(pane == this.properties)
			{
				if(smartSplitter.Open && !force)
				{
					this.smartSplitter.Open = false;
				}
				else
				{
					this.smartSplitter.Open = true;
				}
			}
			else if (pane == this.tlvSearchResults)
			{
				if(searchSplitter.Open && !force)
				{
					this.searchSplitter.Open = false;
				}
				else
				{
					this.searchSplitter.Open = true;
				}
			}
		}
		
		public void TogglePane(Control pane)
		{
			TogglePane(pane, false);
		}

		/// <summary>
		/// Ensure the calendar is updated to reflect applied changes
		/// </summary>
		public void ShowCalendar()
		{
			this.paneMonth.Update();
			this.paneWeek.Update();
			this.paneDay.Update();
		}
		
		/// <summary>
		/// Special palm message for palm
		/// </summary>
		private void ShowPalmJustCreatedMsg()
		{
			// The flag is read from the registry only when the in-memory value is false. A value
			// that is not a string, or a string that is not "True" or "False" (Boolean.Parse
			// throws), is not handled here.
			if (!CalendarEngine.Instance.PalmJustCreated)
			{
				object palm = UseRegistry.GetFromRegistry(UseRegistry.KeyType.LocalMachine, "Software\\Renrero\\synoNor\\palmCalendar", "PalmJustCreated");
				if (palm != null && palm is string)
				{
					CalendarEngine.Instance.PalmJustCreated = Boolean.Parse((string)palm);
				}
			}

			if (CalendarEngine.Instance.PalmJustCreated)
			{
				SMessageBox.Show(this, "A calendar called Palm has been created in your list of calendars.  This calendar will be synchronized with the Palm DateBook whenever you synchronize eventSherpa with the Palm.", "Palm Calendar");
				CalendarEngine.Instance.PalmJustCreated = false;
				// The flag is written back as false so the message appears only once, including
				// after a restart.
				UseRegistry.WriteToRegistry(UseRegistry.KeyType.LocalMachine, "Software\\Renrero\\synoNor\\palmCalendar", "PalmJustCreated", CalendarEngine.Instance.PalmJustCreated);
			}
		}

        #region date selection code

		protected void SelectDate(DateTime date)
		{
			// The previous selection is replaced by the single day, so SelectedDateRanges[0]
			// always exists below.
			CalInfo.SelectedDateRanges.Clear();
			CalInfo.SelectedDateRanges.Add(date);

            // Find and set the active day
			Day activeDay = null;
			for (int i = 0; i < CalInfo.SelectedDateRanges[0].Days.Count; i++)
			{
				Day d = CalInfo.SelectedDateRanges[0].Days[i];
				if (d.Date == date)
				{
					activeDay = d;
					break;
				}
			}
			if(activeDay != null)
			{
				CalInfo.ActiveDay = activeDay;
			}
			else
			{
				// Falls back to the first day of the range when no day matches the date exactly,
				// for example when the time part is not midnight.
				CalInfo.ActiveDay = CalInfo.SelectedDateRanges[0].Days[0];
			}

			SetTitleDate(CalInfo.SelectedDateRanges[0].Days[0]);

			if(paneDay.Visible)
			{
                CalInfo.ResetPaneDayInterval(this.paneDay);
				updateDayDateRangeProperties();
			}
			else if(paneMonth.Visible)
			{
				// Year comes from the pane's ActiveDay and month from CalInfo's. These are the
				// same only when both share the same CalendarInfo.
				this.paneMonth.ScrollDayIntoView(new DateTime(paneMonth.CalendarInfo.ActiveDay.Date.Year, CalInfo.ActiveDay.Date.Month, 1), true);
				ReadjustMonthView();
				updateMonthDateRangeProperties();
			}
			else
			{
				updateMonthDateRangeProperties();
			}
		}

		protected void SelectDateRange(DateTime start, DateTime end)
		{
			this.paneMonth.CalendarInfo.SelectedDateRanges.Clear();
			this.paneMonth.CalendarInfo.SelectedDateRanges.Add(start, end);
			// The range start becomes the active day, so the pane scrolls to the month where the
			// range begins.
			this.paneMonth.CalendarInfo.ActiveDay = this.paneMonth.CalendarInfo.SelectedDateRanges[0].Days[0];
			this.paneMonth.ScrollDayIntoView(new DateTime(this.paneMonth.CalendarInfo.ActiveDay.Date.Year, paneMonth.CalendarInfo.ActiveDay.Date.Month, 1), true);
			SetTitleDate(paneMonth.CalendarInfo.ActiveDay);
		}

		#endregion

		private ICCalendar SelectedCalendar
		{
			get { return this.calendarTool.SelectedCalendar; }
		}
	}
}
