using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region PreWeekAreaUIElement

	/// <summary>
	/// 
	/// </summary>
	public class PreWeekAreaUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		public PreWeekAreaUIElement( UIElement parent ) : base( parent )
		{
		
		}

		#endregion // Constructor

		#region DrawBackColor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do not draw the background.
			//
		}

		#endregion // DrawBackColor

		#region PositionChildElements

		/// <summary>
		/// 
		/// </summary>
		protected override void PositionChildElements( )
		{
			if ( null != this.childElementsCollection )
				this.childElementsCollection.Clear( ); 
			AddWeekNumberUIElements( );		
		}

		#endregion // PositionChildElements

		
		#region AddWeekNumberUIElements

		private void AddWeekNumberUIElements( )
		{
			UltraMonthViewSingle view = (UltraMonthViewSingle)this.Control;

			int visibleWeeks = view.VisibleWeeks;

			// With no visible weeks, no rows are built, which also avoids a division by zero.
			if ( visibleWeeks < 1 )
				return;

			// Set the width and height of the week number area
			//
			int weekNumberWidth = RectInsideBorders.Width;
			// Row height is taken from the area height times 10 over the week count, then divided
			// by 10, which equals plain integer division; for example, 100 px over 6 weeks gives
			// 1000/6 = 166, then 16.
			int weekNumberHeight = ( RectInsideBorders.Height * 10 ) / visibleWeeks;

			weekNumberHeight = weekNumberHeight / 10;

			int offset = RectInsideBorders.Top;

			// Get the first visible day
			//
			DateTime weekNumberDate = view.GetFirstVisibleDayAsDateTime( );

			// Loop through creating and adding the week number elements.
			//
			for ( int i = 0; i < visibleWeeks; i++ )
			{
				// The last week number element takes up the remaining height.
				//
				if ( i == visibleWeeks - 1 )
					weekNumberHeight = RectInsideBorders.Height - ( weekNumberHeight * ( visibleWeeks - 1 ) );
				
				int weekNumber = view.CalendarInfo.GetWeek( weekNumberDate ).WeekNumber;

				WeekNumberUIElement weekNumberUIElement = new WeekNumberUIElement( 
					this, 
					weekNumber,
					weekNumberDate,
					i );

				Rectangle weekNumberRect = new Rectangle(
					RectInsideBorders.Left,
					offset,
					weekNumberWidth,
					weekNumberHeight );

				weekNumberUIElement.Rect = weekNumberRect;

				this.ChildElements.Add( weekNumberUIElement );

				offset += weekNumberHeight;
				// Each row starts seven days after the one before, beginning at the first visible
				// day.
				weekNumberDate = weekNumberDate.AddDays( 7 );
			}
		}

		#endregion // AddWeekNumberUIElements

		#region CanMergeAdjacentBorders

		internal bool CanMergeAdjacentBorders()
		{
			// Borders can be merged only if the resolved week number border style is
			// dashed, dotted or solid.
			// 
			UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)this.Control;
			UIElementBorderStyle weekNumberBorderStyle = ultraMonthViewSingle.GetResolvedBorderStyleWeekNumber();
			// Only these three border styles let adjacent borders be merged; any other style keeps
			// them separate.
			if ( weekNumberBorderStyle == UIElementBorderStyle.Dashed 
				|| weekNumberBorderStyle == UIElementBorderStyle.Dotted
				|| weekNumberBorderStyle == UIElementBorderStyle.Solid )
				return true;

			return false;
		}

		#endregion // CanMergeAdjacentBorders
	}

	#endregion // PreWeekAreaUIElement
}
