using System;
using System.Drawing;



namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// This class represents the UI Element of the MonthArea in the MonthViewSingle.
	/// </summary>
	public class MonthAreaUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// Constructs an instance of MonthAreaUIElement
		/// </summary>
		/// <param name="parent">
		/// The parent element.
		/// </param>
		public MonthAreaUIElement( UIElement parent ) : base( parent ){}

		#endregion // Constructor

		#region Overridden Methods

		#region DrawBackColor

		/// <summary>
		/// Returns the back color to use for the element.
		/// </summary>
		/// <param name="drawParams">The draw params.</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do nothing. WeekUIElement or some other subclasses of this element and
			// decendents will draw the day cells. Therefore ensure that this element is
			// transparent.
			// 
		}

		#endregion // DrawBackColor

		#region PositionChildElements

		/// <summary>
		/// Positions the childs of the this UIElement.
		/// </summary>
		protected override void PositionChildElements( )
		{
			// so that the control can be hosted
			//
			if ( this.UltraMonthViewSingle( ) == null )
				return;

			// store old elements list.
			//
			UIElementsCollection oldElementsCollection = this.childElementsCollection;

			// This will implicitly reset this.childElementsCollection, which is what we want,
			// so we preserve the old collection first.
			//
			if ( ( this.childElementsCollection != null ) )
				this.childElementsCollection = null;

			// The old children are passed in so that WeekUIElements can be taken back out of them
			// and reused instead of being created again.
			AddWeekUIElements( oldElementsCollection );
		}

		#endregion // PositionChildElements

		#endregion // Overridden Methods

		#region Private Methods

		#region AddWeekUIElements

		/// <summary>
		/// Adds week UI Elements.
		/// </summary>
		/// <param name="oldElements">
		/// Old UI Elements
		/// </param>
		private void AddWeekUIElements( UIElementsCollection oldElements )
		{
			// VisibleWeeks is read on every layout pass, so a change to it shows up at the next
			// positioning.
			int weeks = this.GetNumberOfVisibleWeeks();

			// if the number of weeks is zero, there is nothing to do here.
			//
			if ( weeks < 1 )
				return;

			// Calculate the size of a week.
			// 
			int cx, cy, top = this.RectInsideBorders.Top;
			cx = this.RectInsideBorders.Width;
			// Multiplying by 10 and then dividing by 10 gives the same result as plain integer
			// division, so the per-week height is truncated. For example, 100 px over 6 weeks
			// gives 16, and the last week takes the remainder.
			cy = ( this.RectInsideBorders.Height * 10 / weeks ) / 10;

			// Get the first day (we need a DateTime object because it is of fixed size, while a
			// UIElement may contain a duration that crosses more than one month).
			//
			DateTime firstDay = this.UltraMonthViewSingle( ).GetFirstVisibleDayAsDateTime( );

			// loop on the number of visible weeks.
			//
			for ( int visiblePosition = 0; visiblePosition < weeks; visiblePosition++ )
			{
				// The last week takes up the remaining space so as not to loose pixels due to divisions
				// above.
				// 
				if ( visiblePosition == weeks - 1 )
					cy = this.RectInsideBorders.Height - cy * ( weeks - 1 );

				// Create a d Rectangle for the new week.
				// 
				Rectangle weekRect = new Rectangle ( this.RectInsideBorders.Left, top, cx, cy );

				// Create the week element.
				//
				this.CreateWeekUIElement( oldElements, weekRect, visiblePosition, firstDay );

				// Update top for the next week.
				//
				top += cy;

				// Update firstDay for the next week.
				//
				firstDay = firstDay.AddDays(7);
			}
		}

		#endregion // AddWeekUIElements

		#region CreateWeekUIElement

		/// <summary>
		/// create visible week UIElement.
		/// </summary>
		/// <param name="oldElements">Old UI Elements</param>
		/// <param name="rect">rect of the week </param>
		/// <param name="visiblePosition">visible week number</param>
		/// <param name="firstVisibleDay">first date time value of the visible week.</param>
		private void CreateWeekUIElement( UIElementsCollection oldElements, Rectangle rect, int visiblePosition, DateTime firstVisibleDay )
		{
			// Try to reuse an existing WeekUIElement object
			// 
			WeekUIElement weekElement = (WeekUIElement)UIElement.ExtractExistingElement( oldElements, typeof( WeekUIElement ), true );
				
			// ExtractExistingElement removes the reused element from oldElements, so each old week
			// can be reused only once.
			if (weekElement == null)
			{
				// Create a new WeekUIElement object if there are no existing week ui elements.
				//
				weekElement = new WeekUIElement( this, visiblePosition, firstVisibleDay );
			}
			else
			{
				// Otherwise, reinitialize the ui element parameters
				// 
				weekElement.InitElement( visiblePosition, firstVisibleDay );
			}

			// set the week element rect.
			// 
			weekElement.Rect = rect;

			// add the week to the month area ui element collection.
			//
			this.ChildElements.Add( weekElement );
		}

		#endregion // CreateWeekUIElement

		#region GetNumberOfVisibleWeeks

		/// <summary>
		/// Returns the number of visible weeks
		/// </summary>
		/// <returns>Number of visible weeks</returns>
		private int GetNumberOfVisibleWeeks()
		{
			// This is a hard cast, so the host must be an UltraMonthViewSingle or the cast throws.
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			return monthView.VisibleWeeks;
		}

		#endregion // GetNumberOfVisibleWeeks

		#region GetNumberOfVisibleHeaders
		/// <summary>
		/// Returns the number of visible headers
		/// </summary>
		/// <returns>Number of visible headers</returns>
		private int GetNumberOfVisibleHeaders()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			return monthView.GetNumberOfVisibleHeaders();
		}

		#endregion // GetNumberOfVisibleHeaders

		#region UltraMonthViewSingle

		/// <summary>
		/// Gets the strongly typed ultramonthviewsingle instance.
		/// </summary>
		/// <returns>UltraMonthViewSingle</returns>
		private UltraMonthViewSingle UltraMonthViewSingle( )
		{
			// This is a hard cast; a host control of another type makes it throw rather than
			// return null.
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			return monthView;
		}

		#endregion // UltraMonthViewSingle

		#endregion // Private Methods

	}
}
