using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// UI element used to parent the other elements on the DayHeaderArea.
	/// </summary>
    public class DayHeaderAreaUIElement : UIElement
	{
		// ctor
		/// <summary>
		/// ctor. The DayHeaderArea is always the child of the DayAreaUIElement (the input parent).
		/// </summary>
		/// <param name="parent">Must be a non-null DayAreaUIElement.</param>
		public DayHeaderAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// Creates the UI Elements to display the day headers
		/// </summary>
		protected override void PositionChildElements()
		{
			// we are going to reuse these elements if we can
			UIElementsCollection oldElements = ChildElements;
			// clear this so that any further additions to the ChildElements collection
			// fall through to the one we extracted, above...
			childElementsCollection = null;

			// Day ui element
			Rectangle rect;
			// One header per visible day, reusing old header elements where possible so only the
			// count and positions change between layouts.
			for ( int i = 0; i < DayView.VisibleDays.Count; i++ )
			{
				// Each extraction removes a header from oldElements, so no element is handed to
				// two days.
				DayHeaderUIElement dayHeaderElement = (DayHeaderUIElement) UIElement.ExtractExistingElement( oldElements, typeof( DayHeaderUIElement ), true );

				// A reused header is given the new index, which also refreshes its PrimaryContext
				// to the matching VisibleDay.
				if ( dayHeaderElement == null )
					dayHeaderElement = new DayHeaderUIElement( this, i );
				else
					dayHeaderElement.VisibleDayIndex = i;

				rect						  = this.RectInsideBorders;
				// Headers sit left to right, each offset by the summed width of the days before
				// it. With two 100-pixel days, day 1 starts 100 pixels in.
				rect.X						 += DayView.GetWidthOfPreceedingVisibleDays( i );
				rect.Width					  = DayView.GetVisibleDayWidth( i );
				// Every header gets the same height from the view, whatever the height of this
				// area.
				rect.Height					  = DayView.DayHeaderHeight;

				dayHeaderElement.Rect = rect;

				this.ChildElements.Add( dayHeaderElement );
			}
		}

		// draw
		/// <summary>
		/// Indicates where the border should be drawn
		/// </summary>
        public override Border3DSide BorderSides
		{
			// The bottom edge is left open, so the header strip meets the day columns below
			// without a border line.
			get
			{
				return ( Border3DSide.Top | Border3DSide.Left | Border3DSide.Right );
			}
		}

		/// <summary>
		/// Indicates what border style the borders should have
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				// Flat mode uses a raised border and the default look uses an etched one. The
				// separator drawing in DrawForeground changes to match.
				if ( DayView.FlatMode )
					return UIElementBorderStyle.Raised;
				else
					return UIElementBorderStyle.Etched;
			}
		}

		/// <summary>
		/// Sets the default appearance (based on DayView_MonthDayHeaders) but allows appearances
		/// in the resolution order to overwrite the defaults
		/// </summary>
		/// <param name="appearance">The appearance to initialize</param>
		/// <param name="requestedProps">The properties to lookup</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			DayView.ResolveDayHeaderAppearance( ref appearance, ref requestedProps );

			base.InitAppearance( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Draws the element's foreground
		/// </summary>
		/// <param name="drawParams">The parameter object that contains info used for drawing</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// With zero or one visible day there is no boundary between days, so nothing is drawn.
			if ( DayView.VisibleDays.Count < 2 )
				return;

			Pen lightPen = drawParams.GetPen( DrawCache.PenType.ControlLightLight, SystemColors.ControlLightLight );
			Pen darkPen = drawParams.GetPen( DrawCache.PenType.ControlDark, SystemColors.ControlDark );

			// paint out lines from top to bottom			
			for ( int i = 0; i < DayView.VisibleDays.Count; i++ )
			{
				if ( DayView.FlatMode )
				{
					// In flat mode one dark line is drawn at each day boundary. None is drawn
					// after the last day, since the right border closes that edge.
					if ( i != DayView.VisibleDays.Count - 1 )
					{
						drawParams.Graphics.DrawLine( darkPen,
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i + 1 ), this.RectInsideBorders.Top + 1 ),
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i + 1 ), this.RectInsideBorders.Bottom - 2 ) );
					}
				}
				else
				{					
					// draw a light pen over lines, to clean any that got in (doesn't get'em all!)
					if ( i != 0 )
					{
						// The light line at a day's left edge and the dark line one pixel left of
						// it form a two-tone etched separator.
						drawParams.Graphics.DrawLine( lightPen,
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Top + 1 ),
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Bottom - 2 ) );
					}

					// skip painting the last one
					if ( i != DayView.VisibleDays.Count - 1 )
					{
						// The dark line sits one pixel left of the boundary so it does not overlap
						// the light line drawn for the next day.
						drawParams.Graphics.DrawLine( darkPen,
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i + 1 ) - 1, this.RectInsideBorders.Top + 1 ),
							new Point( this.Rect.Left + DayView.GetWidthOfPreceedingVisibleDays( i + 1 ) - 1, this.RectInsideBorders.Bottom - 2 ) );
					}
				}
			}
		}

		internal UltraDayView DayView { get { return (UltraDayView) Control; } }

	}
}
