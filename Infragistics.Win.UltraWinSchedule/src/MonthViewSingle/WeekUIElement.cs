/*
 * Lays out one displayed week of the month view as a row of day cells and overlays bars for
 * all-day appointments that cover more than one day. PositionChildElements rebuilds the children:
 * AddDayUIElements first reuses or creates the DayUIElements, and only afterwards, when activities
 * are shown and some multi-day activity touches the week, AddMultiDayActivityUIElements stretches
 * each bar across its cells. Bars reserve vertical slots inside every cell they cross, so later
 * bars stack below earlier ones in a common row. When a cell has no room left, "more activity"
 * indicator elements are added instead of a bar. The Week is looked up lazily from the first
 * visible date and cached until InitElement supplies a different date.
 */
using System;
using System.Drawing;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
    /// <summary>
    /// Displays a week in the <see cref="UltraMonthViewSingle"/>
    /// </summary>
    public class WeekUIElement : UIElement
    {
        /// <summary>
        /// Position of this week among the displayed weeks; -1 until set by the constructor or
        /// InitElement.
        /// </summary>
        private int visiblePosition = -1;
        /// <summary>
        /// Date of the leftmost day cell; the day layout loop starts here and the Week lookup is
        /// keyed on it.
        /// </summary>
        private DateTime firstVisibleDayInWeek;
        /// <summary>
        /// Cached Week; null means not yet looked up, and InitElement clears it when the first
        /// visible date changes.
        /// </summary>
        private Week week = null;

        /// <summary>
        /// Initializes a new <see cref="WeekUIElement"/>
        /// </summary>
        /// <param name="parent">Parent <see cref="UIElement"/></param>
        /// <param name="visiblePosition">Position of the week in the control</param>
        /// <param name="firstVisibleDayInWeek">First visible in the week</param>
        public WeekUIElement(UIElement parent, int visiblePosition, DateTime firstVisibleDayInWeek) : base(parent)
        {
            this.visiblePosition = visiblePosition;
            this.firstVisibleDayInWeek = firstVisibleDayInWeek;
        }

        /// <summary>
        /// Position of the week in the control
        /// </summary>
        public int VisiblePosition
        {
            get{return visiblePosition;}
        }

        /// <summary>
        /// Week this element is bound to.
        /// </summary>
        public Week Week
        {
            get
            {
                // Looked up once through CalendarInfo and reused afterwards; because InitElement
                // resets the cache, a recycled element never reports the week of its previous
                // date.
                if (this.week == null)
                    this.week = ((UltraMonthViewSingle)this.Control).CalendarInfo.GetWeek(this.firstVisibleDayInWeek);

                return this.week;
            }
        }

        internal DateTime FirstVisibleDayInWeek
        {
            get { return this.firstVisibleDayInWeek; }
        }

        /// <summary>
        /// Initialized the appearance of the element.
        /// </summary>
        /// <param name="appearance">AppearanceData structure to initilize.</param>
        /// <param name="requestedProps">Properties requested to be resolved.</param>
        protected override void InitAppearance(ref AppearanceData appearance,
            ref AppearancePropFlags requestedProps)
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            // Appearance is keyed on the week number and year of the resolved Week, so this also
            // triggers the lazy Week lookup.
            monthView.CalendarLook.ResolveWeekAppearance(this.Week.WeekNumber,
                this.Week.Year.YearNumber, ref appearance, ref requestedProps);
        }

        /// <summary>
        /// Positions child elements
        /// </summary>
        protected override void PositionChildElements()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            // The old children are kept aside so AddDayUIElements can pull existing DayUIElements
            // out of them and reuse them; clearing the field makes the new children start empty.
            UIElementsCollection oldChildElementsCollection = this.childElementsCollection;

            if (this.childElementsCollection != null)
                this.childElementsCollection = null;

            this.AddDayUIElements(oldChildElementsCollection);

            // if we are not showing activities just return
            //
            if (monthView.ActivityDisplayStyle == ActivityDisplayStyleEnum.None)
                return;
            
            // The returned activity is used only as a null test: non-null means some multi-day
            // holiday or appointment covers a day cell with visible activity.
            object multiDayActivity =
                this.GetEarliestVisibleMultidayActivityInThisWeek();

            // if there are no multiday activities, then we are done
            //
            if (multiDayActivity == null)
                return;

            // Only the appointments collection is passed, so bars are drawn for appointments even
            // when the earliest multi-day activity found was a holiday.
            if ((monthView.ActivityDisplayStyle & ActivityDisplayStyleEnum.Appointments) != 0)
                this.AddMultiDayActivityUIElements(monthView.CalendarInfo.Appointments);
        }

        private void AddMultiDayActivityUIElements(SubObjectsCollectionBase activities)
        {
            UltraMonthViewSingle monthView =
                (UltraMonthViewSingle)this.Control;
            // Horizontal inset applied to both ends of each finished bar.
            int padding = monthView.GetDefaultPaddingConst();

            // Only an appointments or holidays collection is accepted; anything else adds no bars.
            if (activities.GetType() != typeof(AppointmentsCollection) &&
                activities.GetType() != typeof(HolidaysCollection))
                return;

            // Without any child cells there is nothing to hang bars on.
            if (this.ChildElements.Count < 1)
                return;
            
            // From here the loop always works over the appointments collection, whichever
            // collection was passed in.
            activities = monthView.CalendarInfo.Appointments;
            monthView.InternalGetWeekendDisplayStyle();

            // The week's date range runs from the first to the last day cell with the time
            // removed, and feeds the quick visible-activity check below.
            DayUIElement edgeDayUIElement = this.GetFirstDayUIElement();
            DateTime firstDate = monthView.RemoveTime(edgeDayUIElement.Date);
            edgeDayUIElement = this.GetLastDayUIElement();
            DateTime lastDate = monthView.RemoveTime(edgeDayUIElement.Date);

            // quickly check to see if this range has any days that have
            // multiday activity
            //
            if (!monthView.CalendarInfo.DoesDateRangeHaveVisibleActivity(firstDate, lastDate))
                return;

            // element is the bar being built for the current appointment; elementRect accumulates
            // its bounds as cells are crossed.
            UIElement element = null;
            Rectangle elementRect = new Rectangle();

            for (int i = 0; i < activities.Count; i++)
            {
                Appointment appointment = monthView.CalendarInfo.Appointments[i];

                if (!appointment.Visible)
                    continue;

                // only look for multi-day activities
                if (!appointment.AllDayEvent)
                    continue;

                // Start and apparent end are compared with time-free cell dates, so for an
                // appointment from Monday to Wednesday the Monday cell creates the bar and the
                // Tuesday and Wednesday cells widen it.
                DateTime startDate = appointment.StartDate;
                DateTime endDate = appointment.ApparentEndDate;

                // activity is 1 day, skip
                //
                if (startDate == endDate)
                    continue;

                // check if this multiday activity in this week
                //
                int lastUsedSlots = 0;
                // Cells are walked left to right; lastUsedSlots carries the previous cell's slot
                // count so each cell can line the bar up with the row used on its left.
                for (int j = 0; j < this.ChildElements.Count; j++)
                {
                    if (!(this.ChildElements[j] is DayUIElement))
                        continue;
                    DayUIElement dayUIElement = (DayUIElement)this.ChildElements[j];
                    DateTime day = dayUIElement.Date.Date;

                    // only days inside the active range get a part of the element
                    //
                    if (day >= startDate && day <= endDate)
                    {
                        // add a new ui element and store it
                        //
                        if (element == null)
                        {
                            // isStart and isEnd tell the bar whether the appointment begins or
                            // ends in this cell rather than continuing from or into an adjacent
                            // week.
                            bool isStart = (day == startDate) ? true : false;
                            bool isEnd = (day == endDate) ? true : false;
                            // Every bar has a fixed height of 14 pixels.
                            int height = 14;

                            // if we are running out of space, draw an "more" indicator
                            //
                            if (height > dayUIElement.MultiDayActivityArea.Height)
                            {
                                // The cell cannot fit another bar, so every cell in the
                                // appointment's date range gets a more-activity indicator and
                                // scanning this appointment's cells stops; element stays null, so
                                // no partial bar is added.
                                this.ShowMoreActivityIndicatorForDayUIElements(appointment);
                                break;
                            }

                            // The bar starts with the width and top of this cell's free multi-day
                            // area.
                            element = new MultiDayAppointmentUIElement(this, appointment, isStart, isEnd);
                            elementRect = new Rectangle(
                                dayUIElement.MultiDayActivityArea.Left, 
                                dayUIElement.MultiDayActivityArea.Top, 
                                dayUIElement.MultiDayActivityArea.Width, 
                                height);

                            // Shrinks the cell's free area by one bar plus inter-activity padding
                            // so the next bar in this cell starts below this one.
                            dayUIElement.DecreaseMultiDayActivityAreaHeight(height + monthView.GetInterActivityPaddingConst());
                        }
                        else
                        {
                            // if the number of used slots is not what we expect, 
                            // shrink the available area of this day
                            if (dayUIElement.UsedMultiDaySlots < lastUsedSlots)
                            {
                                // This cell has fewer used slots than the cell on its left, so
                                // slots are consumed here until the counts match and the bar stays
                                // in one row; the loop ends only once UsedMultiDaySlots reaches
                                // lastUsedSlots, so it relies on each decrease raising that count.
                                // Example: left cell used 2 slots, this cell 1, so one decrease of
                                // 14 plus padding runs.
                                while (dayUIElement.UsedMultiDaySlots < lastUsedSlots)
                                {
                                    dayUIElement.DecreaseMultiDayActivityAreaHeight(elementRect.Height +
                                        monthView.GetInterActivityPaddingConst());
                                }

                                // Only the width grows by this cell's inside width; the bar keeps
                                // its top.
                                elementRect = new Rectangle(elementRect.Left, elementRect.Top, elementRect.Width + 
                                    dayUIElement.RectInsideBorders.Width, elementRect.Height);
                            }
                            else
                            {
                                // This cell already uses at least as many slots as its left
                                // neighbour, so one more slot is reserved here and in every
                                // earlier cell back to the appointment's start, pushing the whole
                                // bar down to a common row.
                                int newUsedSlots = dayUIElement.UsedMultiDaySlots + 1;
                    
                                // Top of this cell's free area, read before reserving, becomes the
                                // bar's new top.
                                int storedTop = dayUIElement.MultiDayActivityArea.Top;

                                for (int k = j; k >= 0; k--)
                                {
                                    // Day cells are added before any bars or indicators, so every
                                    // index up to j holds a DayUIElement.
                                    DayUIElement tempDayUIElement = (DayUIElement)this.ChildElements[k];

                                    // Cells before the appointment's start are not part of the bar
                                    // and keep their slots.
                                    if (tempDayUIElement.Date.Date < startDate)
                                        break;
                        
                                    tempDayUIElement.ReserveTotalMultiDaySlots(
                                        newUsedSlots, elementRect.Height + monthView.GetInterActivityPaddingConst());
                                }

                                // The bar moves down to the stored top and widens by this cell.
                                elementRect = new Rectangle(elementRect.Left, storedTop, elementRect.Width +
                                    dayUIElement.RectInsideBorders.Width, elementRect.Height);
                            }

                            // if we are on the last day of the event, store the element
                            //
                            if (day == endDate)
                            {
                                // On the appointment's last day the bar is finished: marked as
                                // having its end, inset, positioned and added; resetting element
                                // keeps later cells from extending it.
                                MultiDayAppointmentUIElement multiUIElement = (MultiDayAppointmentUIElement)element;
                                multiUIElement.HasEndDate = true;
                                elementRect.Inflate(-padding, 0);
                                element.Rect = elementRect;
                                this.ChildElements.Add(element);
                                element = null;
                            }
                        }
                    }

                    // Recorded for every cell, including cells outside the appointment's range,
                    // for comparison with the next cell.
                    lastUsedSlots = dayUIElement.UsedMultiDaySlots;
                }

                // if a multiday activity is spans multiple weeks, add what we have so far
                if (element != null)
                {
                    // The appointment runs past this week's last cell, so the partial bar is added
                    // without HasEndDate set.
                    elementRect.Inflate(-padding, 0);
                    element.Rect = elementRect;
                    this.ChildElements.Add(element);
                    element = null;
                }

                element = null;
            }
        }

        /// <summary>
        /// Splits the inside width into one column per visible header; with the Compressed weekend
        /// style Saturday and Sunday share one column, Saturday in the top half and Sunday in the
        /// bottom half.
        /// </summary>
        private void AddDayUIElements(UIElementsCollection oldElements)
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            int numberOfHeaders = monthView.GetNumberOfVisibleHeaders();

            // With no visible headers no day cells are created.
            if (numberOfHeaders < 1)
                return;

            bool useLeftOverDay = monthView.InternalGetWeekendDisplayStyle() == 
                WeekendDisplayStyleEnum.Compressed;

            DateTime date = this.firstVisibleDayInWeek;

            int height;
            int top = this.RectInsideBorders.Top;
            int left = this.RectInsideBorders.Left;
            // Truncates to whole pixels, the same as width divided by headers. Example: width 703
            // and 7 headers gives 7030 / 7 = 1004, then 100.
            int itemWidth = (this.RectInsideBorders.Width * 10 / numberOfHeaders) / 10;

            for (int i = 0; i < numberOfHeaders; i++)
            {
                // The last column absorbs the leftover pixels: 703 - 100 * 6 = 103.
                if (i == numberOfHeaders - 1)
                    itemWidth = this.RectInsideBorders.Width - (itemWidth * (numberOfHeaders - 1));

                if (useLeftOverDay)
                {
                    if (monthView.IsWeekendDay(date))
                    {
                        // A weekend column is split into two halves.
                        height = this.RectInsideBorders.Height / 2;
                        // Saturday fills the top half and the date advances, so a following Sunday
                        // lands in the bottom half of the same column; a column that starts on
                        // Sunday gets only the bottom half filled.
                        if (date.DayOfWeek == System.DayOfWeek.Saturday)
                        {
                            top = this.RectInsideBorders.Top;
                            Rectangle rect = new Rectangle(left, top, 
                                itemWidth, height);
                            this.CreateDayUIElement(oldElements, rect, i, date);
                            date = monthView.GetNextVisibleDay(date);
                        }
                        if (date.DayOfWeek == System.DayOfWeek.Sunday)
                        {
                            top = this.RectInsideBorders.Top +
                                height;

                            // With an odd height the bottom half takes the extra pixel: 101 gives
                            // 50 on top and 51 below.
                            if(height * 2 < this.RectInsideBorders.Height)
                                height = 
                                    this.RectInsideBorders.Height - height;

                            Rectangle rect = new Rectangle(left, top, 
                                itemWidth, height);

                            this.CreateDayUIElement(oldElements, rect, i, date);
                            date = monthView.GetNextVisibleDay(date);
                        }
                    }
                    else
                    {
                        // Weekdays fill the full column height.
                        height = this.RectInsideBorders.Height;
                        top = this.RectInsideBorders.Top;
                        Rectangle rect = new Rectangle(left, top, 
                            itemWidth, height);
                        this.CreateDayUIElement(oldElements, rect, i, date);
                        date = monthView.GetNextVisibleDay(date);
                    }
                }
                else
                {
                    height = this.RectInsideBorders.Height;
                    top = this.RectInsideBorders.Top;
                    Rectangle rect = new Rectangle(left, top, 
                        itemWidth, height);
                    this.CreateDayUIElement(oldElements, rect, i, date);
                    date = monthView.GetNextVisibleDay(date);
                }

                // The next column starts where this one ends.
                left += itemWidth;
            }
        }

        /// <summary>
        /// Returns the rightmost DayUIElement child, or null when there is none.
        /// </summary>
        private DayUIElement GetLastDayUIElement()
        {
            for (int i = this.ChildElements.Count - 1; i >= 0; i--)
            {
                if (this.ChildElements[i] is DayUIElement)
                    return (DayUIElement)this.ChildElements[i];
            }

            return null;
        }

        /// <summary>
        /// Returns the leftmost DayUIElement child, or null when there is none.
        /// </summary>
        private DayUIElement GetFirstDayUIElement()
        {
            for (int i = 0; i < this.ChildElements.Count; i++)
            {
                if (this.ChildElements[i] is DayUIElement)
                    return (DayUIElement)this.ChildElements[i];
            }

            return null;
        }

        private void CreateDayUIElement(UIElementsCollection oldElements, 
                                        Rectangle rect, int visiblePosition, DateTime date)
        {
            // An existing DayUIElement is taken from the previous children when available and
            // re-dated with InitDate; a new one is created only when none is left.
            DayUIElement dayUI = (DayUIElement)UIElement.ExtractExistingElement(oldElements,
                typeof(DayUIElement), true);

            if(dayUI == null)
                dayUI = new DayUIElement(this, visiblePosition, date);
            else
                dayUI.InitDate(visiblePosition, date);

            dayUI.Rect = rect;
            this.ChildElements.Add(dayUI);
        }

        internal void InitElement(int visiblePosition, DateTime firstVisibleDayInWeek)
        {
            // The cached Week is dropped only when the date actually changes, so re-positioning a
            // week at the same date keeps its lookup.
            if (this.week != null && this.firstVisibleDayInWeek != firstVisibleDayInWeek)
                this.week = null;

            this.visiblePosition = visiblePosition;
            this.firstVisibleDayInWeek = firstVisibleDayInWeek;
        }

        internal void AddMoreActivityUIElement(DayUIElement dayUIElement)
        {
            // At most one indicator is added per date.
            if (this.HasMoreActivityUIElement(dayUIElement))
                return;

            MoreActivityIndicatorUIElement moreActivityUI = new MoreActivityIndicatorUIElement(this, 
                dayUIElement.Date);
			
            this.ChildElements.Add(moreActivityUI);
            // The day is flagged so it knows an indicator is shown for it.
            dayUIElement.MoreActivityIndicatorVisible = true;
        }

        private bool HasMoreActivityUIElement(DayUIElement dayUI)
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            
            for (int i = 0; i < this.ChildElements.Count; i++)
            {
                if (this.ChildElements[i] is MoreActivityIndicatorUIElement)
                {
                    MoreActivityIndicatorUIElement moreActivityUI = 
                        (MoreActivityIndicatorUIElement)this.ChildElements[i];

                    // Dates are compared with the time removed, so indicators for the same day
                    // match whatever time they carry.
                    if (monthView.RemoveTime(moreActivityUI.Date) == 
                        monthView.RemoveTime(dayUI.Date))
                        return true;
                }
            }

            return false;
        }

        private void ShowMoreActivityIndicatorForDayUIElements(Appointment appointment)
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            // Uses the start and end date-times with the time removed; the range is inclusive on
            // both ends.
            DateTime startDate = monthView.RemoveTime(appointment.StartDateTime);
            DateTime endDate = monthView.RemoveTime(appointment.EndDateTime);

            this.ShowMoreActivityIndicatorForDayUIElements(startDate, endDate);
        }

        private void ShowMoreActivityIndicatorForDayUIElements(DateTime startDate, DateTime endDate)
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            for (int i = 0; i < this.ChildElements.Count; i++)
            {
                if (this.ChildElements[i] is DayUIElement)
                {
                    DayUIElement dayUIElement =
                        (DayUIElement)this.ChildElements[i];

                    if (monthView.RemoveTime(dayUIElement.Date) >= startDate &&
                        monthView.RemoveTime(dayUIElement.Date) <= endDate)
                    {
                        // Set here and again inside AddMoreActivityUIElement, which returns early
                        // when the date already has an indicator.
                        dayUIElement.MoreActivityIndicatorVisible = true;
                        this.AddMoreActivityUIElement(dayUIElement);
                    }
                }
            }
        }

        /// <summary>
        /// Scans day cells left to right and stops at the first cell with visible activity that a
        /// multi-day holiday or appointment covers. Values not found keep the 9999-12-31 value, so
        /// with only an appointment found its cell date is earlier and the appointment is returned;
        /// when both cover the same cell the dates are equal, the comparison is false and the
        /// holiday is returned.
        /// </summary>
        private object GetEarliestVisibleMultidayActivityInThisWeek()
        {
            DateTime appointmentDate = new DateTime(9999, 12, 31);
            DateTime holidayDate = new DateTime(9999, 12, 31);
            object appointment = null;
            object holiday = null;
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            foreach (UIElement element in this.ChildElements)
            {
                if (!(element is DayUIElement))
                    continue;

                DayUIElement dayUIElement = (DayUIElement)element;

                // Cells without visible activity are skipped before any collection is scanned.
                if (!monthView.CalendarInfo.DoesDateRangeHaveVisibleActivity(dayUIElement.Date))
                    continue;

                foreach (Holiday hHoliday in monthView.CalendarInfo.Holidays)
                {
                    if (monthView.IsMultiDayHoliday(hHoliday) && 
                        monthView.RemoveTime(dayUIElement.Date) >= monthView.RemoveTime(hHoliday.StartDate) &&
                        monthView.RemoveTime(dayUIElement.Date) <= monthView.RemoveTime(hHoliday.EndDate))
                    {
                        holidayDate = dayUIElement.Date;
                        holiday = hHoliday;
                        break;
                    }
                }

                foreach (Appointment hAppointment in monthView.CalendarInfo.Appointments)
                {
                    if (monthView.IsMultiDayAppointment(hAppointment) && 
                        monthView.RemoveTime(dayUIElement.Date) >= monthView.RemoveTime(hAppointment.StartDateTime) &&
                        monthView.RemoveTime(dayUIElement.Date) <= monthView.RemoveTime(hAppointment.EndDateTime))
                    {
                        appointmentDate = dayUIElement.Date;
                        appointment = hAppointment;
                        break;
                    }
                }

                if (appointment == null && holiday == null)
                    continue;

                return appointmentDate < holidayDate ? appointment : holiday;
            }

            return null;
        }

        internal bool CanMergeAdjacentBorders()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            // Adjacent borders can be merged only for Solid, Dashed or Dotted day borders; any
            // other resolved style returns false.
            UIElementBorderStyle style = monthView.GetResolvedBorderStyleDay();
            if (style == UIElementBorderStyle.Solid ||
                style == UIElementBorderStyle.Dashed ||
                style == UIElementBorderStyle.Dotted)
                return true;

            return false;
        }
    }
}
