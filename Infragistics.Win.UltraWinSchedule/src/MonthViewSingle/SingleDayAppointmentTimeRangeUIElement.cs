/*
 * Lays out the time part at the left of a single-day appointment. The constructor sizes the
 * element from the parent appointment's inner rectangle. PositionChildElements rebuilds the
 * children on every layout pass. Depending on the control's time display style, the child is
 * either a text element holding the parent's time range string or one or two clock images for the
 * start and end times. The constructor's width and the clock placement both use the same rule for
 * showing the end clock, so the two must change together.
 */
namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinSchedule;


	/// <summary>
	///  Class representing a SingleDayAppoinntmentTimeRangeUIElement.
	/// </summary>
    
    public class SingleDayAppointmentTimeRangeUIElement : UIElement
	{

		/// <summary>
		/// Creates a new instance of a SingleDayAppoinntmentTimeRangeUIElement.
		/// </summary>	
		/// <param name="parent">Parent UIElement</param>
        public SingleDayAppointmentTimeRangeUIElement(UIElement parent )
			: base( parent )
		{
			// The control is cast to UltraMonthViewSingleBase and the parent to
			// SingleDayAppointmentUIElement, so creating this element under any other control or
			// parent throws InvalidCastException.
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			// Get the width of a the clocks.
			int clockSize = monthView.GetClockImageSizeConst();
			// Get padding in between clocks
			int padding = monthView.GetAppointmentPaddingConst();

			SingleDayAppointmentUIElement appointmentElement = (SingleDayAppointmentUIElement)this.Parent; 

			int rectWidth = 0;
			Size timeSize;
			if ( monthView.TimeDisplayStyle != TimeDisplayStyleEnum.Clock )
			{
				// For the text styles, the width is exactly the measured width of the parent's
				// time range string, with no padding added.
				timeSize = monthView.MeasureString( appointmentElement.GetTimeRangeDisplayString( false ), this.Parent );
				rectWidth = timeSize.Width;
			}
			else
			{
				if ( monthView.AppointmentEndTimeVisible )
				{
					Rectangle parentRect = appointmentElement.RectInsideBorders;
					// Room for two clocks is reserved only when the parent's inner width exceeds
					// four clock widths. For example, with clockSize 16 and padding 4, a width of
					// 70 gives 16*2+2 = 34, while a width of 60 gives 16+2 = 18.
					// AddChildUIElements uses the same threshold to decide whether to create the
					// end clock.
					if ( parentRect.Width > clockSize * 4 )
					{
						rectWidth = clockSize * 2 + padding / 2;
					}
					else
					{
						rectWidth = clockSize + padding / 2;
					}
				}
				else
				{
					rectWidth = clockSize + padding / 2;
				}
			}

			// The element starts at the parent's inner top-left corner and spans the parent's full
			// inner height. Only its width varies with the display style.
			Rectangle rectInsideBorders = appointmentElement.RectInsideBorders;
			this.Rect = new Rectangle( rectInsideBorders.Left, rectInsideBorders.Top, rectWidth, rectInsideBorders.Height);

		}

		/// <summary>
		/// Draw the background for this element.
		/// </summary>
        protected override void DrawBackColor( ref UIElementDrawParams drawParams )
        {
		
		}

		/// <summary>
		/// Accesses the <see cref="UIElementBorderStyle"/> used for this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{ 
				// No border is drawn, so the time area adds no lines inside the appointment's own
				// border.
				return UIElementBorderStyle.None;
			}

		}	

		/// <summary>
		/// Gets a value indicating whether the client area of child elements is clipped to the bounds of the element.
		/// </summary>
		protected override bool ClipChildren
		{
			get { 
		 
				// always clip, the child elements as these elements can be placed outside the
				// MonthAweekAreaUIElement
				return true; 
			}
		}

        /// <summary>
        /// Performs element-specific layout of child elements.
        /// </summary>
        protected override void PositionChildElements()
        {
            // Children are discarded and recreated on each layout rather than reused, so nothing
            // carries over between passes.
            if ( this.childElementsCollection != null )
                childElementsCollection.Clear();

            AddChildUIElements();
        }

		/// <summary>
		/// Gets the cursor to display for this element.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
				SingleDayAppointmentUIElement appointmentElement = (SingleDayAppointmentUIElement)this.Parent;
				AppearanceData appearance = new AppearanceData();	
				AppearancePropFlags requestedProps = AppearancePropFlags.Cursor;
				// Only the cursor is requested. If the appointment's appearance sets none, SizeAll
				// is returned.
				monthView.ResolveAppointmentAppearance( appointmentElement.Appointment, ref appearance, ref requestedProps );
				if ( appearance.Cursor != null )
				{
					return appearance.Cursor;
				}

				return Cursors.SizeAll;
			}
		}



        private void AddChildUIElements()
        {
            UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
			SingleDayAppointmentUIElement appointmentElement = (SingleDayAppointmentUIElement)this.Parent;
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags requestedProps = 0;
			// The appearance is resolved once here and drives the font, the text alignment and the
			// clock colors below.
			requestedProps = AppearancePropFlags.AllRender;

			monthView.ResolveAppointmentAppearance( appointmentElement.Appointment, 
                                                    ref appearance, 
                                                    ref requestedProps );    

			// Create the font.
			Font font = monthView.Font;
			// Only a font created from the appearance is held here, so the control's own font is
			// never disposed at the end.
			Font tmpFont = null; // just using this temporarily for dispose reasons

			if ( appearance.HasFontData )
			{
				tmpFont = appearance.CreateFont( font );
				if ( tmpFont != null ) 
					font = tmpFont;
			}

			if ( monthView.TimeDisplayStyle != TimeDisplayStyleEnum.Clock )
			{
				string timeRangeDisplayString = appointmentElement.GetTimeRangeDisplayString( false );
				TextUIElement timeRangeElement = new TextUIElement( this, timeRangeDisplayString );
			
				this.ChildElements.Add( timeRangeElement );

				monthView.MeasureString( timeRangeDisplayString, this.Parent );

				// The appearance's horizontal and vertical text alignment is converted to a
				// ContentAlignment to place the text.
				monthView.AlignTextUIElement( timeRangeElement, font, monthView.ConvertHAlignVAlignToContentAlignment( appearance.TextHAlign, appearance.TextVAlign ) );
			}
			else
			{
				// display the clock
				int clockSize = monthView.GetClockImageSizeConst();
				SingleDayAppointmentUIElement appointmentElement2 = (SingleDayAppointmentUIElement)this.Parent;
				Appointment appointment = appointmentElement2.Appointment;
				AppearanceData appearance2 = appearance;
				// A transparent back color on an unselected appointment is replaced with the
				// system window color for the clock image.
				if ( appearance.BackColor == Color.Transparent && !appointmentElement.Appointment.Selected )
					appearance2.BackColor = SystemColors.Window;
				ImageUIElement startClockImageUIElement = new ImageUIElement( this, Clock.GetClockImage( appointment.StartDateTime, appearance2 ) );
				this.ChildElements.Add( startClockImageUIElement );
				ImageUIElement endClockImageUIElement = null;
				if ( monthView.AppointmentEndTimeVisible )
				{
					Rectangle parentRect = appointmentElement2.RectInsideBorders;
					// Same four-clock-width rule as the constructor, so the end clock exists only
					// when its width was reserved.
					if ( parentRect.Width > clockSize * 4 )
					{
						if ( appearance.BackColor == Color.Transparent && !appointmentElement.Appointment.Selected )
							appearance2.BackColor = SystemColors.Window;
                        
                        endClockImageUIElement = new ImageUIElement( this, Clock.GetClockImage( appointment.EndDateTime, appearance2 ) );
						this.ChildElements.Add( endClockImageUIElement );
					}
				}

				// Start clock image is always first

				Rectangle rectSubject = this.RectInsideBorders;
				// The left edge is inset by half the padding, matching the half padding added to
				// the width in the constructor.
				int left = rectSubject.Left + monthView.GetAppointmentPaddingConst() / 2;
				Rectangle rectInsideBorders2 = this.RectInsideBorders;
				int top = rectInsideBorders2.Top;
				Rectangle rect2 = this.RectInsideBorders;
				// Both divisions are integer divisions done before Math.Ceiling. For height 21 and
				// clockSize 16, this gives 10 - 8 + 1 = 3, so the clock sits 3 pixels below the
				// top.
				int top2 = top + (int)(Math.Ceiling((double)(rect2.Height / 2)) - Math.Ceiling((double)(clockSize / 2))) + 1;

				startClockImageUIElement.Rect = new Rectangle( left, top2, clockSize, clockSize );
				// End clock image is always second
				if ( endClockImageUIElement != null )
				{
					Rectangle rect = startClockImageUIElement.Rect;
					// The end clock goes one pixel right of the start clock, at the same vertical
					// offset.
					endClockImageUIElement.Rect = new Rectangle( rect.Right + 1, top2, clockSize, clockSize );
				}
			}
            
			if ( tmpFont != null )
			{
				tmpFont.Dispose();
			}
        }
	}
}
