#region Using directives

using System;
using Infragistics.Shared;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using System.Drawing.Imaging;




#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>
	/// A <see cref="UIElement"/> derived class that represents an area containing a set of <see cref="DayUIElement"/> elements representing a week.
	/// </summary>
	public class DayAreaUIElement : UIElement
	{
		#region Member Variables

		private int								visibleWeekNumber		= 0;
		private UltraMonthViewMultiBase			monthViewMulti			= null;
		
		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DayAreaUIElement"/> class.
		/// </summary>
		/// <param name="parent">Specifies the parent element.</param>
		/// <param name="visibleWeekNumber">Specifies the week index within a <see cref="VisibleMonth"/>.</param>
		public DayAreaUIElement( UIElement parent, int visibleWeekNumber ) : base( parent )
		{
			this.visibleWeekNumber = visibleWeekNumber;	
			this.monthViewMulti = (UltraMonthViewMultiBase)base.ControlElement.UltraControl;
		}

		#endregion Constructor

		#region Reset

		internal void Reset( int	visibleWeekNumber )
		{
			this.visibleWeekNumber = visibleWeekNumber;
		}


		#endregion Reset

		#region Internal

			#region VisibleMonth

		private VisibleMonth VisibleMonth
		{
			get
			{	
				return this.GetContext( typeof(VisibleMonth), true ) as VisibleMonth;
			}
		}
		
			#endregion VisibleMonth

			#region Week

		private Week Week
		{
			get
			{
				return ((WeekUIElement)this.GetAncestor( typeof(WeekUIElement) )).Week;
			}
		}

			#endregion Week

		#endregion Internal

		#region Overrides

			#region PositionChildElements

		/// <summary>
		/// Abstract method override that positions the child elements of this week.
		/// </summary>
		/// <remarks>
		/// <p class="body">This method is called whenever the element does not have a valid set of child elements. 
		/// The method will position its child elements as needed.</p>
		/// <p class="body"><b>Note:</b> PositionChildElements is called automatically when an element is
		/// resized or repositioned.</p>
		/// </remarks>
		protected override void PositionChildElements( )
		{						
			// Captured before being rebuilt so existing day and placeholder elements can be pulled
			// out and reused instead of recreated on every layout pass.
			UIElementsCollection elements = this.ChildElements;

			// invalidate our hittest container
			this.childElementsCollection = null;
	
			VisibleMonth					visibleMonth		= this.VisibleMonth;
			// A week index outside the visible month's week array leaves this area with no
			// children rather than throwing.
			if( visibleWeekNumber > visibleMonth.Weeks.GetUpperBound(0)
				|| visibleWeekNumber < visibleMonth.Weeks.GetLowerBound(0) )
				return;

			UltraMonthViewMultiBase			M					= (UltraMonthViewMultiBase)this.ControlElement.UltraControl;
			UltraCalendarInfo				calendarInfo		= M.CalendarInfo;
			Rectangle						rect				= this.RectInsideBorders;
			Week							week				= this.Week;			
			DateTime						date				= week.FirstDate;	 		
			Size							size				= M.MonthSizeInfo.DaySize;

			// end with a ghost day if we're not showing leading days
			int								monthNumber			= visibleMonth.Month.MonthNumber;				
			// All three month numbers start as the visible month; only the branch below widens the
			// set of months whose dates get real day elements.
			int								ghostedMonthNumber	= monthNumber;
			int								marginedMonthNumber = monthNumber;
			
			// The first week with leading days accepts the previous month's dates; other weeks
			// with trailing days accept the next month, wrapping December (12) to January (1).
			if( visibleWeekNumber == 0 && visibleMonth.ShowsLeadingDays )
				monthNumber = date.Month;
			else
				if( visibleMonth.ShowsTrailingDays )
				{
					marginedMonthNumber = marginedMonthNumber + 1;
					if( marginedMonthNumber > 12 )
						marginedMonthNumber = 1;
				}

			DayOfWeek dayOfWeek = calendarInfo.DaysOfWeek.GetFirstVisibleDay( );
			// With no visible day of week there is nothing to lay out.
			if( dayOfWeek == null )
				return;
			
			DayOfWeek firstDayOfWeek = dayOfWeek;
			int	position = 0; // index of day in week

			// Walks the visible days in order, advancing the date past hidden weekdays so each
			// cell lines up with its day-of-week column.
			do 
			{
				// skip the dates of the days of the week that are not visible
				while( date.DayOfWeek != dayOfWeek.DayOfTheWeek )
					date = date.AddDays( 1 );

				if( date.Month	== monthNumber
					|| date.Month == marginedMonthNumber
					|| date.Month == ghostedMonthNumber )
				{
					// Dates in an accepted month get a day element; others get a placeholder only
					// when placeholders are visible, otherwise the slot is left empty but its
					// width is still skipped.
					DayUIElement dayElement = (DayUIElement)UIElement.ExtractExistingElement( elements, typeof(DayUIElement), true );
					if( dayElement == null ) 
						dayElement = new DayUIElement( this, date, visibleWeekNumber );
					else	
						dayElement.Reset( date, visibleWeekNumber );

					// Special case. when leadingdays aren't diplayed but the first day of the week is less than
					// the first day of the month and the first day of the week is greater than the first visible day of the week,
					// increment the rect x position by 1. This corrects the issue where it only 7 days can be displayed but 8 days are spanned by weeknumber and days
					if( visibleWeekNumber == 0 
						&& date.Day == 1
						&& !M.PlaceHoldersVisible
						&& !visibleMonth.ShowsLeadingDays
						&& date.DayOfWeek != M.MonthSizeInfo.FirstVisibleDayOfWeek
						&& M.MonthSizeInfo.IsPartialDayBorder )
						dayElement.Rect = new Rectangle( rect.Location.X-1, rect.Location.Y, size.Width+1, rect.Height );
					else
						dayElement.Rect = new Rectangle( rect.Location.X, rect.Location.Y, size.Width, rect.Height );
					
					this.ChildElements.Add( dayElement );
				}
				else
					if( M.PlaceHoldersVisible )
				{		
					DayPlaceHolderUIElement dayPlaceHolderElement = (DayPlaceHolderUIElement)UIElement.ExtractExistingElement( elements, typeof(DayPlaceHolderUIElement), true );
					if( dayPlaceHolderElement == null ) 
						dayPlaceHolderElement = new DayPlaceHolderUIElement( this, position, visibleWeekNumber );
					else
						dayPlaceHolderElement.Reset( position, visibleWeekNumber );

					dayPlaceHolderElement.Rect = new Rectangle( rect.Location.X, rect.Location.Y, size.Width, rect.Height );										
					this.ChildElements.Add( dayPlaceHolderElement );
				}
					
				// Position and X advance for every visible weekday, drawn or not, so later cells
				// keep their column.
				position++;

				rect.X		+= size.Width;
				date		= date.AddDays( 1 );

				// #21483 -     Since the first date of the first visible week is shifted to
				//				account for any leading days we cannot use the upper bounds
				//				of the week collection( 0 might be the second visible week, 
				//				in which case the date will never hit the last date of the week).
				// #17634 -     So, break out of the loop when the day of the week is the first visible 
				//				day of the week.
				dayOfWeek	= calendarInfo.DaysOfWeek.GetNextVisibleDay( dayOfWeek.DayOfTheWeek );
				// Stops once the visible weekdays wrap back to the first one, since the week's
				// date range alone cannot end the loop when the first week was shifted for leading
				// days.
				if( dayOfWeek == firstDayOfWeek )
					break;
					
			}while ( date <= week.LastDate );
		}

			#endregion PositionChildElements
			
			#region SelectableItem

		/// <summary>
		/// Returns the selectable item that this element is.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get
			{
				VisibleMonth	visibleMonth		= this.VisibleMonth;

				// For the first week the selectable item is its first shown day: the week's first
				// date with leading days, otherwise the 1st of the month.
				if( visibleWeekNumber == 0 )
				{
					if( visibleMonth.ShowsLeadingDays )
						return this.monthViewMulti.CalendarInfo.GetDay( this.Week.FirstDate, true );
					
					DateTime startDate = new DateTime( visibleMonth.Month.Year.YearNumber,
						visibleMonth.Month.MonthNumber,
						1 );
					
					return this.monthViewMulti.CalendarInfo.GetDay( startDate, true );
				}

				// For later weeks it is the week's last date with trailing days, otherwise the
				// month's last day, so selection never lands on an undisplayed date.
				if( visibleMonth.ShowsTrailingDays )
					return this.monthViewMulti.CalendarInfo.GetDay( this.Week.LastDate, true );
								
				DateTime date = new DateTime( visibleMonth.Month.Year.YearNumber,
					visibleMonth.Month.MonthNumber,
					visibleMonth.Month.DaysInMonth );
				
				return this.monthViewMulti.CalendarInfo.GetDay( date, true );
			}
		}

			#endregion SelectableItem

		
		// We shouldn't predraw our backcolor if we have a table border style,
		// Since the backcolor of this element extends to the boundaries of the control.
		//
		#region DrawBackColor

		/// <summary>
		/// DrawBackColor
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		#endregion //DrawBackColor		
	
		#endregion Overrides
	}
}
