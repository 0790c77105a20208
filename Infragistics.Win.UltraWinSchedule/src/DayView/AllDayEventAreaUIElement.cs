using System;
using System.Windows.Forms;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	// The AllDayEventAreaDayUIElement represents the part of the AllDayEventArea corresponding
	// to a visible day.
	// 
	/// <summary>
	/// UIElement for the all day event area.
	/// </summary>
    public class AllDayEventAreaUIElement : UIElement
	{
		#region Constructor
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">Parent element.</param>
		public AllDayEventAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		#endregion // Constructor
		
		#region DrawBorders

		// Turned off the border drawing.
		// 
		/// <summary>
		/// Draws borders of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawBorders( ref UIElementDrawParams drawParams ) { }
		
		#endregion // DrawBorders

		#region InitAppearance

		/// <summary>
		/// Initializes the appearance.
		/// </summary>
		/// <param name="appearance">The appearance to initialize.</param>
		/// <param name="requestedProps">Appearance properties are to be resolved</param>
		/// <remarks>
		/// <p>Derived classes override this method to initialize the AppearanceData structure that is
		/// used to set the appearance for this element that is passed in. No needs to
		/// call the base implementation.</p>
		/// 
		/// <p>Use requestedProps flags to find which properties are needed for drawing and the
		/// set flags to indicate which properties of the appearance are initialized.</p>
		/// </remarks>
		protected override void InitAppearance( ref AppearanceData appearance,
			ref AppearancePropFlags requestedProps )
		{
			// The area's appearance is resolved entirely by the day view; this element adds no
			// defaults of its own.
			this.DayView.ResolveAllDayEventAreaAppearance( ref appearance, ref requestedProps );
		}

		#endregion // InitAppearance

		#region DrawForeground

		/// <summary>
		/// Draws foreground of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// Draw the divider lines in the DrawForeground as opposed to DrawBorders as we want to draw
			// them beneath the all day events.
			// 
			if ( this.DayView.VisibleDays.Count < 2 )
				return;

			// Use the same color also used in UltraCalendarView, which is ControlDarkDark.
			// 
			Pen vdividerPen = drawParams.GetPen( (DrawCache.PenType)11, 
				SystemColors.ControlDarkDark );

			// Index 0 is skipped so a divider is drawn only between days, giving Count - 1 lines;
			// e.g. 3 days draw 2 lines.
			for ( int i = 0; i < this.DayView.VisibleDays.Count; i++ )
			{
				if ( 0 != i )
					drawParams.Graphics.DrawLine( vdividerPen,
						new Point( this.RectInsideBorders.Left + this.DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Top + 1 ),
						new Point( this.RectInsideBorders.Left + this.DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Bottom - 2 ) );
			}
		}

		#endregion // DrawForeground

		#region PositionChildElements

		/// <summary>
		/// Positions the child elements.
		/// </summary>
		protected override void PositionChildElements()
		{
			// The old children are kept aside and the collection reset so elements can be recycled
			// by type rather than recreated on every layout.
			UIElementsCollection childElements = this.ChildElements;
			this.childElementsCollection = null;

			// With no visible days neither day cells nor events are positioned, leaving the area
			// without children.
			if ( 0 == this.DayView.VisibleDays.Count )
				return;
			
			for ( int i = 0; i < this.DayView.VisibleDays.Count; i++ )
			{
				// In case ChildElements were cleared without freeing them from the cache,
				// then try to pick up from the cache.
				//
				AllDayEventAreaDayUIElement element = (AllDayEventAreaDayUIElement)
					UIElement.ExtractExistingElement( childElements, 
					typeof( AllDayEventAreaDayUIElement ), true );
            
				if( null == element )
				{
					// A new element is created only when no recycled one is left; a recycled one
					// just gets its index updated.
					element = new AllDayEventAreaDayUIElement( this, i );
				}
				else
					element.VisibleDayIndex = i;

				Rectangle dayElemRect = this.RectInsideBorders;

				// Move by -1 to avoid blending with the borders.
				//
				dayElemRect.X += this.DayView.GetWidthOfPreceedingVisibleDays( i ) + 1;
				// The 1 pixel shift and 1 pixel shrink keep each cell off the divider line at its
				// left edge; e.g. a day 100 wide at offset 200 becomes X 201, width 99.
				dayElemRect.Width = this.DayView.GetVisibleDayWidth( i ) - 1;
				dayElemRect.Y += 1;
				// One pixel is taken from the top and one from the bottom, matching the divider
				// lines drawn from Top + 1 to Bottom - 2.
				dayElemRect.Height -= 2;

				element.Rect = dayElemRect;
				
				ChildElements.Add( element );
			}

			// Events are added after the day cells, so they are drawn above them.
			foreach ( AllDayEvent allDayEvent in this.DayView.AllDayEventManager.Events )
			{
				// If the event doesn't intersect visible dates, then row would have been
				// set to -1.
				//
				if ( allDayEvent.Row < 0 )
					continue;

				AllDayEventUIElement element = (AllDayEventUIElement)
					UIElement.ExtractExistingElement( childElements, 
					typeof( AllDayEventUIElement ), true );

				if ( null == element )
				{
					element = new AllDayEventUIElement( this, 
						allDayEvent.EventReference, allDayEvent.StartDay, allDayEvent.EndDay );
				}
				else
				{
					// A recycled element is repointed at this event's object and day span before
					// its bounds are set.
					element.AllDayEvent = allDayEvent.EventReference;
					element.StartDay = allDayEvent.StartDay;
					element.EndDay = allDayEvent.EndDay;
				}

				Rectangle elemRect = this.RectInsideBorders;

				// The event spans the summed widths of all its visible days less the padding on
				// both sides; e.g. days 100 and 120 wide give 220 - 8 = 212.
				elemRect.X += this.DayView.GetWidthOfPreceedingVisibleDays( allDayEvent.StartDay ) + ALLDAYEVENT_SIDE_PADDING;
				elemRect.Width = 0;
				for ( int day = allDayEvent.StartDay; day <= allDayEvent.EndDay; day++ )
					elemRect.Width += this.DayView.GetVisibleDayWidth( day );
				elemRect.Width -= 2 * ALLDAYEVENT_SIDE_PADDING;

				if ( allDayEvent.EventReference is Appointment )
				{
					// If the start date/time is not in visible bounds, then shift the element to
					// its left so the border is not drawn for the left side border.
					//
					if ( ((Appointment)allDayEvent.EventReference).StartDateTime.Date != this.DayView.VisibleDays[ allDayEvent.StartDay ].Date )
					{
						// Shifting by 1 when the event starts before the first visible day lines
						// up with BorderSides leaving off the left border in that case.
						elemRect.X += 1;
						elemRect.Width -= 1;
					}

					// If the end date/time is not in visible bounds, then reduce the element's
					// width by 1 so the right side border is not drawn.
					//
					if ( ((Appointment)allDayEvent.EventReference).EndDateTime.Date != this.DayView.VisibleDays[ allDayEvent.EndDay ].Date )
					{
						// Shrinking by 1 when the event ends past its last visible day lines up
						// with the missing right border.
						elemRect.Width -= 1;
					}
				}
				else if ( allDayEvent.EventReference is Holiday )
				{
					// If the start date/time is not in visible bounds, then shift the element to
					// its left so the border is not drawn for the left side border.
					//
					if ( ((Holiday)allDayEvent.EventReference).StartDate.Date != this.DayView.VisibleDays[ allDayEvent.StartDay ].Date )
					{
						elemRect.X += 1;
						elemRect.Width -= 1;
					}

					// If the end date/time is not in visible bounds, then reduce the element's
					// width by 1 so the right side border is not drawn.
					//
					if ( ((Holiday)allDayEvent.EventReference).EndDate.Date != this.DayView.VisibleDays[ allDayEvent.EndDay ].Date )
					{
						elemRect.Width -= 1;
					}
				}

				// Each event is stacked vertically by the summed heights of the rows before it,
				// with its own height taken from the manager.
				elemRect.Y += this.DayView.AllDayEventManager.GetHeightOfPreceedingRows( allDayEvent.Row );
				elemRect.Height = allDayEvent.Height;
				element.Rect = elemRect;

				this.ChildElements.Add( element );
			}
		}

		#endregion // PositionChildElements

		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}

		#endregion // DayView

		#region Constants

		/// <summary>
		/// Horizontal inset applied to each side of every all-day event bar in this area.
		/// </summary>
		internal static readonly int ALLDAYEVENT_SIDE_PADDING = 4;
		internal static readonly int ALLDAYEVENT_VERTICAL_PADDING = 2;

		#endregion // Constants
	}
}
