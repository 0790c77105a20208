#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Shared;




#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>
	/// A <see cref="UIElement"/> derived class that represents a header area with <see cref="DayOfWeekHeaderUIElement"/> child elements in a <see cref="UltraCalendarInfo"/>.
	/// </summary>
	/// <seealso cref="DayOfWeekHeaderUIElement"/>
	/// <seealso cref="UltraCalendarInfo"/>
	public class DayOfWeekHeaderAreaUIElement : UIElement
	{
		
		#region Member Variables

		private UltraMonthViewMultiBase			monthViewMulti			= null;
		
		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DayOfWeekHeaderAreaUIElement"/> class.
		/// </summary>
		/// <param name="parent">Specifies the parent element.</param>
		public DayOfWeekHeaderAreaUIElement( UIElement parent ) : base( parent )
		{
			this.monthViewMulti = (UltraMonthViewMultiBase)base.ControlElement.UltraControl;
		}

		#endregion Constructor
	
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
			UIElementsCollection elements = this.ChildElements;

			// invalidate our hittest container
			this.childElementsCollection = null;		

			// Header cells follow the same visible-day order and day width as the day cells so
			// columns line up.
			DaysOfWeekCollection daysOfWeek		= this.monthViewMulti.CalendarInfo.DaysOfWeek;
			
			DayOfWeek			targetDayOfWeek	= daysOfWeek.GetFirstVisibleDay( );
			if( targetDayOfWeek == null )
				return;

			DayOfWeek			dayOfWeek		= targetDayOfWeek; 
			UltraMonthViewMultiBase.MetricInfo	metricInfo		= this.monthViewMulti.MonthSizeInfo;
			Size				size			= metricInfo.DaySize;
			Rectangle			rect			= this.RectInsideBorders;

			size.Height		= rect.Height;

			bool showWeekNumbers = metricInfo.ShowWeekNumberArea 
									&& this.monthViewMulti.WeekNumbersVisible ;
			
			Size weekNumberSize;
			// Headers start past the week number column; one pixel less when week numbers show,
			// since that text element reaches one pixel into this area.
			if( metricInfo.ShowWeekNumberArea )
			{
				weekNumberSize = metricInfo.WeekNumberSize;

				// UWCHC09311
				// Changed the condition from if( true ) to the following:
				//
				if ( showWeekNumbers )
					rect.X += weekNumberSize.Width - 1;   // -1 to make up for 1 pixel that week number text ui element extends into the day of week header area
				else
					rect.X += weekNumberSize.Width;
			}
			
			int		position = 0;
			do 
			{
				DayOfWeekHeaderUIElement headerElement = (DayOfWeekHeaderUIElement)UIElement.ExtractExistingElement( elements, typeof(DayOfWeekHeaderUIElement), true );
				if( headerElement == null ) 
					headerElement = new DayOfWeekHeaderUIElement( this, dayOfWeek );
				else
					headerElement.Reset( dayOfWeek );

				dayOfWeek = daysOfWeek.GetNextVisibleDay( dayOfWeek.DayOfTheWeek );
				
				// The last header, when week numbers show, is clipped to the area so the overlap
				// shift cannot push it past the right edge.
				if( dayOfWeek == targetDayOfWeek
					&& metricInfo.ShowWeekNumberArea
					&& this.monthViewMulti.WeekNumbersVisible )
				{
					headerElement.Rect = new Rectangle( rect.Location,
						Rectangle.Intersect( rect, this.RectInsideBorders ).Size );
				}
				// UWCHC09311
				// Added an else-if block and modified the existing if block to make the week selectors not
				// extend into the editing rect.
				//
				else if ( position == 0 && showWeekNumbers )
				{
					// The first header is one pixel wider when week numbers show, and X gets the
					// extra pixel below, giving back the pixel taken when the start was shifted
					// left.
					headerElement.Rect = new Rectangle( rect.Location.X, rect.Location.Y, size.Width + 1, size.Height );
				}
				else
				{
					headerElement.Rect = new Rectangle( rect.Location, size );
				}

				this.ChildElements.Add( headerElement );

				rect.X	+= size.Width;

				// UWCHC09311
				//
				if ( position == 0 )
				{
					if ( showWeekNumbers )
						rect.X += 1;
				}

				position++;
			}while( dayOfWeek != targetDayOfWeek );
		}

			#endregion PositionChildElements
			
			#region DrawBackColor

		/// <summary>
		/// DrawBackColor
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

			#endregion DrawBackColor
			
		#endregion Overrides		
	}


}
