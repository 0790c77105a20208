using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region DayUIElement

    /// <summary>
    /// UIElement that displays a single day of the month.
    /// </summary>
    public partial class DayUIElement : UIElement
    {

		#region Protected or Private members

        private DateTime date;
        /// <summary>
        /// Created lazily by the Day property. Other code reads this field directly and may find it
        /// null.
        /// </summary>
        private Day day;

        private int visiblePosition;

        // The area of the day element which can contain multi-day appointments.
        private Rectangle multiDayActivityArea;

        // The UIElements used to draw the day number.
        private DayNumberUIElement dayNumberElement;

        // Whether to show the "+" image to indicate there's more appointments this day.
        private bool moreActivityIndicatorVisible;

        // Number of multi-day and full day slots used.
        private int usedMultiDaySlots;
		internal int UsedMultiDaySlots
		{
			get
			{
				return this.usedMultiDaySlots;
			}
		}

		internal DayNumberUIElement GetDayNumberUIElement()
		{
			return this.DayNumberElement;
		}

		#endregion Protected or Private members

		#region Public Members

		/// <summary>
		/// The date this DayUIElement is handling
		/// </summary>
		public DateTime Date{ get{ return this.date; } }


		/// <summary>
		/// Get the Day object this DayUIElement is handling
		/// </summary>
		public Day Day
		{
			get
			{
				// Passing true creates the Day if needed, so reading this property, through the
				// selectable item or GetContext, can add Day objects to the calendar info.
				if( this.day == null )
					this.day = ((UltraMonthViewSingle)this.Control).CalendarInfo.GetDay( this.date, true );

				return this.day;
			}
		}


        /// <summary>
        /// Returns a context of the specified type. 
        /// </summary>
        /// <param name="type">The Type of the context. If a derived UIElement, calling this method
        /// can invoke any code contained in that derived UIElement's GetContext method.</param>
        /// <param name="checkParentElements">If this UIElement.GetContext(Type) check whether the next element in the 
        /// parent chain has a context of the specified type. If true, this method will not exit until it has
        /// reached the control.</param>
        /// <returns>a context of the specified type</returns>
        public override object GetContext(System.Type type, bool checkParentElements)
        {
            if( type == typeof(Day) )
                return this.Day;

            if( checkParentElements && this.Parent != null)
                return this.Parent.GetContext(type);

            return null;
        }

        /// <summary>
        /// Returns whether to continue searching through descendant elements for the specified contexts.
        /// </summary>
        /// <param name="type">The type of element searched for.</param>
        /// <param name="contexts">The contexts the element must match.</param>
        /// <returns>True if the search should continue with this element's descendants.</returns>
        protected override bool ContinueDescendantSearch(System.Type type, object[] contexts)
        {
            // if the context is null then it doesn't really matter
            // if we do or don't continue
            if( contexts == null )
                return true;

            for( int i = 0; i < contexts.Length; i++ )
            {
                // Only the first DateTime or Day in the contexts decides the result; contexts of
                // other types are skipped, and if none match the search continues.
                if( contexts[ i ] is DateTime )
                    return this.date.Date == ((DateTime)contexts[i]).Date;
                else if( contexts[i] is Day )
                {
                    // Compares by reference when the Day has already been loaded, and otherwise by
                    // date only, so a date lookup never forces a Day to be created.
                    if (day != null)
                        return day == contexts[i];
                    else return ((Day)contexts[i]).Date == this.date.Date;

                }
            }

            return true;
        }

        /// <summary>
        /// Returns the Day for this DayUIElement as the SelectableItem.
        /// </summary>
        public override Infragistics.Shared.ISelectableItem SelectableItem
        {
            get
            {
                return Day;
            }
        }

		/// <summary>
		/// The visible position of the day within its week.
		/// </summary>
		public int VisiblePosition{ get{ return this.visiblePosition; } }

		/// <summary>
		/// Whether the indicator for more activity is shown for this day.
		/// </summary>
		public bool MoreActivityIndicatorVisible
		{
			get{ return this.moreActivityIndicatorVisible; }
			set{ this.moreActivityIndicatorVisible = value; }
		}   


		internal void ReserveMultiDaySlots( int numberOfSlots, int sizeOfEach )
		{
			// Mark the area
			//
			for( int i = 0; i < numberOfSlots; i++)
				DecreaseMultiDayActivityAreaHeight( sizeOfEach );
		}


		internal void ReserveTotalMultiDaySlots( int totalNumber, int sizeOfEach )
		{
			// Tops up the reserved slots to totalNumber. For example, a total of 3 with 1 already
			// used reserves 2 more, and a total below the used count reserves none.
			ReserveMultiDaySlots( totalNumber - UsedMultiDaySlots, sizeOfEach );
		}


		#endregion Public Members

		#region Private Methods

		private int GetRow()
		{
			WeekUIElement weekUIElement = (WeekUIElement)this.Parent;
			return weekUIElement.VisiblePosition;
		}

		#endregion Private Methods

		#region Overrides

		/// <summary>
		/// Border style of this UIElement's borders.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
                return monthView.GetResolvedBorderStyleDay();
			}
		}


		/// <summary>
		/// Resolve this UIElement's BorderSides based on its BorderStyle.
		/// </summary>
		public override System.Windows.Forms.Border3DSide BorderSides
		{
			get
			{
		
				if ( this.BorderStyle == UIElementBorderStyle.None )
					return (System.Windows.Forms.Border3DSide)0;
				
				// Otherwise determine which borders need to be drawn.
				//
				return this.GetBorderSides();
			}
		}
		
		/// <summary>
		/// Whether children are clipped
		/// </summary>
		protected override bool ClipChildren
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Reading this also refreshes Enabled from the calendar's date rules, so each layout pass
		/// picks up changes to excluded dates.
		/// </summary>
		private DayNumberUIElement DayNumberElement
		{
			get
			{
				// If the date is out of the min/max date range, 
				// set UIElement.Enabled = false
				UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
				
				// If the date falls within excluded range, disable the cells the appointments are
				// sitting in
				if (!monthView.CalendarInfo.IsDateEnabled(this.Date))
				{
					this.Enabled = false;
				}
				else
				{
					this.Enabled = true;
				}
				if( this.dayNumberElement == null )
					this.dayNumberElement = new DayNumberUIElement( this );

				return this.dayNumberElement;
			}
		}


		/// <summary>
		/// Positions a single Day element in the specified week of the month.
		/// </summary>
		protected override void PositionChildElements()
		{
			int spacing = 1;
			// Dropping the whole collection, rather than clearing it, makes ChildElements hand out
			// a fresh collection below.
			if( this.childElementsCollection != null )
				this.childElementsCollection = null;

			// Position this Day's dayNumberUIElement.
			//
			this.DayNumberElement.InitText( this.GetDisplayString() );
			this.ChildElements.Add( this.DayNumberElement );

			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			int APPOINTMENT_BORDER_PADDING = monthView.GetDefaultPaddingConst();
			int INTERAPPOINTMENT_PADDING = monthView.GetInterActivityPaddingConst();
			int DAYNUMBER_BORDER_PADDING = monthView.GetDayNumberBorderPaddingConst();

			// Set the rect of the day number element.
			//
			WeekUIElement week = (WeekUIElement)this.Parent;
			bool displayAppointments = ( monthView.ActivityDisplayStyle & ActivityDisplayStyleEnum.Appointments ) != 0;


			// Measure a normal string.
			//
			monthView.MeasureString( "Wj", this );

			// Set the Rect.
			// This is determined by the left, top of the child elements collection.
			// 
			DayNumberUIElement dn = this.DayNumberElement;
			// The day number strip is a fixed 12 pixels high, inset by the padding on every side
			// except the bottom.
			dn.Rect = new Rectangle( 
				this.RectInsideBorders.Left + DAYNUMBER_BORDER_PADDING, 
				this.RectInsideBorders.Top + DAYNUMBER_BORDER_PADDING, 
				this.RectInsideBorders.Width - ( DAYNUMBER_BORDER_PADDING * 2),
				12);
			this.AddHolidayUIElements();

			// Get the day if it exists, because the day could have appointments in it,
			// so we want to draw them.
			//
			Day day = monthView.CalendarInfo.GetDay( this.Date, false );
			int multiDayActivityAreaBottomBeforeUsed = 0;
			// If the date range includes this UIElement's day, and
			// the day has multi-day appointments, try to place them.
			//
			if( monthView.CalendarInfo.DoesDateRangeHaveVisibleActivity( this.Date ) )
			{
				Appointment appointment = null;
				if( day != null && monthView.CalendarInfo.Appointments.Count > 0 )
				{
					if( displayAppointments )
					{
						for( int i = 0; i < monthView.CalendarInfo.Appointments.Count; ++i )
						{
							appointment = monthView.CalendarInfo.Appointments[ i ];
							// Only visible appointments that start on this date are placed, and
							// all-day events spanning several days are left out.
							if( appointment.Visible &&
								monthView.RemoveTime( this.Date ) == monthView.RemoveTime( appointment.StartDateTime ) &&
								this.IsSingleDayAppointment( appointment ) )
							{
								// Create the UIElement for the individual
								// day associated with the appointment.
								// 
								SingleDayAppointmentUIElement appointmentUIElement = 
									new SingleDayAppointmentUIElement( this, appointment );

								// Get a rect for the appointment.
								//
								multiDayActivityAreaBottomBeforeUsed = 14;
								Rectangle rc = this.GetNextSingleDayActivityArea( multiDayActivityAreaBottomBeforeUsed );

								// If there isn't enough room, then add a "more activity" ui element
								// to the week element and stop trying to place appointments.
								// 
								if( rc.Height < multiDayActivityAreaBottomBeforeUsed )
								{
									// Once one appointment fails to fit, the week shows a "more
									// activity" indicator and the remaining appointments are not
									// placed.
									week.AddMoreActivityUIElement( this );
									return;
								}

								// Go ahead and inflate the rc a little so we don't
								// get cramped on all 4 sides.
								//
								rc.Inflate( APPOINTMENT_BORDER_PADDING * -1 * spacing, 0 );
									
								appointmentUIElement.Rect = rc;

								// Add it to the ChildElements collection so it gets positioned,
								// and can be drawn.
								//
								this.ChildElements.Add( appointmentUIElement );

								// Mark the area used with the height of the UIElement.
								//
								this.DecreaseMultiDayActivityAreaHeight( multiDayActivityAreaBottomBeforeUsed + INTERAPPOINTMENT_PADDING );
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Initializes resolved appearance data for the day.
		/// </summary>
		/// <param name="appearance">Data to initialize.</param>
		/// <param name="requestedProps">Requested Properties</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			// Resolve the appearance for this day.
			//
			monthView.ResolveDayAppearance( 
				this.Date, 
				ref appearance,
				ref requestedProps );
		}

		#endregion Overrides

		#region Private Methods

		private string GetDisplayString()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

			string returnString = string.Empty;

			string format = string.Empty;
			string outPattern = string.Empty;

			// Long means [dddd], MMMM, dd, yyyy
			// Medium means ddd, MMM, dd, yyyy
			// Short means just the day portion.
			//
			if( monthView.DayDisplayStyle == DayDisplayStyleEnum.Short )
			{
				return monthView.GetDayPortionOfDisplayString( this.Date.Day );
			}

			//need to use the long date pattern, in case some cultures have year/month/day formatting
			else if( monthView.DayDisplayStyle == DayDisplayStyleEnum.Automatic )
			{
				format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

				// First strip off the dayofweek portion.
				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "dddd", string.Empty, ref format );
				// "dddd" is removed before "ddd"; in the reverse order the longer token would
				// leave a stray "d".
				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "ddd", string.Empty, ref format );
                UltraScheduleControlBase.CleanFormatString(ref format); // removes possible extra comma at the end

				UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);

				// Month text is shown only on the first of the month and on the top-left cell;
				// every other day shows just the day number.
				if( this.Date.Day == 1 || 
					( this.visiblePosition == 0 && this.GetRow() == 0)  )
				{
					// Only display the year portion on the first day of the month, as indicated
					// by the YearDisplay setting - otherwise, just show the month portion of the year.
					//
					if( this.Date.Day == 1 &&
						( ( monthView.YearDisplayStyle == YearDisplayStyleEnum.FirstDayOfYear && this.Date.Month == 1 ) ||
						( monthView.YearDisplayStyle == YearDisplayStyleEnum.FirstDayOfMonth ) ) )
						UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "yyyy", "yy", ref format );
					else
					{
						UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
						// Possibly trim off the extra Format at the end
						UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString( ref format );
					}
                    outPattern = format;
                    monthView.ApplyMonthOfYearDescriptionToFormatString( this.Date, ref outPattern );

                    returnString = this.Date.ToString( outPattern );

					// Check the measurement of the String
					// returned...if it can't fit, chop off anymore 
					// unnecessary parts.
					//
					SizeF s = monthView.MeasureString( returnString, this );
					// Fallback order when the label is too wide: full month name, then abbreviated
					// month name, then the day number alone.
					if( s.Width <= this.RectInsideBorders.Width )
						return returnString;
					else
					{
						// replace MMMM with [m]mmm
						UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "MMMM", "MMM", ref format );
                        outPattern = format;
                        monthView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref outPattern);

                        returnString = this.Date.ToString( outPattern );

						s = monthView.MeasureString( returnString, this );
						if( s.Width <= this.RectInsideBorders.Width )
							return returnString;
						else 
							return monthView.GetDayPortionOfDisplayString( this.Date.Day );
					}
					
				}
				else
					return monthView.GetDayPortionOfDisplayString( this.Date.Day );

			}
			else if( monthView.DayDisplayStyle == DayDisplayStyleEnum.Full ||
				monthView.DayDisplayStyle == DayDisplayStyleEnum.Medium )
			{
				format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

				// Only display the year portion on the first day of the month, as indicated
				// by the YearDisplay setting - otherwise, strip it off.
				//
				if( this.Date.Day == 1 &&
					( ( monthView.YearDisplayStyle == YearDisplayStyleEnum.FirstDayOfYear && this.Date.Month == 1 ) ||
					( monthView.YearDisplayStyle == YearDisplayStyleEnum.FirstDayOfMonth ) ) )
					UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "yyyy", "yy", ref format );
				else
				{
					UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
                    UltraScheduleControlBase.CleanFormatString(ref format); // removes possible extra comma at the end
					UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
				}

				if( monthView.DayDisplayStyle == DayDisplayStyleEnum.Medium )
				{
					// The plain Replace also changes "MMMM" inside quoted literals; the
					// literal-aware call that follows then finds nothing left to change.
					format = format.Replace( "MMMM", "MMM" );
					UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "MMMM", "MMM", ref format );
					UltraScheduleControlBase.ReplaceIfNotInsideLiteralString( "dddd", "ddd", ref format );
				}
				outPattern = format;
				monthView.ApplyMonthOfYearDescriptionToFormatString( this.Date, ref outPattern );
				returnString = this.Date.ToString( outPattern );

				return returnString;
				
			}
			else
				return monthView.GetDayPortionOfDisplayString( this.Date.Day );
		}

		private Border3DSide GetBorderSides()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

			WeekUIElement parent = (WeekUIElement)this.Parent;

			// default
			Border3DSide borderSides =
				Border3DSide.Bottom |
				Border3DSide.Right |
				Border3DSide.Left |
				Border3DSide.Top |
				Border3DSide.Middle;

			// if the week header doesn't draw its borders, we invoke a really 
			// complicated algorithm to determine whose responsibility it is to
			// draw which borders
			//
			if( ! parent.CanMergeAdjacentBorders() )
				return borderSides;
			// Make sure the monthview doesn't draw the left border.
			//
			if( this.visiblePosition == 0 )
				borderSides &= ~Border3DSide.Left;

			// if it's the first row of the day then it doesn't need
			// to draw a top border
			//
			if( parent.VisiblePosition == 0 && !this.IsCompressedSunday() )
				borderSides &= ~Border3DSide.Top;

			// The day cells do not draw their right borders.
			borderSides &= ~Border3DSide.Right;

			// Only a cell in the last row of a monthview without borders draws
			// its bottom border, unless it is a compressed saturday cell.
			//
			if( parent.VisiblePosition != monthView.VisibleWeeks - 1 
				|| monthView.BorderStyle != UIElementBorderStyle.None
				|| this.IsCompressedSaturday()
				)
				borderSides &= ~Border3DSide.Bottom;

			return borderSides;
		}


        private bool IsCompressedSaturday()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            // Check whether the weekend is compressed
            // and this day is a saturday.
            // 
            if( WeekendDisplayStyleEnum.Compressed == monthView.InternalGetWeekendDisplayStyle() )
            {
                if( System.DayOfWeek.Saturday == this.Date.DayOfWeek )
                    return true;
            }
            return false;
        }

        private bool IsCompressedSunday()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            // Check whether the weekend is compressed
            // and this day is a sunday.
            // 
            if( WeekendDisplayStyleEnum.Compressed == monthView.InternalGetWeekendDisplayStyle() )
            {
                if( System.DayOfWeek.Sunday == this.Date.DayOfWeek )
                    return true;
            }
            return false;
        }

		private bool IsSingleDayAppointment( Appointment appointment )
		{
			// Any timed appointment counts as single-day even when it spans several dates; an
			// all-day event counts only when it starts and apparently ends on the same date.
			if( appointment.AllDayEvent == false || 
				appointment.StartDate == appointment.ApparentEndDate ) 
				return true;
			return false;

		}

		/// <summary>
		/// Checks if this DayUIElement shows the first day element of a multiple day appointment.
		/// </summary>
		/// <param name="appointment">The appointment to check.</param>
		/// <returns>Always false.</returns>
		private bool IsFirstDayOfMultiDayAppointment( Appointment appointment )
		{
			return false;
		}

		/// <summary>
		/// Checks if this DayUIElement is showing the last day element of an appointment
		/// that takes more than one day (such as a week long appointment.)
		/// </summary>
		/// <param name="appointment">The appointment to check.</param>
		/// <returns>Always false.</returns>
		private bool IsLastDayOfMultiDayAppointment( Appointment appointment )
		{
			return false;
		}

		/// <summary>
		/// Get a rect in the day for which to place a single-day appointment UIElement.
		/// </summary>
		/// <param name="height">The height needed.</param>
		/// <returns>The area found, or an empty rectangle if there was not enough room.</returns>
		private Rectangle GetNextSingleDayActivityArea( int height )
		{
			// If height is bigger than the multi day area then return an
			// empty rect.
			//
			if (this.MultiDayActivityArea.Height < height)
				return new Rectangle(0, 0, 0, 0);


			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
           
            // If there's no appointments in the day, then return the top of the Multi-day Activity area.
			if( ! monthView.CalendarInfo.DoesDateRangeHaveVisibleActivity( this.Date))
				return new Rectangle( this.MultiDayActivityArea.Left, this.MultiDayActivityArea.Top, this.MultiDayActivityArea.Width, height );
			else if (!this.HasMultiDayActivity())
				return new Rectangle( this.MultiDayActivityArea.Left, this.MultiDayActivityArea.Top, this.MultiDayActivityArea.Width, height );

			// Hit-test the points below the day number to see which are
			// occupied by other elements.

			WeekUIElement week = (WeekUIElement)this.Parent;

			// First, get only the middle of the element.
			//
			int x = this.RectInsideBorders.Left + ( this.RectInsideBorders.Width / 2 );

			// Hit-test the points beneath the day number.  Count how
			// many free ones we find in sequence & save the y.
			// When we found enough in a row to accommodate the 
			// appointment's UIElement, break out of the loop & calc it's Rectangle.
			//
			UIElement uiElement = null;
			Point pt = new Point();
			int emptySpaceFound = 0;
			int rowY = 0;
		
			// Start out by initializing the y to the DayNumberUIElement's bottom.
			//
			int startingY = this.DayNumberElement.Rect.Bottom + 1;

			// Scans down the cell's centre column one pixel at a time and returns the first run of
			// height consecutive pixels where the hit-test finds this day element itself.
			for( int y = startingY; y < this.RectInsideBorders.Bottom; y++)
			{
				pt.X = x;
				pt.Y = y;

				uiElement = monthView.GetControlUIElement().ElementFromPoint( pt );
				// If it's a day UIElement, the spot is not taken by
				// an appointment we've already positioned.
				//
				if( uiElement is DayUIElement )
				{
					if( 0 == emptySpaceFound )
						rowY = y;

					emptySpaceFound++;
					
				}
				else
				{
					// Reset the emptySpaceFound, because while
					// we're enumerating the rect we want we use this
					// as a way to determine how many contiguous empty spaces
					// there are.
					//
					emptySpaceFound = 0;
				}

				// Once we find enough space, return the rect.
				//
				if( height <= emptySpaceFound )
				{
					// The returned top is offset by the inter-activity padding, so the rect can
					// reach past the free run by that many pixels.
					return new Rectangle( 
						RectInsideBorders.Left,
						( rowY + monthView.GetInterActivityPaddingConst() ),
						RectInsideBorders.Width,
						height );
				}
			}
			// Else there was not enough room, return an empty rectangle.
			// We'll check for the size again, and won't try to place the UIElement
			// if the space returned is too small. 
			//
			return new Rectangle( 0, 0, 0, 0 );
		}

		private bool HasMultiDayActivity()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			return monthView.CalendarInfo.DoesDateHaveMultiDayActivity( this.Date.Date );
		}

		#endregion Private Methods
    }

    #endregion
}
