using System;
using UltraCalendarBase = Infragistics.Win.UltraWinSchedule.UltraDayView;
using Infragistics.Win;
using System.Windows.Forms;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	#region TimeSlotUIElement Class

	/// <summary>
	/// Time slot element - contains the visual element for the background of the calendar;
	/// determines whether the element is in the working hours or not to determine 
	/// whether to use the working hours color or non-working hours color
	/// </summary>
	public class TimeSlotUIElement : UIElement
	{

		#region Private Members

		/// <summary>
		/// Index into the DayView TimeSlots collection; it must stay in range because the
		/// constructor and TimeSlot index it directly.
		/// </summary>
		private int timeSlotIndex = 0;

		// Used to draw the color bar on the left hand side
		internal static readonly int COLOR_BAR_WIDTH = 6;

		// indiciates if this time slot is the first time slot of the visible week
		private bool isFirstTimeSlot;

		// indicates if this time slot is in the first visible day of the visible days
		private bool inFirstVisibleDay;
        MouseButtons lastMouseDownButton = MouseButtons.None;
        #endregion // Private Members

        #region Constructor
        /// <summary>
		/// Initializes a new instance of the <see cref="TimeSlotUIElement"/> class
		/// </summary>
		/// <param name="parent">Parent element</param>
		/// <param name="timeSlotIndex">Index of the time slot that it represents in the TimeSlots collection</param>
        /// <param name="isFirstTimeSlot">flag that indicates if this time slot is the first time slot in any given VisibleDay.</param>
        /// <param name="inFirstVisibleDay">flag that indicates if this time slot is in the first visible day of the visible days.</param>
        public TimeSlotUIElement(UIElement parent, int timeSlotIndex, bool isFirstTimeSlot, bool inFirstVisibleDay)
            : base(parent)
        {
            this.timeSlotIndex = timeSlotIndex;
            this.isFirstTimeSlot = isFirstTimeSlot;
            this.inFirstVisibleDay = inFirstVisibleDay;

			//This gives you more context if you want to use the drag and drop API
            this.PrimaryContext = this.DayView.TimeSlots[timeSlotIndex];
        }

		#endregion // Constructor
		
		#region DrawImageBackground

		/// <summary>
		/// Overriden DrawImageBackground
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
            // If Image property is set on the Appearance, don't clear off the background.
            //
            AppearanceData dummyAppData = new AppearanceData( );
            AppearancePropFlags dummyRequestedProps = AppearancePropFlags.Image;
            InitAppearance( ref dummyAppData, ref dummyRequestedProps );
            if ( 0 == dummyRequestedProps )
            {
                base.DrawImageBackground(ref drawParams);
            }
		}

		#endregion


		#region DrawBorders

		/// <summary>
		/// Overriden DrawBorder which does nothing
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
			// leave blank since it would not look good to have a border around the time slot
		}

		#endregion
		
		#region InitAppearance

		/// <summary>
		/// Overriden InitAppearance which works off different Hint properties based on
		/// whether it is selected, in working or non-working hours.
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps ) 
		{
			// If the time slot is selected then merge the data from the cascaded selected hint
			// properties.  Priority:
			// 1. DayView.SelectedTimeSlotAppearance
			// 2. TimeSlot.SelectedAppearance 
			// 3. Selected Default ( MidnightBlue )
			if (this.IsSelected) 
			{
                if ( this.DayView.HasSelectedTimeSlotAppearance )
                {
                    // The DayView selected appearance merges first, so its set values win over the
                    // time slot's selected appearance.
                    this.DayView.SelectedTimeSlotAppearance.MergeData( ref appearance, ref requestedProps );
                }

				if (this.TimeSlot.HasSelectedAppearance)
                {
					this.TimeSlot.SelectedAppearance.MergeData(ref appearance, ref requestedProps);
                }

				// Defaults fill in only what neither appearance set, and clearing the flag keeps
				// the base from resolving it again.
				if(!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor )) 
				{
					appearance.BackColor = Color.MidnightBlue;
					requestedProps &= ~AppearancePropFlags.BackColor; 
				}

				if(!appearance.HasPropertyBeenSet(AppearancePropFlags.BackGradientStyle)) 
				{
					appearance.BackGradientStyle = GradientStyle.None; 
					requestedProps &= ~AppearancePropFlags.BackGradientStyle; 
				}

				// Time slots never take an image from the control appearance merged below.
				if ( 0 != (int)( requestedProps & AppearancePropFlags.Image ) )
					requestedProps &= ~AppearancePropFlags.Image;

				// Now apply daview appearance
				//
				if ( ((UltraCalendarBase)this.Control).HasAppearance )
					((UltraCalendarBase)this.Control).Appearance.MergeData( ref appearance, ref requestedProps	);
			} 
			else 
			{
				// If the time slot is not selected then merge the data from the cascaded non-selected hint
				// properties.  Priority:
				// 1. TimeSlot.NonWorkingHourAppearance OR TimeSlot.WorkingHourAppearance 
				// 2. DayView.NonWorkingHourTimeSlotAppearance OR DayView.WorkingHourTimeSlotAppearance 
				// 3. Working Default ( light yellow ) OR Non-Working Default ( olive )

				int timeYear = 1;
				int timeMonth = 1;
				int timeDay = 1;

				DateTime currentTS = new DateTime(timeYear, timeMonth, timeDay, this.TimeSlot.StartTime.Hour, this.TimeSlot.StartTime.Minute, 0);

				// Get the date for the actual day that this time slot is on.
				DateTime timeOfSlot = (DateTime)this.Parent.GetContext(typeof(DateTime));
                							 
				DayOfWeek dayOfWeek = this.DayView.CalendarInfo.DaysOfWeek[timeOfSlot.DayOfWeek];

				DateTime workDayStart = new DateTime(
					timeYear,
					timeMonth,
					timeDay,
					dayOfWeek.WorkDayStartTime.Hour,
					dayOfWeek.WorkDayStartTime.Minute,
					0);
				// The work day end is made inclusive by stepping back a minute, e.g. an end of
				// 17:00 gives 16:59, so a slot starting at 17:00 is non-working.
				DateTime workDayEnd = new DateTime(
					timeYear,
					timeMonth,
					timeDay,
					dayOfWeek.WorkDayEndTime.AddMinutes(-1).Hour,
					dayOfWeek.WorkDayEndTime.AddMinutes(-1).Minute,
					0);

                bool inWorkingHours;

				// A day not marked as a work day is non-working at every hour.
				if (!dayOfWeek.IsWorkDay)
					inWorkingHours = false;
				else if ((currentTS >= workDayStart) && (currentTS <= workDayEnd))
					inWorkingHours = true;
				else
					inWorkingHours = false;
				
				if (inWorkingHours)
				{

                    // Here the time slot's own appearance merges before the DayView's, so it wins,
                    // the reverse of the selected case.
                    if (this.TimeSlot.HasWorkingHourAppearance)
                    {
                        this.TimeSlot.WorkingHourAppearance.MergeData(ref appearance, ref requestedProps);
                    }

                    if (this.DayView.HasWorkingHourTimeSlotAppearance) 
                    {
                        this.DayView.WorkingHourTimeSlotAppearance.MergeData( ref appearance, ref requestedProps );
                    }

					if (! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor )) 
					{
						appearance.BackColor = Color.FromArgb(255, 255, 191);
						requestedProps &= ~AppearancePropFlags.BackColor;
					}
                    
					if(!appearance.HasPropertyBeenSet(AppearancePropFlags.BackGradientStyle)) 
					{
						appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle; 
					}

					if ( 0 != (int)( requestedProps & AppearancePropFlags.Image ) )
						requestedProps &= ~AppearancePropFlags.Image;

					// Now apply daview appearance
					//
					if ( ((UltraCalendarBase)this.Control).HasAppearance )
						((UltraCalendarBase)this.Control).Appearance.MergeData( ref appearance, ref requestedProps	);
				} 
				else 
				{  //non-working hours

                    if (this.TimeSlot.HasNonWorkingHourAppearance)
                        this.TimeSlot.NonWorkingHourAppearance.MergeData(ref appearance, ref requestedProps);

                    if(this.DayView.HasNonWorkingHourTimeSlotAppearance)
						this.DayView.NonWorkingHourTimeSlotAppearance.MergeData( ref appearance, ref requestedProps );  

					if (! appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor )) 
					{
						appearance.BackColor = Color.FromArgb(181, 181, 0);
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if(!appearance.HasPropertyBeenSet(AppearancePropFlags.BackGradientStyle)) 
					{
						appearance.BackGradientStyle = GradientStyle.None;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle; 
					}

					if ( 0 != (int)( requestedProps & AppearancePropFlags.Image ) )
						requestedProps &= ~AppearancePropFlags.Image;

					// Now apply daview appearance
					//
					if ( ((UltraCalendarBase)this.Control).HasAppearance )
						((UltraCalendarBase)this.Control).Appearance.MergeData( ref appearance, ref requestedProps	);
				}
			}

			base.InitAppearance( ref appearance, ref requestedProps );
		}
		#endregion		

		#region DrawForeground
		/// <summary>
		/// Overriden DrawForeground which draws the separator lines and the color bar on the left edge
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Color c = Color.Empty;
			Pen p = null;
            Pen lp = null;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.BorderColor;
			
			// Only the border color is resolved; when set it replaces the default separator pens.
			InitAppearance(ref appearance, ref flags);

			if (appearance.HasPropertyBeenSet(AppearancePropFlags.BorderColor)) 
			{
				c = appearance.BorderColor;
				p = drawParams.GetPen(DrawCache.PenType.Standard, c);
			}

            Pen separatorPen = drawParams.GetPen(DrawCache.PenType.TimeSlotHourTop, SystemColors.ControlDark);

            Pen subHourPen = drawParams.GetPen(DrawCache.PenType.TimeSlotHourBottom, SystemColors.ControlDarkDark);

			if (c != Color.Empty)
				lp = p;
			else
				lp = separatorPen;

			// Horizontal lines start right of the color bar so the bar stays unbroken between
			// slots.
			drawParams.Graphics.DrawLine( lp, 
				new Point(this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Top - 1 ),
				new Point( this.RectInsideBorders.Right - 1, this.RectInsideBorders.Top - 1 ));

			drawParams.Graphics.DrawLine( lp, 
				new Point(this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Bottom - 1 ),
				new Point( this.RectInsideBorders.Right - 1, this.RectInsideBorders.Bottom - 1 ));

			// The line on the left of the element uses the separator pen in the first visible day.
			//
			if ( this.InFirstVisibleDay )
				lp = separatorPen;   // dark gray
			else if (c != Color.Empty)
				lp = p;				// Border color
			else
				lp = subHourPen;	// dark dark gray

			// draw a vertical line on the left of the element
			drawParams.Graphics.DrawLine(lp, 
				new Point(this.RectInsideBorders.Left, this.RectInsideBorders.Top), 
				new Point(this.RectInsideBorders.Left, this.RectInsideBorders.Bottom));

			if (c != Color.Empty)
				lp = p;
			else
				lp = subHourPen;

			// draw a vertical line on the right of the color bar
			drawParams.Graphics.DrawLine(lp,
				new Point(this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Top),
				new Point(this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Bottom));

            // The bar fills the color bar width less the one-pixel line on its left.
            Rectangle r = this.RectInsideBorders;
            r.X += 1;
            r.Width = COLOR_BAR_WIDTH - 1;
						
			Brush brush = drawParams.CreateSolidBrush( this.DayView.IdleTimeBarColor );
			drawParams.Graphics.FillRectangle( brush, r );
			brush.Dispose();

			int allDayEventStartPixel = 0;
            int allDayEventEndPixel = 0;

			// The part of the bar covered by multi-day appointments is painted blue over the idle
			// color.
			if ( GetPortionOfTimeSlotUsedByAllDayEvents(ref allDayEventStartPixel, ref allDayEventEndPixel) )
			{
				r.Y += allDayEventStartPixel;
				// The end pixel is inclusive, so one pixel is added to the height.
				r.Height = allDayEventEndPixel - allDayEventStartPixel + 1;

				brush = drawParams.CreateSolidBrush( Color.Blue );

				drawParams.Graphics.FillRectangle( brush, r );
				brush.Dispose();
			}

		}// end of DrawForeground method

		#endregion		
		
		#region SelectableItem
		/// <summary>
		/// Returns SelectableTimeSlot which contains information about range of time slot selected in the day view
		/// </summary>
		public override Infragistics.Shared.ISelectableItem SelectableItem
		{
			get
			{
				return new SelectableTimeSlot( this.DayView, this.StartDateTime, this.EndDateTime, SelectableTimeSlotType.TimeSlotSelection, this.OverallPosition );
				
			}
		}
		#endregion
		
		#region InputMessage Override

        #region OnDoubleClick

        protected override void OnDoubleClick(bool adjustableArea)
        {
            base.OnDoubleClick(adjustableArea);

            if (this.DayView.AutoAppointmentDialog && this.lastMouseDownButton == MouseButtons.Left)
            {
                this.DayView.InPlaceApptEditManager.EndCurrentEdit(true);

                this.DayView.DisplayAppointmentDialog(false, this.StartDateTime);
            }
        }

        #endregion // OnDoubleClick

        #region OnMouseDown

        /// <summary>
        /// Called when the mouse has been depressed over the element.  Base implementation
        /// checks the specified adjustable area passed in as part of the MouseEventArgs
        /// parameter and initiates dragging, if applicable
        /// </summary>
        /// <param name="e">MouseEventArgs associated with this action</param>
        /// <param name="adjustableArea">Whether this element has an adjustable area</param>
        /// <param name="captureMouseForElement">Element for which mouse should be captured</param>
        /// <returns></returns>
        protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
        {
            bool returnVal = base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

            this.lastMouseDownButton = e.Button;

            return returnVal;
        }

        #endregion // OnMouseDown
		#endregion

        #region Public Properties

        #region DayView

        /// <summary>
        /// Gets the dayview
        /// </summary>
        internal UltraDayView DayView
        {
            get { return (UltraDayView)this.Control; }
        }
        #endregion // DayView


        #region TimeSlotIndex
        /// <summary>
		/// Gets or sets the index of the time Slot that this element represents in UltraDayView.TimeSlots collection
		/// </summary>
		internal int TimeSlotIndex
		{
			get
			{
				return this.timeSlotIndex;
			}
			set
			{
				if ( value == this.timeSlotIndex )
					return;

				this.timeSlotIndex = value;

				// Update the context to reflect the correct time slot
				this.PrimaryContext = this.DayView.TimeSlots[timeSlotIndex];
				
			}
		}
		#endregion TimeSlotIndex	

        #region OverallPosition
        /// <summary>
		/// Gets the overall position of this time slot from the visible days collection.
		/// </summary>
		internal int OverallPosition
		{
			get
			{
				// multiply the Visible Day index by the amount of TimeSlots
				// to get the overall number of slots up to the beginning
				// of that visible day, then add the index of the timeSlot
				// to get the overall position.
				int visibleWeekIndex = this.DayView.VisibleDays.GetIndexOf( this.VisibleDay );
				return (visibleWeekIndex * this.DayView.TotalTimeSlots) + this.TimeSlotIndex;

			}
		}
		#endregion // OverallPosition

        #region TimeSlot
        /// <summary>
		/// Gets the time slot that this element represents
		/// </summary>
		internal TimeSlot TimeSlot
		{
			get
			{
				return this.DayView.TimeSlots[this.TimeSlotIndex];
			}
		}
		#endregion

        #region IsFirstTimeSlot

		/// <summary>
        /// Gets or sets whether this TimeSlot is the first time slot in any 
        /// given VisibleDay.
        /// </summary>
        internal bool IsFirstTimeSlot
        {
            get
            {
                return this.isFirstTimeSlot;
            }
            set
            {
                this.isFirstTimeSlot = value;
            }
        }

        #endregion // IsFirstTimeSlot

        #region InFirstVisibleDay

		/// <summary>
        /// Gets or sets this TimeSlot is in the first visible day in DayViews VisibleDay collection.
        /// </summary>
        internal bool InFirstVisibleDay
        {
            get
            {
                return this.inFirstVisibleDay;
            }
            set
            {
                this.inFirstVisibleDay = value;
            }
        }

        #endregion // InFirstVisibleDay

        #region StartDateTime
        /// <summary>
		/// Gets the starting time
		/// </summary>
		public DateTime StartDateTime
		{
			get
			{
				DateTime date = (DateTime)this.Parent.GetContext(typeof(DateTime));

                return new DateTime( date.Year,
                                     date.Month,
                                     date.Day,
                                     this.TimeSlot.StartTime.Hour,
                                     this.TimeSlot.StartTime.Minute,
                                     0);
			}
		}
		#endregion StartDateTime

        #region EndDateTime
        /// <summary>
		/// Gets the ending time
		/// </summary>
		internal DateTime EndDateTime
		{
			get
			{
				DateTime date = (DateTime)this.Parent.GetContext( typeof( DateTime ) );

                return new DateTime( date.Year,
                                     date.Month,
                                     date.Day,
                                     TimeSlot.EndTime.Hour,
                                     TimeSlot.EndTime.Minute,
                                     0 );
			}	
		}
		#endregion EndDateTime

        #region IsSelected

		/// <summary>
		/// A slot counts as selected when its start time lies in the selected range.
		/// </summary>
		internal bool IsSelected
		{
			get 
			{
				return this.DayView.IsDateTimeInSelectedTimeSlotRange( this.StartDateTime );
			}
		}
        #endregion // IsSelected

        #region VisibleDay

		/// <summary>
        /// Gets the VisibleDay for this timeslot so we can determine the 
        /// overall position.
        /// </summary>
        internal VisibleDay VisibleDay
        {
            get
            {
                return this.DayView.VisibleDays[this.StartDateTime.Date];
            }
        }

        #endregion // VisibleDay
	
        #endregion // Public Properties

        #region Private Methods

        #region GetPortionOfTimeSlotUsedByAllDayEvents
        internal bool GetPortionOfTimeSlotUsedByAllDayEvents(ref int returnStartPixel, ref int returnEndPixel)
		{
			// 99 and -1 are sentinels meaning no covering event was found; the minute offsets can
			// never stay at them once one is.
			int startTime = 99;
			int endTime   = -1;

			foreach ( AllDayEvent allDayEvent in this.DayView.AllDayEventManager.Events ) 
			{
				//Determine if it is occuring during the hour
				if ( allDayEvent.EventReference is Appointment && 
					!((Appointment)allDayEvent.EventReference).AllDayEvent && 
					this.DayView.DisplayAppointmentInAllDayEventArea( (Appointment)allDayEvent.EventReference ) ) 
				{
					// An event counts when the slot start or end falls inside it; an event lying
					// wholly within the slot matches neither test.
					if((this.StartDateTime >= allDayEvent.StartTime && this.StartDateTime <= allDayEvent.EndTime) ||
						(this.EndDateTime >= allDayEvent.StartTime && this.EndDateTime <= allDayEvent.EndTime))
					{
						if (allDayEvent.StartTime <= this.StartDateTime)  
						{
							startTime = 0;
						}
						else
						{
							// The earliest start offset in minutes from the slot start is kept
							// across events.
							TimeSpan difference = allDayEvent.StartTime - this.StartDateTime;

							if (difference.TotalMinutes < startTime)
								startTime = Convert.ToInt32(difference.TotalMinutes);
						}

						if (allDayEvent.EndTime >= this.EndDateTime)  
						{
							// An event running past the slot end covers up to the last minute of
							// the interval.
							endTime = Convert.ToInt32(this.DayView.TimeSlotInterval)-1;
						}
						else
						{
							TimeSpan difference = allDayEvent.EndTime - this.StartDateTime;

							if (difference.TotalMinutes > endTime)
								endTime = Convert.ToInt32(difference.TotalMinutes);
						}

						// Once the whole slot is covered no later event can widen it.
						if(startTime == 0 && endTime == Convert.ToInt32(this.DayView.TimeSlotInterval) - 1)
							break;
					}
				}
			}

			if(startTime != 99 && endTime != -1 )
			{
				// Minute offsets scale to pixels, e.g. a 15 minute offset in a 30 minute, 20 pixel
				// slot gives pixel 10.
				float spanPercentage = (float)startTime/(float)this.DayView.TimeSlotInterval;
				returnStartPixel = Convert.ToInt32(spanPercentage * this.DayView.TimeSlotHeight);

				spanPercentage = (float)endTime/(float)this.DayView.TimeSlotInterval;
				returnEndPixel = Convert.ToInt32(spanPercentage * this.DayView.TimeSlotHeight);

				return true;
			}
			else
			{
				return false;
			}

		}

		#endregion // GetPortionOfTimeSlotUsedByAllDayEvents

        #region IsXCoordinateInElement

        /// <summary>
		/// Determines whether the specified x coordinate in within this element.
		/// </summary>
		/// <param name="xCoordinate">The x coordinate to test.</param>
		/// <returns>True if the X coordinate is within this element, otherwise false.</returns>
		internal bool IsXCoordinateInElement( int xCoordinate )
		{
			// Only the x coordinate is tested; the y is pinned to the top so it always lies in the
			// rectangle.
			return this.Rect.Contains( xCoordinate, this.Rect.Top );
		}
		#endregion // IsXCoordinateInElement

        #region IsYCoordinateInElement

        /// <summary>
		/// Determines whether the specified y coordinate in within this element.
		/// </summary>
		/// <param name="yCoordinate">The y coordinate to test.</param>
		/// <returns>True if the Y coordinate is within this element, otherwise false.</returns>
		internal bool IsYCoordinateInElement( int yCoordinate )
		{
			return this.Rect.Contains( this.Rect.Left, yCoordinate );
		}
        #endregion // IsYCoordinateInElement

        #endregion Private Methods

    }// end of TimeSlotUIElement class

	#endregion TimeSlotUIElement Class

}
