using System;
using System.Drawing;
using Infragistics.Win.UltraWinSchedule;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	// ui element used to parent all the elements for any given Day
	/// <summary>
	/// Contains the Appointment and Time Slot elements for the Day referred to by Date.
	/// This element is bound to the parent within which it's wholly contained by the setting
	/// of the parent in the ctor, and the appropriate calculation of the RECT. It should not
	/// ever be called for paint operations where it would not be wholly contained within the
	/// Parent, and there should be a minimum of two columns in the DayAreaUIElement at any 
	/// time.
	/// </summary>
	public partial class DayUIElement : UIElement
	{
		/// <summary>
		/// Maximum number of time slot columns in a day, due to memory allocation.
		/// </summary>
		internal static readonly int MAX_TIME_SLOT_COLUMNS	= 64;
		/// <summary>
		/// The spacing between appointments in multiple columns.
		/// </summary>
		internal static readonly int INTER_APPT_SPACING		= 4;

		/// <summary>
		/// Passed down to time slot elements so the first day column can be treated differently.
		/// </summary>
		private bool isFirstVisibleDay					= false;

		// ctor
		/// <summary>
		/// ctor. The DayAreaUIElement is always the parent. Column should be a calculated,
		/// non-negative, non-zero width.
		/// </summary>
		/// <param name="parent">Must be a non-null DayAreaUIElement</param>
		/// <param name="date">The date that this element represents</param>
		public DayUIElement( UIElement parent, bool isFirstVisibleDay, System.DateTime date ) : base( parent )
		{
			this.isFirstVisibleDay				= isFirstVisibleDay;
			this.PrimaryContext					= date;
		}

		#region Draw Stubs
		// drawing portions
		/// <summary>
		/// Called to draw the image background.
		/// </summary>
		/// <param name="drawParams">An object containing all params to be used in the
		/// draw implementation of derived elements.</param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			// since we don't want to pass the entire first resolution order,
			// but we know what we want as a useful subset, here's a good
			// performance benefit.
			AppearancePropFlags ibits			= AppearancePropFlags.Image;
			AppearanceData appearance			= new AppearanceData();
			// Only the image is requested. A flag cleared by the resolve means a value was found,
			// and only then is the base image drawn.
			InitAppearance( ref appearance, ref ibits );
			// only draw the image if we have one
			if ( ibits == 0 )
				base.DrawImageBackground( ref drawParams );
		}

		/// <summary>
		/// Called to draw the background color.
		/// </summary>
		/// <param name="drawParams">An object containing all params to be used in the
		/// draw implementation of derived elements.</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// since we don't want to pass the entire first resolution order,
			// but we know what we want as a useful subset, here's a good
			// performance benefit.
			AppearancePropFlags ibits			= AppearancePropFlags.BackColor;
			AppearanceData appearance			= new AppearanceData();
			// The back color is only painted when the resolution order supplied one, which the
			// cleared BackColor flag shows.
			InitAppearance( ref appearance, ref ibits );
			// only draw the back color if we have one
			if ( ibits == 0 )
				base.DrawBackColor( ref drawParams );
		}

		/// <summary>
		/// Called to draw the borders for this element
		/// </summary>
		/// <param name="drawParams">An object containing all params to be used in the
		/// draw implementation of derived elements.</param>
		protected override void DrawBorders( ref UIElementDrawParams drawParams ) 
		{
			// Done to prevent borders from being drawn when the BorderStyle of this element is the default OutlookBorder.
			// Outlook borders are drawn as a group by the DayAreaUIElement.
			/* noop */ 
		}

		/// <summary>
		/// Called to draw the element's foreground
		/// </summary>
		/// <param name="drawParams">An object containing all params to be used in the
		/// draw implementation of derived elements.</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams ) { /* do nothing */ }

		/// <summary>
		/// Sets the default appearance (based on the resolution order) but allows appearances
		/// in the resolution order to overwrite the defaults.
		/// </summary>
		/// <param name="appearance">The appearance to initialize</param>
		/// <param name="requestedProps">The properties to lookup</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// The active-day flag compares dates only, so any time on the active day counts as
			// active.
			DayView.CalendarLook.ResolveDayAppearance(Date, ref appearance, ref requestedProps, false,
				this.DayView.CalendarInfo.ActiveDay.Date.Date == this.Date.Date, false,
				UltraScheduleControlBase.IsMonthAlternate(Date), this.DayView.CalendarInfo, false );

			base.InitAppearance( ref appearance, ref requestedProps );
		}
		#endregion Draw stubs

		#region Child Elements
		/// <summary>
		/// Creates the appropriate child elements for the DayUIElement.
		/// </summary>
		protected override void PositionChildElements()
		{
			// we are going to reuse these elements if we can
			UIElementsCollection oldElements	= this.ChildElements;
			// clear this so that any further additions to the ChildElements
			// collection fall through to the one we extracted, above...
			childElementsCollection				= null;

			////////////////////
			// time slot elements
			////////////////////
			this.CreateTimeSlotElements( oldElements );

			////////////////////
			// appointment elements
			////////////////////
			this.CreateAppointmentElements( oldElements );
		}

		private void CreateTimeSlotElements( UIElementsCollection oldElements )
		{
			Rectangle rect;

			int visibleTimeSlotIndex			= this.DayView.FirstVisibleTimeSlotIndex;
			for ( int i = 0; i < this.DayView.TotalVisibleTimeSlots; i++ )
			{
				TimeSlotUIElement timeSlotElement = (TimeSlotUIElement) UIElement.ExtractExistingElement( oldElements, typeof( TimeSlotUIElement ), true );

				// Slots are always recreated while time slots are being selected or appointments
				// dragged. At other times old slot elements are reused and rebound.
				if ( timeSlotElement == null ||
					this.DayView.IsStateActive( UltraDayViewState.SelectingTimeSlots ) ||
					this.DayView.IsStateActive( UltraDayViewState.DraggingAppointments ) )
				{
					// Fix for all the elements not being recalculated (Having to do with sharing the time slot elements between the days)
					timeSlotElement				= new TimeSlotUIElement( this, visibleTimeSlotIndex, // can't use i, since hidden slots can occur
						i == 0, this.IsFirstVisibleDay );
				}
				else
				{
					// The slot index counts from the first visible slot and is not the loop index,
					// since hidden slots can occur.
					timeSlotElement.TimeSlotIndex		= visibleTimeSlotIndex;
					timeSlotElement.IsFirstTimeSlot		= i == 0;
					timeSlotElement.InFirstVisibleDay	= this.IsFirstVisibleDay;
				}

				rect							= this.RectInsideBorders;
				// Slots stack from the top of the interior, one TimeSlotHeight each. Example: at
				// height 20, slot 3 starts 60 pixels down.
				rect.Y							+= i * this.DayView.TimeSlotHeight;
				rect.Height						= this.DayView.TimeSlotHeight;

				timeSlotElement.Rect = rect;

				// Add the time slot element
				this.ChildElements.Add( timeSlotElement );

				visibleTimeSlotIndex++;
			}
		}

		private void CreateAppointmentElements( UIElementsCollection oldElements )
		{
			// now paint the appointments
			UltraCalendarInfo ci				= this.DayView.CalendarInfo;

			// The query covers the whole calendar day, from the earliest to the latest time of
			// day.
			System.DateTime targetDate			= UltraCalendarInfo.ForceEarliestTimeOfDay((System.DateTime)this.PrimaryContext);
			System.DateTime endingDate			= UltraCalendarInfo.ForceLatestTimeOfDay((System.DateTime)this.PrimaryContext);

			AppointmentsSubsetCollection apptsSubset = ci.GetAppointmentsInRange( 
				targetDate, endingDate );

			int numAppts						= 0;
			// Sized for every appointment returned. Only the first numAppts entries are filled,
			// since invisible and all-day-area appointments are skipped.
			ApptHelper[] apptHelpers			= new ApptHelper[apptsSubset.Count];
			// One helper per time slot in the view, hidden ones included, because appointment slot
			// indices cover all slots.
			TimeSlotHelper[] timeSlotHelpers	= new TimeSlotHelper[this.DayView.TimeSlots.Count];

			// create instances of apptHelper
			foreach( Appointment appt in apptsSubset )
			{
				// Appointments shown in the all-day event area get no column here.
				if (appt.Visible == true && this.DayView.DisplayAppointmentInAllDayEventArea(appt) == false)
				{
					apptHelpers[numAppts] = new ApptHelper( this.DayView, appt,
						(DateTime)this.PrimaryContext );
					++numAppts;
				}
			}

			// Dispose of the AppointmentSubsetCollection object since we don't need it anymore
			apptsSubset.Dispose( );
			// The subset is disposed before the layout work below.
			apptsSubset = null;

			// create instances of timeSlotHelper
			for ( int i = 0; i < this.DayView.TimeSlots.Count; i++ )
			{
				timeSlotHelpers[i] = new TimeSlotHelper();
			}

			// add appts to time slots
			for (int i = 0; i < numAppts; i++)
			{
				// Greedy column assignment: each appointment takes the highest first-free column
				// found across the slots it covers. Example: if slot 2 uses column 0 and slot 3
				// uses columns 0 and 1, an appointment covering both goes to column 2.
				int apptColumn					= 0;
				ApptHelper apptHelper			= apptHelpers[i];

				//Loop over all of the visible time slots 
				for (int j = apptHelper.StartingTimeSlot; j <= apptHelper.EndingTimeSlot; j++)
				{
					// see if the current timeslot's first free column is greater than the appt's current placekeeper.  if so, push the appt to the right
					if (apptColumn < timeSlotHelpers[j].FirstFreeColumn)
						apptColumn					= timeSlotHelpers[j].FirstFreeColumn;
				}
				// The chosen column is then claimed in every slot the appointment covers, so later
				// appointments are pushed past it.
				for (int j = apptHelper.StartingTimeSlot; j <= apptHelper.EndingTimeSlot; j++)
				{
					// specify in the timeslot that this appt goes in this column
					timeSlotHelpers[j].AddAppt(apptHelper, apptColumn);

					// specify in the appt that it goes in this column
					apptHelper.TimeSlotColumn		= apptColumn;					
				}
			}

			// specify the largest column count for each appt per time slot (multi column)
			for (int i = 0; i < numAppts; i++)
			{
				ApptHelper apptHelper			= apptHelpers[i];
				for (int j = apptHelper.StartingTimeSlot; j <= apptHelper.EndingTimeSlot; j++)
				{
					// specify the largest column widths
					apptHelper.LargestColumnCount	= Math.Max(timeSlotHelpers[j].MaxUsedColumn + 1, apptHelper.LargestColumnCount);					
				}
			}

			// now re-specify the column counts of the appt helper in case the apppointment spans multiple timeslots and only overlaps other appts
			// in one of the time slots by their first column
			bool foundBetterColCount			= false;
			// Column counts are spread until nothing changes, so appointments that share a slot
			// agree on one count and have equal widths. The loop ends because counts only ever
			// grow.
			do 
			{
				foundBetterColCount				= false;
				for (int i = 0; i < numAppts; i++)
				{
					ApptHelper apptHelper		= apptHelpers[i];

					//Loop over all of the visible time slots 
					for (int j = apptHelper.StartingTimeSlot; j <= apptHelper.EndingTimeSlot; j++)
					{
						TimeSlotHelper timeSlot		= timeSlotHelpers[j];

						//Loop over all of the time slot's columns
						for (int k = 0, count = timeSlot.MaxUsedColumn + 1; k < count; k++)
						{
							// test to see if the current appt is overlapping any other appt in the timeslot
							ApptHelper tmpApptHelp	= timeSlot.Appts[k];

							// Only work with other appointments in the column
							if (tmpApptHelp != null &&
								tmpApptHelp != apptHelper)
							{
								// see if the test appt has a col count > than the appt being worked with
								if (tmpApptHelp.LargestColumnCount > apptHelper.LargestColumnCount)
								{
									foundBetterColCount		= true;
									apptHelper.LargestColumnCount	= tmpApptHelp.LargestColumnCount;
								}
							}
						}
					}
				}
			}while (foundBetterColCount  == true);

			for (int i = 0; i < numAppts; i++)
			{
				// Appointments with no visible slot or no assigned column get no element.
				if (apptHelpers[i].IsVisible == true && apptHelpers[i].TimeSlotColumn > -1)
				{
					AppointmentUIElement apptElement = null;

					// make sure we aren't resizing this until we officially finish
					if ( this.DayView.IsStateActive( UltraDayViewState.ResizingAppointment ) == false )
						apptElement				= (AppointmentUIElement) UIElement.ExtractExistingElement( oldElements, 
							typeof( AppointmentUIElement ), true );

					if ( apptElement == null )
						apptElement				= new AppointmentUIElement( this, apptHelpers[i].Appt );
					else
						apptElement.Appointment	= apptHelpers[i].Appt;

					Rectangle rect				= this.RectInsideBorders;

					//Determine the correct width of an appt based on the LargestColumnCount 
					int[] columns				= GetAppointmentColumnWidths( (rect.Width - TimeSlotUIElement.COLOR_BAR_WIDTH), apptHelpers[i].LargestColumnCount );
					
					// The X offset is the summed width of the columns before this one.
					if ( apptHelpers[i].TimeSlotColumn != 0 )
						rect.X					+= GetWidthOfPreviousColumns( columns, apptHelpers[i].TimeSlotColumn );
					rect.Width					= columns[apptHelpers[i].TimeSlotColumn];
					// Every column except the last is narrowed by INTER_APPT_SPACING to leave a
					// gap before its neighbour.
					if ( apptHelpers[i].LargestColumnCount > 1 && apptHelpers[i].TimeSlotColumn != apptHelpers[i].LargestColumnCount - 1 )	// leave room unless last column
						rect.Width				-= INTER_APPT_SPACING;
					// The top is measured from the first visible slot, then raised 1 pixel to
					// overlap the slot's border line.
					rect.Y						+= ( apptHelpers[i].StartingTimeSlot - this.DayView.FirstVisibleTimeSlotIndex ) * this.DayView.TimeSlotHeight;
					// adjust appt positioning to overlap time slots
					rect.Y						-= 1;
					// An appointment running past the last visible slot is cut off there, so its
					// element stays inside the day.
					if (apptHelpers[i].EndingTimeSlot > this.DayView.LastVisibleTimeSlotIndex)
						rect.Height				= (this.DayView.LastVisibleTimeSlotIndex - apptHelpers[i].StartingTimeSlot + 1) * this.DayView.TimeSlotHeight;
					else
						rect.Height				= (apptHelpers[i].EndingTimeSlot - apptHelpers[i].StartingTimeSlot + 1) * this.DayView.TimeSlotHeight;
					// adjust appt height to overlap time slots
					rect.Height					-= 1;

					apptElement.Rect = rect;

					this.ChildElements.Add( apptElement );

					// Create an element that goes on top of the selected appt
					if ( apptHelpers[i].Appt.Selected == true )
					{
						// A selected appointment gets two strips of COLOR_BAR_WIDTH height: one
						// ending just inside its top edge and one starting at its bottom. Both are
						// 1 pixel wider than the appointment.
						AppointmentSelectedUIElement selectedElement = (AppointmentSelectedUIElement)UIElement.ExtractExistingElement(
							oldElements, typeof(AppointmentSelectedUIElement), true );

						if ( selectedElement == null )
							selectedElement				= new AppointmentSelectedUIElement( this, apptHelpers[i].Appt );
						else
							selectedElement.Appointment	= apptHelpers[i].Appt;

						rect						= apptElement.Rect;
						rect.Y						-= TimeSlotUIElement.COLOR_BAR_WIDTH - 1;
						rect.Height					= TimeSlotUIElement.COLOR_BAR_WIDTH;
						rect.Width					+= 1;

						selectedElement.Rect = rect;
						this.ChildElements.Add( selectedElement );

						// Create a bottom selected element
						selectedElement				= null;
						selectedElement				= (AppointmentSelectedUIElement)UIElement.ExtractExistingElement(
							oldElements, typeof(AppointmentSelectedUIElement), true );

						if ( selectedElement == null )
							selectedElement				= new AppointmentSelectedUIElement( this, apptHelpers[i].Appt );
						else
							selectedElement.Appointment	= apptHelpers[i].Appt;

						rect						= apptElement.Rect;
						rect.Y						= rect.Bottom;
						rect.Height					= TimeSlotUIElement.COLOR_BAR_WIDTH;
						rect.Width					+= 1;

						selectedElement.Rect = rect;
						this.ChildElements.Add( selectedElement );
						
					}

				}

				// Hidden appointments turn on the up indicator if they end before the first
				// visible slot, and the down indicator otherwise.
				if (apptHelpers[i].IsVisible == false)
				{
					if (apptHelpers[i].EndingTimeSlot < this.DayView.FirstVisibleTimeSlotIndex)
						this.DayView.ShowMoreItemsUpIndicator = true;
					else
						this.DayView.ShowMoreItemsDownIndicator = true;
				}
			}
		}

		private int GetWidthOfPreviousColumns(int[] columWidths, int currentColumn)
		{
			int retVal								= 0;
			for (int i = 0; i < currentColumn; i++)
			{
				retVal								+= columWidths[i];
			}
			return retVal;
		}

		#endregion Child Elements

		/// <summary>
		/// Helper class to keep track of appts, start, end and multi columns
		/// </summary>
		private class ApptHelper
		{
			internal UltraDayView DayView;
			internal Appointment Appt;
			internal int StartingTimeSlot;
			internal int EndingTimeSlot;
			internal int TotalTimeSlots;
			internal int LargestColumnCount			= 0;
			internal int TimeSlotColumn				= -1;

			internal ApptHelper(UltraDayView dayView, Appointment appt, System.DateTime date)
			{
				this.DayView					= dayView;
				this.Appt						= appt;
				SetStartingTimeSlot( date );
				SetEndingTimeSlot( date );
				this.TotalTimeSlots				= EndingTimeSlot - StartingTimeSlot + 1;
			}

			private void SetStartingTimeSlot( System.DateTime date )
			{
				StartingTimeSlot		= this.DayView.GetStartingTimeSlotIndexForAppointmentOnDate( this.Appt, date );
			}

			private void SetEndingTimeSlot(System.DateTime date)
			{
				EndingTimeSlot			= this.DayView.GetEndingTimeSlotIndexForAppointmentOnDate( this.Appt, date );
			}

			internal bool IsVisible
			{
				get
				{
					// An appointment is visible if any of the slots it covers is visible.
					for (int i = StartingTimeSlot; i <= EndingTimeSlot; i++)
					{
						if (DayView.TimeSlots[i].IsVisible)
							return true;
					}
					return false;
				}
			}
		}

		private class TimeSlotHelper
		{
			// private members
			private ApptHelper[] appts				= null;
			/// <summary>
			/// maxIndex starts at 0, so an empty slot still reports one used column.
			/// </summary>
			private int maxIndex					= 0;

			internal ApptHelper[] Appts
			{
				get
				{
					if (this.appts == null)
						this.appts					= new ApptHelper[MAX_TIME_SLOT_COLUMNS];
					return this.appts;
				}
			}
			internal void AddAppt(ApptHelper appt, int index)
			{
				if (index > maxIndex)
					maxIndex = index;
				this.Appts[index]					= appt;
			}

			internal int MaxUsedColumn
			{
				get
				{
					return this.maxIndex;
				}
			}

			internal int FirstFreeColumn
			{
				get
				{
					// A slot that has never received an appointment reports column 0 as free.
					if (appts == null)
						return 0;
					for (int i = 0; i < MAX_TIME_SLOT_COLUMNS; i++)
					{
						if (appts[i] == null)
							return i;
					}
					// -1 means all MAX_TIME_SLOT_COLUMNS columns are taken.
					return -1;
				}
			}
		}

		#region Public methods

		internal void SetPrimaryContext( object context )
		{
			this.PrimaryContext = context;
		}

		#endregion PublicMethods and Properties

		/// <summary>
		/// Checks to see if the input X coordinate in in the boundaries of the element.
		/// </summary>
		/// <param name="xCoordinate">An X coordinate.</param>
		/// <returns>true if the X coordinate is in the boundaries of the element.</returns>
		internal bool IsXCoordinateInElement(int xCoordinate)
		{
			// Only the X coordinate is tested, by checking it at the element's own top row.
			return this.Rect.Contains(xCoordinate, Rect.Top);
		}

		/// <summary>
		/// Checks to see if the input Y coordinate in in the boundaries of the element.
		/// </summary>
		/// <param name="yCoordinate">A Y coordinate.</param>
		/// <returns>true if the Y coordinate is in the boundaries of the element.</returns>
		internal bool IsYCoordinateInElement(int yCoordinate)
		{
			return this.Rect.Contains(Rect.Left, yCoordinate);
		}

		/// <summary>
		/// Gets a reference to the DayView owning the element
		/// </summary>
		internal UltraDayView DayView { get { return (UltraDayView) this.Control; } }

		/// <summary>
		/// Identifies the element as the first VisibleDayElement.
		/// </summary>
		internal bool IsFirstVisibleDay
		{
			get
			{
				return this.isFirstVisibleDay;
			}
			set
			{
				this.isFirstVisibleDay = value;
			}
		}

		/// <summary>
		/// The Date that this element represents
		/// </summary>
		internal System.DateTime Date 
		{
			get
			{
				// Time of day is dropped, so callers always get midnight of the represented date.
				return ((System.DateTime)this.GetContext(typeof(System.DateTime))).Date;
			}
			set
			{
				this.SetPrimaryContext( value );
			}
		}

		/// <summary>
		/// The VisibleDay that this element represents
		/// </summary>
		internal VisibleDay VisibleDay
		{
			get
			{
				System.DateTime date = ((System.DateTime)this.GetContext(typeof(System.DateTime))).Date;
				return this.DayView.VisibleDays[date];
			}
		}

	}
}
