using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    #region TimeSlotDescriptorUIElement
    /// <summary>
    /// Time slot descriptor - contains text and lines representing a segment
    /// of time (usually an hour and its time slot intervals.)
    /// </summary>
    public class TimeSlotDescriptorUIElement : UIElement
    {
        #region Private Members

        private int firstTimeSlotIndex;
        private int firstVisibleTimeSlotIndex;
        private bool isFirstDescriptor;
        private bool isFirstCompletelyVisibleDescriptor;
        private bool isLastDescriptor;
        internal static readonly string SMALL_FONT_NAME = "Tahoma";
        internal static readonly int SMALL_FONT_SIZE = 8;
        internal static readonly DefaultableBoolean SMALL_FONT_BOLD = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean SMALL_FONT_ITALIC = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean SMALL_FONT_UNDERLINE = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean SMALL_FONT_STRIKEOUT = DefaultableBoolean.False;
        internal static readonly string LARGE_FONT_NAME = "Tahoma";
        internal static readonly int LARGE_FONT_SIZE = 16;
        internal static readonly DefaultableBoolean LARGE_FONT_BOLD = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean LARGE_FONT_ITALIC = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean LARGE_FONT_UNDERLINE = DefaultableBoolean.False;
        internal static readonly DefaultableBoolean LARGE_FONT_STRIKEOUT = DefaultableBoolean.False;
        private static Regex regex = null;

        MouseButtons lastMouseDownButton = MouseButtons.None;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSlotDescriptorUIElement"/> class.
        /// </summary>
        /// <param name="parent">Parent element</param>
        /// <param name="firstTimeSlotIndex">First time slot descripted in the descriptor</param>
        /// <param name="firstVisibleTimeSlotIndex">First visible time slot</param>
        /// <param name="isFirstDescriptor">Whether this descriptor is the first.</param>
        /// <param name="isFirstCompletelyVisibleDescriptor">Whether this descriptor is completely visible.</param>
        /// <param name="isLastDescriptor">Whether this descriptor is the last for the screen.</param>
        public TimeSlotDescriptorUIElement(UIElement parent,
            int firstTimeSlotIndex,
            int firstVisibleTimeSlotIndex,
            bool isFirstDescriptor,
            bool isFirstCompletelyVisibleDescriptor,
            bool isLastDescriptor) : base(parent)
        {
            this.firstTimeSlotIndex = firstTimeSlotIndex;
            this.firstVisibleTimeSlotIndex = firstVisibleTimeSlotIndex;
            this.isFirstDescriptor = isFirstDescriptor;
            this.isFirstCompletelyVisibleDescriptor = isFirstCompletelyVisibleDescriptor;
            this.isLastDescriptor = isLastDescriptor;
        }

        #endregion // Constructor

        #region Base class overrides

        #region PositionChildElements

        /// <summary>
        /// Creates a new hours and minutes text segments for the element
        /// </summary>
        protected override void PositionChildElements()
        {
            // The previous children are kept so the hour and minute elements can be reused instead
            // of recreated on each layout pass.
            UIElementsCollection existingList = base.ChildElements;

            // Clear the child elements collection now.. Even though we are probably getting a new 
            // collection, its positioning code is going to call the ChildElements of this element.
            // That would cause it to again position child elements. If we don't set the childElementsCollection
            // to null here, that will cause an infinite recursion.
            // 
            this.childElementsCollection = null;

            // Text element for hours section of text
            HourUIElement hourTextElement = (HourUIElement)UIElement.ExtractExistingElement( existingList, typeof( HourUIElement ), true );
            if ( null == hourTextElement )
                hourTextElement = new HourUIElement(this);

            // Get the current DateTimeFormatInfo object for the AM and PM designators
            DateTimeFormatInfo i = DateTimeFormatInfo.CurrentInfo;

            // Get the time format string for hours
            string hPattern = HourPattern;
            bool is24Hour = Is24Hour;

            Rectangle rect;

            // With several slots per descriptor the hour is drawn large beside a separate minutes
            // or designator label; with one slot the whole time goes in a single label below.
            if ( this.DayView.TimeSlotsPerDescriptor > 1 )
            {
                hourTextElement.Text = FirstTimeSlot.StartTime.ToString( hPattern ).Trim();

                // Determine the dimensions of the hours text element
                rect = this.RectInsideBorders;

                // The hour label ends left of the short divider lines and the edge padding, then
                // is pushed 8 pixels right so it sits close to the minutes column.
                rect.X = this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength - ( this.DayView.TimeSlotDescriptorAreaMetrics.HourSize.Width + 2 );
                rect.X += 8;
                rect.Width = this.DayView.TimeSlotDescriptorAreaMetrics.HourSize.Width + 2;

                // Move down 2 pixels from the top
                rect.Y += 2;
                rect.Height = this.DayView.TimeSlotDescriptorAreaMetrics.HourSize.Height + 2;
                hourTextElement.Rect = rect;
                
                hourTextElement.TextHAlign = HAlign.Right;
                hourTextElement.TextVAlign = VAlign.Middle;

                base.ChildElements.Add( hourTextElement );

                // Text element for minutes section of text
                MinuteUIElement minuteTextElement = (MinuteUIElement)UIElement.ExtractExistingElement( existingList, typeof( MinuteUIElement ), true );
                if ( null == minuteTextElement )
                    minuteTextElement = new MinuteUIElement(this);

                // With a 12 hour pattern the first completely visible descriptor and noon
                // show the "am" or "pm" designator, all others show the minutes
                if ( !is24Hour && ( isFirstCompletelyVisibleDescriptor || FirstTimeSlot.StartTime.Hour == 12 ) )
                {
                    // Hour 12 through 23 is afternoon, so noon takes the PM designator.
                    if ( FirstTimeSlot.StartTime.Hour > 11 )
                        minuteTextElement.Text = i.PMDesignator.ToLower( CultureInfo.CurrentCulture );
                    else
                        minuteTextElement.Text = i.AMDesignator.ToLower( CultureInfo.CurrentCulture );
                }
                else
                    minuteTextElement.Text = "00";

                minuteTextElement.TextHAlign = HAlign.Center;
                minuteTextElement.TextVAlign = VAlign.Middle;

                rect = RectInsideBorders;                                                                     

                // The minutes column is right-aligned against the edge padding and one slot tall,
                // so it lines up with the first slot of the descriptor.
                rect.X = RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding - this.DayView.TimeSlotDescriptorAreaMetrics.MinuteSize.Width;
                rect.X -= 1;
                rect.Y += 1;
                rect.Height = this.DayView.TimeSlotHeight - 1; 
                rect.Width = this.RectInsideBorders.Right - rect.X;

                minuteTextElement.Rect = rect;

                base.ChildElements.Add( minuteTextElement );
                // Returning here keeps the single-slot layout below from overwriting the hour text
                // just set.
                return;
            }

            // With a single time slot per descriptor the hours element shows the whole time
            string hourText = FirstTimeSlot.StartTime.ToString( hPattern ).Trim();
            int hour = FirstTimeSlot.StartTime.Hour;

            // Only midnight and noon in 12 hour form get a designator; every other hour is shown
            // with ":00", e.g. 9 becomes "9 :00" when the pattern is "h ".
            if ( is24Hour || hour % 12 != 0 )
                hourText += ":00";
            else if ( 0 == hour )
                hourText = string.Format( "{0} {1}", hourText, i.AMDesignator );
            else
                hourText = string.Format( "{0} {1}", hourText, i.PMDesignator );

            hourTextElement.Text = hourText;

            rect = this.RectInsideBorders;
            rect.Width -= 5;
            rect.Y += 1;
            rect.Height = this.DayView.TimeSlotHeight - 1;
            hourTextElement.Rect = rect;

            hourTextElement.TextHAlign = HAlign.Right;
            hourTextElement.TextVAlign = VAlign.Middle;

            base.ChildElements.Add( hourTextElement );
        }

        #endregion // PositionChildElements

        #region FirstTimeSlot

        /// <summary>
        /// Gets the first TimeSlot instance in the descriptor
        /// </summary>
        public TimeSlot FirstTimeSlot
        {
            get
            {
                // An index past the end of the TimeSlots collection is rejected with an
                // ArgumentException; negative indexes reach the collection indexer unchecked.
                if ( firstTimeSlotIndex > this.DayView.TimeSlots.Count - 1 )
                    throw new ArgumentException();
                return this.DayView.TimeSlots[firstTimeSlotIndex];
            }
        }

        #endregion // FirstTimeSlot

        #region DrawBackColor, DrawForeground

		//	Do not draw the backcolor; it has no appearance properties.
		//
        protected override void DrawBackColor( ref UIElementDrawParams drawParams )
        {
			// leave blank
		}

        /// <summary>
        /// Overriden DrawForeground that draws lines between time slots
        /// </summary>
        /// <param name="drawParams"></param>
        protected override void DrawForeground( ref UIElementDrawParams drawParams )
        {
            // Get a pen for drawing
            Pen p = drawParams.GetPen( DrawCache.PenType.Standard, SystemColors.ControlDark );
            // A full-width line always marks the top edge of the descriptor.
            drawParams.Graphics.DrawLine( p, 
                new Point( RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, RectInsideBorders.Y ),
                new Point( RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, RectInsideBorders.Y ) );

            for ( int i = 0; i < this.DayView.TimeSlotsPerDescriptor; i++ )
            {
                // For slot i the top edge sits i slot heights below the descriptor top, e.g. with
                // 30 pixel slots slot 2 starts 60 pixels down.
                int y = RectInsideBorders.Y + i * this.DayView.TimeSlotHeight;

                // Draw a full line where the time slot starts at the top of the descriptor area.
                if ( y == ((TimeSlotDescriptorAreaUIElement)ControlElement.GetDescendant( typeof( TimeSlotDescriptorAreaUIElement ) )).Rect.Top )
                    drawParams.Graphics.DrawLine( p, 
                        new Point( RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, y ),
                        new Point( RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, y ) );

                // The last slot gets no short divider because the next descriptor's top line
                // already separates it.
                if ( i != this.DayView.TimeSlotsPerDescriptor-1 )
                    drawParams.Graphics.DrawLine( p, 
                        new Point( RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength, RectInsideBorders.Y + ( i+1 ) * this.DayView.TimeSlotHeight ),
                        new Point( RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, RectInsideBorders.Y + (i+1) * this.DayView.TimeSlotHeight ) );
            }

            // If this is the last descriptor, draw the extra bottom line
            if ( isLastDescriptor )
                drawParams.Graphics.DrawLine( p, 
                    new Point( RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, RectInsideBorders.Bottom ),
                    new Point( RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, RectInsideBorders.Bottom ) );
        }

        #endregion // DrawBackColor, DrawForeground

        #region OnDoubleClick

        /// <summary>
        /// Called when the user double clicks on the element.  If the left mouse button was used
        /// and the automatic appointment dialog is enabled, the dialog is displayed for the nearest time slot.
        /// </summary>
        /// <param name="adjustableArea">If true then the click occured in a border/region that is adjustable (ie. its a splitter)</param>
        protected override void OnDoubleClick( bool adjustableArea )
        {
            base.OnDoubleClick(adjustableArea);

            // Only a left-button double-click opens the dialog; the button is remembered in
            // OnMouseDown because OnDoubleClick gets no mouse arguments.
            if ( this.DayView.AutoAppointmentDialog && this.lastMouseDownButton == MouseButtons.Left )
            {
                // Any in-place appointment edit is finished before the dialog opens.
                this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );

                Point p = this.DayView.PointToClient( Cursor.Position );
                // The descriptor is not itself a time slot, so the slot nearest the cursor decides
                // which time the new appointment starts at.
                TimeSlotUIElement t = this.DayView.TimeSlotNearestPoint( p, false );

                if ( t != null )
                    this.DayView.DisplayAppointmentDialog( false, t.StartDateTime );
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

        #region SelectableItem

		/// <summary>
		/// Returns the element's selectable item
		/// </summary>
        public override Infragistics.Shared.ISelectableItem SelectableItem
        {
            get
            {
                // Selecting the descriptor selects the time slot nearest the cursor; null is
                // returned when no slot is found.
                Point pt = this.DayView.PointToClient( Cursor.Position );
                TimeSlotUIElement tsElem = this.DayView.TimeSlotNearestPoint(pt, false);
                
				if (tsElem != null)
                    return tsElem.SelectableItem;

                return null;
            }
		}

		#endregion	//	SelectableItem

		#region Public members	

        #region DayView

        /// <summary>
        /// Gets the dayview
        /// </summary>
        internal UltraDayView DayView
        {
            get { return (UltraDayView)base.Control; }
        }

        #endregion // DayView

        #region FirstTimeSlotIndex

        /// <summary>
        /// Gets or sets the first TimeSlot index described by this item
        /// </summary>
        internal int FirstTimeSlotIndex
        {
            get
            {
                return firstTimeSlotIndex;
            }
            set
            {
                firstTimeSlotIndex = value;
            }
        }

        #endregion // FirstTimeSlotIndex	

        #region FirstVisibleTimeSlotIndex

		/// <summary>
        /// Gets or sets the first visible TimeSlot index described by this item
        /// </summary>
        internal int FirstVisibleTimeSlotIndex
        {
            get
            {
                return firstVisibleTimeSlotIndex;
            }
            set
            {
                firstVisibleTimeSlotIndex = value;
            }
        }

        #endregion // FirstVisibleTimeSlotIndex	

        #region IsFirstDescriptor

		/// <summary>
        /// Flag that indicates whether this descriptor is the first
        /// </summary>
        internal bool IsFirstDescriptor
        {
            get
            {
                return isFirstDescriptor;
            }
            set
            {
                isFirstDescriptor = value;
            }
        }

        #endregion // IsFirstDescriptor	

        #region IsFirstCompletelyVisibleDescriptor

		/// <summary>
        /// Flag that indicates whether this descriptor is complete
        /// visible on the screen.
        /// </summary>
        internal bool IsFirstCompletelyVisibleDescriptor
        {
            get
            {
                return isFirstCompletelyVisibleDescriptor;
            }
            set
            {
                isFirstCompletelyVisibleDescriptor = value;
            }
        }

        #endregion // IsFirstCompletelyVisibleDescriptor	

		#region IsLastDescriptor

		/// <summary>
        /// Flag that indicates whether this descriptor is the last
        /// </summary>
        internal bool IsLastDescriptor
        {
            get
            {
                return isLastDescriptor;
            }
            set
            {
                isLastDescriptor = value;
            }
        }

        #endregion // IsLastDescriptor	

        #endregion // Public members

        #region Private members	

        #region HourPattern

        /// <summary>
        /// Gets the hours time pattern
        /// </summary>
        private static string HourPattern
        {
            get
            {
                // The regex is built lazily once and shared by all instances.
                if ( null == TimeSlotDescriptorUIElement.regex )
                    TimeSlotDescriptorUIElement.regex = new Regex( @"(h+|H+)", RegexOptions.Compiled );

                // take the hour part of the current long time pattern
                Match m = TimeSlotDescriptorUIElement.regex.Match( DateTimeFormatInfo.CurrentInfo.LongTimePattern );
                // Falls back to a 12 hour "h " pattern when the long time pattern has no hour
                // part.
                if ( !m.Success )
                    return "h ";
                // A one-letter pattern gets a trailing space, since a lone "h" or "H" passed to
                // ToString is read as a standard format, not a custom one.
                if ( 1 == m.Captures[0].Length )
                    return m.Captures[0].Value + " ";
                return m.Captures[0].Value;
            }
        }

        #endregion // HourPattern	

        #region Is 24 Hour

        /// <summary>
        /// Gets a value indicating whether the hour pattern is 24 hour
        /// </summary>
        private static bool Is24Hour
        {
            get
            {
                string hPattern = HourPattern;
                // An upper-case H in the culture's hour pattern means 24 hour time.
                return null != hPattern && hPattern.IndexOf( 'H' ) >= 0;
            }
        }

        #endregion // Is 24 Hour	

        #endregion // Private members

        #endregion // Base class overrides
    }
    #endregion // TimeSlotDescriptorUIElement
}
