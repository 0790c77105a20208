/*
 * Partial form code that keeps the properties pane in step with day and month selections, moves
 * from search results to the matching event, zooms the day view's time slots, prints a day-by-day
 * event list, and reacts to timers, splitters and window messages broadcast by other programs.
 * Saving goes through OnTimerSave, which holds CalendarBar.SaveLock while CalendarEngine saves;
 * the subscribe timer and the before-sync message both go through that same lock check. List
 * printing shares the fields page, current, end, last, appList, titleLeft and titleRight:
 * OnBeginPrintList must set them before OnPrintPageList consumes them page by page. The splitter
 * handlers share propertiesWidth and smartSplitResizing so the properties pane keeps the width the
 * user last dragged it to. A separate draw filter class paints toolbars with a flat grey
 * background.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Appointments;

namespace SynoNor
{
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Pairs a schedule day with the calendar it belongs to; both fields are set only through
        /// the constructor and are public for direct reading.
        /// </summary>
        internal class SearchResult
        {
            public Infragistics.Win.UltraWinSchedule.Day day;
            public ICCalendar info;
            public SearchResult(Infragistics.Win.UltraWinSchedule.Day d, ICCalendar i)
            {
                day = d;
                info = i;
            }
        }

        #region Date Range properties

        /// <summary>
        /// Shows the day view's selection as a date range in the properties pane, but only while no
        /// appointment is selected, so an appointment's own properties are never replaced by a
        /// range. A time slot selection wins over a selection of whole days; with neither, the pane
        /// is cleared. The range is editable only when the selected calendar exists and is
        /// modifyable.
        /// </summary>
        private void updateDayDateRangeProperties()
        {
            if (CalInfo.SelectedAppointment == null)
            {
                // A start date equal to DateTime.MinValue's date is treated as "no time slot
                // selected", so the code falls through to the selected days.
                if (paneDay.SelectedTimeSlotRange != null &&
                    paneDay.SelectedTimeSlotRange.StartDateTime.Date != DateTime.MinValue.Date)
                {
                    bool enabled = calendarTool.SelectedCalendar != null && calendarTool.SelectedCalendar.IsModifyable;
                    SynoNor.Properties.ICDateRange range = new SynoNor.Properties.ICDateRange(paneDay.SelectedTimeSlotRange.StartDateTime, paneDay.SelectedTimeSlotRange.EndDateTime);
                    properties.SetDateRangeInfoPane(range, false, enabled);
                }
                else
                    if (this.paneDay.SelectedVisibleDays.Count > 0)
                    {
                        // The range end is the last selected day at 23:59:59, built in steps; for
                        // selected days 3 to 5 of a month the range runs from the 3rd at 00:00 to
                        // the 5th at 23:59:59.
                        DateTime end = this.paneDay.SelectedVisibleDays[this.paneDay.SelectedVisibleDays.Count - 1].Date.AddHours(23);
                        bool enabled = calendarTool.SelectedCalendar != null && calendarTool.SelectedCalendar.IsModifyable;
                        end = end.AddMinutes(59);
                        end = end.AddSeconds(59);
                        SynoNor.Properties.ICDateRange range = new SynoNor.Properties.ICDateRange(this.paneDay.SelectedVisibleDays[0].Date, end);
                        properties.SetDateRangeInfoPane(range, false, enabled);
                    }
                    else
                        this.properties.View = null;
            }
        }

        /// <summary>
        /// Only the first selected date range is shown, even when several are selected, and only
        /// while no appointment is selected; otherwise the pane is left unchanged.
        /// </summary>
        private void updateMonthDateRangeProperties()
        {
            if (CalInfo.SelectedDateRanges != null && CalInfo.SelectedDateRanges.Count > 0 && CalInfo.SelectedAppointment == null)
            {
                bool enabled = calendarTool.SelectedCalendar != null && calendarTool.SelectedCalendar.IsModifyable;
                properties.SetDateRangeInfoPane(new SynoNor.Properties.ICDateRange(CalInfo.SelectedDateRanges[0]), false, enabled);
            }
        }

        #endregion

        /// <summary>
        /// The properties pane decides copy versus move; CalInfo carries out either on the
        /// appointment and target calendar named in the event arguments.
        /// </summary>
        private void properties_AppointmentMoveCopy(object sender, SynoNor.Properties.AppointmentMoveCopyEventArgs e)
        {
            if (e.IsCopyOperation)
            {
                CalInfo.CopyAppointment(e.Appointment, e.Calendar);
            }
            else
            {
                CalInfo.MoveAppointment(e.Appointment, e.Calendar);
            }
        }

        private void properties_RequestContacts(object sender, System.EventArgs e)
        {
            // the contacts window, whose contacts are dragged or added (Add to Attendees) to the invitees of the event shown
            Renrero.Shared.CalendarAgent.Contacts.ContactsApp contacts = Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance;
            // The subject is passed only when the pane is showing an appointment; otherwise the
            // contacts window keeps whatever description it already had.
            Appointment app = properties.View as Appointment;
            if (app != null)
                contacts.AppointmentDesc = app.Subject;
            // The contacts window is a single shared instance, so the handler is removed before
            // being added; this keeps exactly one subscription however many times contacts are
            // requested, and each attendee click adds invitees once.
            contacts.AttendeeButtonClicked -= new Renrero.Shared.CalendarAgent.Contacts.ContactsApp.OnAttendeeButtonClicked(this.contacts_AttendeeButtonClicked);
            contacts.AttendeeButtonClicked += new Renrero.Shared.CalendarAgent.Contacts.ContactsApp.OnAttendeeButtonClicked(this.contacts_AttendeeButtonClicked);
            contacts.ShowContactsApp();
        }

        private void contacts_AttendeeButtonClicked(object sender, System.EventArgs e)
        {
            // The sender is cast to the contacts window, so this handler expects to be raised only
            // by it.
            properties.AddInvitees(((Renrero.Shared.CalendarAgent.Contacts.ContactsApp)sender).GetAttendees());
        }

        /// <summary>
        /// Reloads every calendar, optionally saving first, under a wait cursor; it is also called
        /// from WndProc when another program reports a subscription or a finished sync.
        /// </summary>
        public void ReloadAll(bool saveFirst)
        {
            Cursor = Cursors.WaitCursor;
            // hack - some nice idle loop/event filter/pinvoke hook should eliminate
            // the need for this
            Application.DoEvents();

            // The colour picker is reset before the reload, so colours are handed out afresh for
            // the calendars that come back.
            Renrero.Shared.CalendarBeans.ColourPickerEngine.Instance.Reset();
            CalInfo.ReloadAll(saveFirst);
            Cursor = Cursors.Default;
        }

        #region Search Zone

        /// <summary>
        /// Expanding a calendar result in the search tree fetches its items, 10 at a time.
        /// </summary>
        private void tlvSearchResults_BeforeExpand(object sender, System.Windows.Forms.TreeListViewCancelEventArgs e)
        {
            if (e.Item is CalendarSearchResult)
            {
                CalInfo.GetSearchResultItems((CalendarSearchResult)e.Item, 10);
            }
        }

        private void tlvSearchResults_BeforeCollapse(object sender, System.Windows.Forms.TreeListViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Scrolls the day view so the hour of the first appointment returned for the given day is
        /// at the top. DateTime.MinValue marks "no appointment", and then the view is left
        /// unchanged.
        /// </summary>
        private void ScrollToAppointmentInDay(DateTime day)
        {
            // The range covers the whole day, from 00:00:00.000 to 23:59:59.999.
            DateTime start = new DateTime(day.Year, day.Month, day.Day, 0, 0, 0, 0);
            DateTime end = new DateTime(day.Year, day.Month, day.Day, 23, 59, 59, 999);
            DateTime firstStart = DateTime.MinValue;

            AppointmentsSubsetCollection apps = CalInfo.GetAppointmentsInRange(start, end);
            if (apps.Count > 0)
                firstStart = apps[0].StartDateTime;

            if (firstStart != DateTime.MinValue)
            {
                // The first time slot whose start hour matches is used; at a 15-minute interval
                // and a first start of 14:40, the 14:00 slot becomes the first visible one.
                foreach (TimeSlot timeSlot in paneDay.TimeSlots)
                {
                    if (timeSlot.StartTime.Hour == firstStart.Hour)
                    {
                        this.paneDay.FirstVisibleTimeSlot = timeSlot;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls so the slot one hour before the given hour is the first visible one, leaving an
        /// hour of context above; hour 14 scrolls to the first 13:00 slot, and hour 0 stays at 0.
        /// When no slot matches, the view does not move.
        /// </summary>
        private void ScrollToAppointmentHourInDay(int hour)
        {
            if (hour > 0)
            {
                hour--;
            }
            foreach (TimeSlot timeSlot in paneDay.TimeSlots)
            {
                if (timeSlot.StartTime.Hour == hour)
                {
                    this.paneDay.FirstVisibleTimeSlot = timeSlot;
                    return;
                }
            }
        }

        /// <summary>
        /// Double-clicking a search result either goes to its event, or asks for another batch of
        /// 10 results when a "more" row at the bottom or top is clicked.
        /// </summary>
        private void tlvSearchResults_DoubleClick(object sender, System.EventArgs e)
        {
            if (tlvSearchResults.SelectedItems != null && tlvSearchResults.SelectedItems.Count > 0)
            {
                object selected = tlvSearchResults.SelectedItems[0];
                if (selected is CalendarSearchResult)
                {
                    CalendarSearchResult search = (CalendarSearchResult)selected;
                    ICAppointment appointment = search.Appointment;
                    // The date is selected first so that CalInfo.Appointments holds the events of
                    // that date before they are searched.
                    SelectDate(appointment.StartDate);
                    foreach (Appointment myApp in CalInfo.Appointments)
                    {
                        // A recurring event's instances share one UID, so UID and start date must
                        // both match to find the clicked instance; the first full match is
                        // selected and the search stops.
                        if (appointment.IsRecurrence)
                        {
                            if (myApp.IsRecurrence && myApp.Model.UID == appointment.UID)
                            {
                                if (!myApp.Model.StartDate.Equals(appointment.StartDate))
                                {
                                    //We expect this to happen for recurrences - UID's are the same but not the instance dates
                                    //So we continue and try the next one
                                    continue;
                                }
                                SelectAppointment(myApp);
                                myApp.Selected = true;
                                // Only the Day and WorkWeek views have hourly time slots to
                                // scroll.
                                if ((View == Views.Day) || (View == Views.WorkWeek))
                                {
                                    ScrollToAppointmentHourInDay(myApp.StartDateTime.Hour);
                                }
                                return;
                            }

                        }
                        else if (myApp.Model.UID == appointment.UID)
                        {
                            if (myApp.Model.StartDate.Equals(appointment.StartDate))
                            {
                                SelectAppointment(myApp);
                                myApp.Selected = true;
                                if ((View == Views.Day) || (View == Views.WorkWeek))
                                {
                                    ScrollToAppointmentHourInDay(myApp.StartDateTime.Hour);
                                }
                                return;
                            }
                        }
                    }
                }
                else if (selected is MoreItemBottom)
                {
                    MoreItemBottom mib = (MoreItemBottom)selected;
                    CalInfo.GetSearchResultItems(mib.Item, 10);
                }
                else if (selected is MoreItemTop)
                {
                    MoreItemTop mit = (MoreItemTop)selected;
                    // Pop is called twice on the result item before the next batch of 10 is
                    // requested.
                    mit.Item.Pop();
                    mit.Item.Pop();
                    CalInfo.GetSearchResultItems(mit.Item, 10);
                }
            }
        }

        #endregion

        #region Popup menus

        private void UpdateCalendarDayPopup()
        {
        }

        private void UpdateAppointmentMenuPopup( Appointment appointment )
        {

            // The delete command is enabled or disabled on every popup, so its state always
            // follows the calendar of the appointment under the menu.
            if( appointment.Calendar.Subscribed )
            {
                // Don't allow appointments to be deleted from a subscribed calendar
                this.toolbarManager.Tools[ "AppointmentDelete" ].SharedProps.Enabled = false;
            }
            else
            {
                this.toolbarManager.Tools[ "AppointmentDelete" ].SharedProps.Enabled = true;
            }
            // even though this command is on the toolbars, to be consistent,
            // we prevent this from being performed with the smart splitter open
            if (smartSplitter.Open)
                this.toolbarManager.Tools["AppointmentProperties"].SharedProps.Enabled = false;
            else
                this.toolbarManager.Tools["AppointmentProperties"].SharedProps.Enabled = true;
        }

        #endregion

        /// <summary>
        /// Every key is marked handled, so the pane's own key handling never runs; only Delete does
        /// anything, by routing to OnCalendarDayDelete.
        /// </summary>
        private void paneDay_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                OnCalendarDayDelete(sender, e);
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same handling as the day pane: Delete goes to OnCalendarDayDelete and every key is
        /// marked handled.
        /// </summary>
        private void paneWeek_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            
            if (e.KeyCode == Keys.Delete)
            {
                OnCalendarDayDelete(sender, e);
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }
        }

        #region Squishy Control

        /// <summary>
        /// Maps the zoom value to a time slot length: 0 to 5 minutes, 1 to 6, 2 to 10, 3 to 15, 4
        /// to 30, and any other value to 60. zoomIn and zoomOut keep the value between 0 and 5.
        /// </summary>
        private void squishy_ValueChanged(object sender, System.EventArgs e)
        {
            TimeSlotInterval timeSlotInterval;
            switch (this.squishy.Value)
            {
                case 0:
                    timeSlotInterval = TimeSlotInterval.FiveMinutes;
                    break;
                case 1:
                    timeSlotInterval = TimeSlotInterval.SixMinutes;
                    break;
                case 2:
                    timeSlotInterval = TimeSlotInterval.TenMinutes;
                    break;
                case 3:
                    timeSlotInterval = TimeSlotInterval.FifteenMinutes;
                    break;
                case 4:
                    timeSlotInterval = TimeSlotInterval.ThirtyMinutes;
                    break;
                default:
                    timeSlotInterval = TimeSlotInterval.SixtyMinutes;
                    break;
            }
            // The start time of the first visible slot is read before the interval changes and
            // looked up again afterwards, so the view stays at the same time of day; a view
            // starting at 09:30 still starts in the slot holding 09:30 after zooming out to 60
            // minutes.
            DateTime time = this.paneDay.FirstVisibleTimeSlot.StartTime;
            this.paneDay.TimeSlotInterval = timeSlotInterval;
            TimeSlot timeSlotFromTime = this.paneDay.GetTimeSlotFromTime(time);
            this.paneDay.FirstVisibleTimeSlot = timeSlotFromTime;
        }

        /// <summary>
        /// On closing, when the conduit software is installed and a sync object exists, the
        /// calendar conduit is unregistered unless SherpaIsDefault is set, and the sync manager is
        /// terminated only if it was not already running beforehand (WasHotSyncRunning false).
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Renrero.Synchronize.InstallConduit.IsConduitSoftwareInstalled() &&
                Renrero.Shared.CalendarBeans.CalendarEngine.Instance.Sync != null)
            {
                if (Renrero.Shared.CalendarBeans.CalendarEngine.Instance.Sync.SherpaIsDefault == false)
                {
                    Renrero.Shared.CalendarBeans.CalendarEngine.Instance.Sync.UnRegisterCalendarConduit();
                }
                if (Renrero.Shared.CalendarBeans.CalendarEngine.Instance.Sync.WasHotSyncRunning == false)
                {
                    Renrero.Shared.CalendarBeans.CalendarEngine.Instance.Sync.TerminateHotSyncManager();
                }
            }
        }

        private void OnTimerSubscribe(object sender, System.EventArgs e)
        {
            // While a save holds the lock, the tick returns without stopping the timer, so the
            // subscribe update is retried on the next tick.
            if( CalendarBar.SaveLock )
                return;

            // The timer is stopped before updating so the update runs once per start of the timer.
            this.timerSubscribe.Stop();

            // Set the saving flag true to prevent interactions with the calendar collections
            // during the update subscribed routine.

            UpdateSubscribed(true);
        }

        /// <summary>
        /// Saves all calendars under CalendarBar.SaveLock; if the lock is already held, the call
        /// returns without saving. WndProc also calls this directly before a sync.
        /// </summary>
        private void OnTimerSave(object sender, System.EventArgs e)
        {
            if (CalendarBar.SaveLock)
                return;

            // to prevent concurrent access to CalendarBar and CalendarEngine, this locking should be performed
            // on all code that operates on that data.
            CalendarBar.SaveLock = true;

            // The finally block restores the cursor and releases the lock even when SaveAll
            // throws, so later saves and subscribe updates are not blocked for good.
            try
            {
                Cursor = Cursors.WaitCursor;
                Renrero.Shared.CalendarBeans.CalendarEngine.Instance.SaveAll();
            }
            finally
            {
                Cursor = Cursors.Default;

                // release the lock and allow background tasks to proceed
                CalendarBar.SaveLock = false;
            }
        }

        /// <summary>
        /// Zooming in lowers the value toward 0 (5-minute slots); the change is applied through
        /// squishy_ValueChanged.
        /// </summary>
        private void zoomIn(object sender, System.EventArgs e)
        {
            if ((this.squishy.Value > 0))
            {
                this.squishy.Value -= 1;
            }
        }

        /// <summary>
        /// Zooming out raises the value up to 5, which squishy_ValueChanged maps to 60-minute
        /// slots.
        /// </summary>
        private void zoomOut(object sender, System.EventArgs e)
        {

            if ((this.squishy.Value < 5))
            {
                this.squishy.Value += 1;
            }
        }

        /// <summary>
        /// Shows or hides the zoom buttons and label together.
        /// </summary>
        private void SquishyVisible(bool value)
        {
            this.zoomInButton.Visible = value;
            this.zoomOutButton.Visible = value;
            this.zoomLabel.Visible = value;
        }
        #endregion

        #region Printing
        /// <summary>
        /// On tab 0 the event list is printed after a print dialog, and a failed print is shown in
        /// a message box instead of being thrown; other tabs hand printing to the browser.
        /// </summary>
        private void OnPrint()
        {
            if (this.calendarTabs1.CurrentTab == 0)
            {
                this.PrintSetup();

                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        this.printDocListView.Print();
                    }
                    catch (Exception e)
                    {
                        SMessageBox.Show("Failed to print: " + e.Message, "Print");
                    }
                }
            }
            else
            {
                this.browser.Print();
            }
        }

        /// <summary>
        /// Same split as OnPrint: tab 0 previews the event list, other tabs use the browser's own
        /// preview.
        /// </summary>
        private void OnPrintPreview()
        {
            if (this.calendarTabs1.CurrentTab == 0)
            {
                this.PrintSetup();
                this.printPreviewDialog.ShowDialog();
            }
            else
            {
                this.browser.PrintPreview();
            }
        }

        /// <summary>
        /// Page margins are in hundredths of an inch, so 75 gives three-quarter-inch margins on
        /// each side; they are set again before every print or preview.
        /// </summary>
        private void PrintSetup()
        {
            printDocListView.DefaultPageSettings.Margins.Top = 75;
            printDocListView.DefaultPageSettings.Margins.Bottom = 75;
            printDocListView.DefaultPageSettings.Margins.Left = 75;
            printDocListView.DefaultPageSettings.Margins.Right = 75;
        }

        private void OnBeginPrintList(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // The report lists the selected days (the active day when none is selected), each with
            // its events in order of their start.
            page = 0;
            // The page count and resume point are reset on every begin, so a preview followed by a
            // print starts each run from the first day.
            last = null;
            // With no selection, current and end are both the active day.
            current = end = CalInfo.ActiveDay.Date;
            if (CalInfo.SelectedDateRanges.Count > 0)
            {
                current = CalInfo.SelectedDateRanges[0].StartDate.Date;
                // The span runs from the start of the first selected range to the end of the last
                // one, so days between separate ranges are printed too.
                end = CalInfo.SelectedDateRanges[CalInfo.SelectedDateRanges.Count - 1].EndDate.Date;
            }
            appList = new ArrayList(CalInfo.GetAppointmentsInRange(current, end));
            // The appointments are sorted by start time so each day's events print in time order.
            appList.Sort(System.Collections.Generic.Comparer<Appointment>.Create((a, b) => a.StartDateTime.CompareTo(b.StartDateTime)));
            titleLeft = "Events";
            // A single day shows one long date; a span shows first and last dates joined by " - ".
            titleRight = current == end ? current.ToLongDateString() : current.ToLongDateString() + " - " + end.ToLongDateString();
        }

        private void OnEndPrintList(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }
        
        /// <summary>
        /// Draws one page: the report title, a footer with the print time and page number, then day
        /// headers, each followed by that day's events, until the space runs out. When it does,
        /// HasMorePages is set and the shared fields current and last record where the next page
        /// resumes.
        /// </summary>
        private void OnPrintPageList(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            page++;

            int y = e.MarginBounds.Y; // start of area
            int end_y = e.MarginBounds.Y + e.MarginBounds.Height; // end of area

            Brush dateBackBrush = Brushes.LightSteelBlue;
            Brush apptBackBrush = Brushes.AntiqueWhite;

            Font titleLargeFont = new Font("Arial", 16, FontStyle.Bold);
            Font titleSmallFont = new Font("Arial", 12, FontStyle.Bold);

            Font mainFont = new Font("Arial", 12);
            Font timeFont = new Font("Arial", 10);
            Font pageFont = new Font("Arial", 8);

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;

            // This sample string is only measured, to fix the width of the time column; subjects
            // start at maxx, 20 units to its right.
            string times = "10:00 PM - 10:00 PM 38 Dec 0000";
            SizeF timesSize = e.Graphics.MeasureString(times, timeFont);

            int maxx = e.MarginBounds.X + (int)timesSize.Width + 20;

            // bounding rect is half our width - allow sufficient border
            SizeF p1 = e.Graphics.MeasureString(titleLeft, titleLargeFont, e.MarginBounds.Width / 2 - 15);
            SizeF p2 = e.Graphics.MeasureString(titleRight, titleSmallFont, e.MarginBounds.Width / 2 - 15);
            int height = (int)(p2.Height > p1.Height ? p2.Height : p1.Height) + 10;

            // draw title for the entire report on every page
            Rectangle r = new Rectangle(e.MarginBounds.X, y, e.MarginBounds.Width, height);
            e.Graphics.FillRectangle(dateBackBrush, r);
            e.Graphics.DrawRectangle(Pens.Black, r);

            format.Alignment = StringAlignment.Near;
            r = new Rectangle(e.MarginBounds.X + 10, y, e.MarginBounds.Width / 2 - 15, height);
            e.Graphics.DrawString(titleLeft, titleLargeFont, Brushes.Black, r, format);

            format.Alignment = StringAlignment.Far;
            r = new Rectangle(e.MarginBounds.X + e.MarginBounds.Width / 2 + 10, y, e.MarginBounds.Width / 2 - 15, height);
            e.Graphics.DrawString(titleRight, titleSmallFont, Brushes.Black, r, format);

            y += r.Height + 10;

            string docinfo1 = System.DateTime.Now.ToString("g");
            string docinfo2 = string.Format("Page {0}", this.page);

            p1 = e.Graphics.MeasureString(docinfo1, pageFont, e.MarginBounds.Width);
            p2 = e.Graphics.MeasureString(docinfo2, pageFont, e.MarginBounds.Width);
            height = (int)(p2.Height > p1.Height ? p2.Height : p1.Height);

            // The footer is taken off the bottom of the usable area first, so day and event rows
            // stop above the footer line and 10 units of gap.
            end_y -= height;
            r = new Rectangle(e.MarginBounds.X, end_y, e.MarginBounds.Width, height);
            format.Alignment = StringAlignment.Near;
            e.Graphics.DrawString(docinfo1, pageFont, Brushes.Black, r, format);
            format.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(docinfo2, pageFont, Brushes.Black, r, format);
            e.Graphics.DrawLine(Pens.Black, e.MarginBounds.X, end_y, e.MarginBounds.X + e.MarginBounds.Width, end_y);

            end_y -= 10;

            // Loops over the days from current to end inclusive; current advances only after a
            // day's events are finished, so a page break within a day repeats that day's header on
            // the next page.
            while (end.Subtract(current).TotalDays >= 0.0)
            {
                string date = current.ToLongDateString();
                SizeF size = e.Graphics.MeasureString(date, mainFont, e.MarginBounds.Width);

                height = (int)size.Height + 10;
                // If even the day header does not fit, the page ends and the same day starts the
                // next page.
                if (y + height > end_y)
                {
                    e.HasMorePages = true;
                    return;
                }
                format.LineAlignment = StringAlignment.Center;
                r = new Rectangle(e.MarginBounds.X, y, e.MarginBounds.Width, height);
                e.Graphics.FillRectangle(apptBackBrush, r);
                e.Graphics.DrawRectangle(Pens.Black, e.MarginBounds.X, y, e.MarginBounds.Width, height);

                format.Alignment = StringAlignment.Near;
                r = new Rectangle(e.MarginBounds.X + 10, y, e.MarginBounds.Width - 20, height);
                e.Graphics.DrawString(date, mainFont, Brushes.Black, r, format);
                y += r.Height + 10;

                foreach (Infragistics.Win.UltraWinSchedule.Appointment inApp in this.appList)
                {
                    TimeSpan diff = inApp.StartDateTime.Subtract(this.current);

                    // skip this get up to where we were up to
                    if ((last == null || last == inApp) && (!(diff.TotalDays < 0 || diff.TotalDays >= 1)))
                    {
                        string text;
                        // An event ending on another day shows its end with time and full date; a
                        // same-day event shows only the two times.
                        if (inApp.AllDayEvent)
                        {
                            text = "All Day";
                        }
                        else if (inApp.StartDate.DayOfYear == inApp.EndDate.DayOfYear && inApp.StartDate.Year == inApp.EndDate.Year)
                        {
                            text = string.Format("{0} - {1}", inApp.StartDateTime.ToString("t"), inApp.EndDateTime.ToString("t"));
                        }
                        else
                        {
                            text = string.Format("{0} - {1}", inApp.StartDateTime.ToString("t"), inApp.EndDateTime.ToString("h:mm tt d MMM yyyy"));
                        }

                        // Row height comes from the subject wrapped to its column, so a long
                        // subject takes several lines.
                        SizeF p = e.Graphics.MeasureString(inApp.Subject, timeFont, e.MarginBounds.Width - maxx);
                        if (y + (int)p.Height > end_y)
                        {
                            e.HasMorePages = true;
                            // The event that did not fit is remembered and drawn first on the next
                            // page.
                            last = inApp;
                            return;
                        }
                        format.LineAlignment = StringAlignment.Near;
                        r = new Rectangle(e.MarginBounds.X + 15, y, maxx - e.MarginBounds.X - 15, (int)p.Height);
                        e.Graphics.DrawString(text, timeFont, Brushes.Black, r, format);

                        r = new Rectangle(maxx, y, e.MarginBounds.Width - maxx, (int)p.Height);
                        e.Graphics.DrawString(inApp.Subject, timeFont, Brushes.Black, r, format);
                        y += r.Height + 5;
                        last = null;
                    }
                }
                y += 10;

                current = current.AddDays(1);
            };
            // All days fit, so printing ends with this page.
            e.HasMorePages = false;
        }
        #endregion

        /// <summary>
        /// Shows the text of the control under the mouse in the help label; the leave handler
        /// clears it.
        /// </summary>
        private void OnMouseEnterButton(object sender, System.EventArgs e)
        {
            if (sender is Control)
            {
                this.helpLabel.Text = ((Control)sender).Text;
            }
        }

        private void OnMouseLeaveButton(object sender, System.EventArgs e)
        {
            this.helpLabel.Text = "";
        }

        private void PaneYear_VisibleMonthsChanged(object sender, System.EventArgs e)
        {
            if (calendarTool.PaneYear.VisibleMonths != null && calendarTool.PaneYear.VisibleMonths.Count > 0)
            {
                // The first visible month in the year pane decides the date passed to
                // UpdateRecurring: day 1 of that month.
                Infragistics.Win.UltraWinSchedule.MonthViewMulti.VisibleMonth visibleMonth = (Infragistics.Win.UltraWinSchedule.MonthViewMulti.VisibleMonth)calendarTool.PaneYear.VisibleMonths.All[0];
                CalInfo.UpdateRecurring(new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, 1));
            }
        }

        /// <summary>
        /// While the properties pane is open, a form resize keeps the pane at its remembered width
        /// by resizing the calendar panel; the flag tells the splitter handler that this move came
        /// from code.
        /// </summary>
        private void OnResize(object sender, System.EventArgs e)
        {
            if (smartSplitter.Open == true)
            {
                this.smartSplitResizing = true;
                // With the form 1200 wide and propertiesWidth 300, the calendar panel becomes 900
                // wide.
                this.calPanel.Width = Width - this.propertiesWidth;
            }
        }

        private void OnSmartSplitterLocationChanged(object sender, System.EventArgs e)
        {
            // Only a move made by the user (the flag not set) updates the remembered width; a form
            // 1000 wide with a 700-wide calendar panel stores 300.
            if (this.smartSplitResizing == false)
            {
                if (smartSplitter.Open == true)
                {
                    this.propertiesWidth = Width - this.calPanel.Width;
                }
            }
            // The flag is cleared on every location change, so it covers only the one move that
            // follows the code's own resize.
            this.smartSplitResizing = false;
        }

        private void OnSearchSplitterLocationChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Marks the coming splitter move as made by code, so opening or closing does not overwrite
        /// the remembered width.
        /// </summary>
        private void OnSmartSplitBeforeOpenOrClosed(object sender, System.EventArgs e)
        {
            this.smartSplitResizing = true;
        }

        private void OnSearchSplitBeforeOpenOrClosed(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// After opening, the calendar panel is resized so the properties pane gets back its
        /// remembered width.
        /// </summary>
        private void OnAfterSmartSplitOpen(object sender, System.EventArgs e)
        {
            this.smartSplitResizing = true;
            this.calPanel.Width = Width - this.propertiesWidth;
        }

        private void OnAfterSearchSplitOpen(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The timer is stopped first so the message shows once per start; WndProc starts it after
        /// a finished sync.
        /// </summary>
        private void timerPalmMsg_Tick(object sender, System.EventArgs e)
        {
            timerPalmMsg.Stop();
            ShowPalmJustCreatedMsg();
        }

        /// <summary>
        /// The messages other programs broadcast to the calendar: a calendar subscribed by the subscribe
        /// helper (save what is not saved yet, then reload), the Palm conduit about to sync (save, and say
        /// when) and done with the calendar (reload, then tell of a new Palm calendar).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Another program has subscribed a calendar: unsaved data is saved, then everything is
            // reloaded.
            if (m.Msg == Renrero.Shared.Messages.Messages.MSG_SUBSCRIBED)
            {
                ReloadAll(true);
            }
            else if (m.Msg == Renrero.Shared.Messages.Messages.MSG_BEFORESYNCING)
            {
                // Saving goes through the same locked path as the save timer, and the time of this
                // save is then written under the SyncLastSave key of the current user's registry.
                OnTimerSave(this, EventArgs.Empty);
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Renrero.Shared.Utilities.Constants.SyncLastSave).SetValue("palm", DateTime.Now.ToString());
            }
            else if (m.Msg == Renrero.Shared.Messages.Messages.MSG_SYNCING && (int)m.WParam == (int)Renrero.Shared.Messages.Messages.Syncing.finishedCalendar)
            {
                // The sync has changed the calendar data, so everything is reloaded without saving
                // first, and the message is shown later by the timer.
                ReloadAll(false);
                timerPalmMsg.Start();
            }
            // Every message, handled here or not, still goes to the base form for normal
            // processing.
            base.WndProc(ref m);
        }
    }
    #region InPlaceFilter

    /// <summary>
    /// Draw filter that asks to take part only in the back-colour phase of toolbar elements and
    /// fills them with one flat colour.
    /// </summary>
    public class MenubarFilter : IUIElementDrawFilter
    {
        private Brush backBrush;

        public MenubarFilter()
        {
            // The brush is created once per filter and reused for every toolbar drawn.
            this.backBrush = new SolidBrush(Color.FromArgb(216, 216, 216));
        }

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            // Elements other than toolbars return DrawPhase.None and are drawn normally.
            if (drawParams.Element is ToolbarUIElement)
            {
                return DrawPhase.BeforeDrawBackColor;
            }
            return DrawPhase.None;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            Rectangle r = drawParams.Element.Rect;

            System.Drawing.Imaging.ImageAttributes att = new System.Drawing.Imaging.ImageAttributes();
            att.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);

            // Filling before the back colour is drawn paints the flat background over the whole
            // toolbar rectangle, beneath the child elements. Returning true tells the draw filter that this phase has been
            // handled.
            if (drawParams.Element is ToolbarUIElement && (drawPhase & DrawPhase.BeforeDrawBackColor) == DrawPhase.BeforeDrawBackColor)
            {
                drawParams.Graphics.FillRectangle(this.backBrush, r);
            }
            return true;
        }
    }
    #endregion
}
