using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// UIElement for all day appointments.
	/// </summary>
    public class AllDayEventUIElement : UIElement
	{		
		#region Private Variables

		private int startDay;
		private int endDay;

		#endregion // Private Variables

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">Parent element. This shouldn't be null.</param>
		/// <param name="allDayEvent">The event represented by this element.</param>
		/// <param name="startDay">Index of the start visible day.</param>
		/// <param name="endDay">Index of the end visible day.</param>
		public AllDayEventUIElement( UIElement parent, object allDayEvent, int startDay, int endDay )
			: base( parent )
		{
			// Both indexes refer to VisibleDays and are read by BorderSides and
			// PositionChildElements, so they must stay within its range.
			this.startDay = startDay;
			this.endDay = endDay;
			this.PrimaryContext = allDayEvent;
		}

		#endregion // Constructors

		#region ClipChildren

		/// <summary>
		/// Returns/sets a boolean indicating whether child elements need to be clipped.
		/// </summary>
		protected override bool ClipChildren { get { return true; } }
		
		#endregion // ClipChildren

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
			this.DayView.ResolveAllDayEventAppearance( this.AllDayEvent, ref appearance,
				ref requestedProps );
		}

		#endregion // InitAppearance

		#region OnDoubleClick

		/// <summary>
		/// Called by the framework when the mouse has been double clicked.
		/// </summary>
		/// <param name="adjustableArea">Indicates whether the mouse was clicked on the adjustable area of the element.</param>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			base.OnDoubleClick( adjustableArea );

			// Show the appointment dialog for the appointment represented by this element.
			// 
			if ( this.IsAppointment && this.DayView.AutoAppointmentDialog )
			{
				this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );
				// Only appointments open a dialog; double-clicking a holiday does nothing beyond
				// base handling.
				this.DayView.CalendarInfo.DisplayAppointmentDialog( (Appointment)this.AllDayEvent );
			}
		}

		#endregion // OnDoubleClick

		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}

		#endregion // DayView

		#region BorderStyle

		/// <summary>
		/// Border style for this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.Solid; } }

		#endregion // BorderStyle

		#region BorderSides

		/// <summary>
		/// Border sides to draw.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// Top and bottom are always drawn; holidays get all four sides, appointments only
				// the sides whose ends are visible.
				Border3DSide sides = Border3DSide.Top | Border3DSide.Bottom;

				// For an appointment, only draw the left and right borders where the
				// appointment starts and ends within the visible days.
				//
				if ( this.IsAppointment )
				{
					Appointment appointment = (Appointment)this.AllDayEvent;

					if ( appointment.StartDateTime.Date == this.DayView.VisibleDays[ this.startDay ].Date )
					{
						sides |= Border3DSide.Left;
					}

					DateTime endDate = this.DayView.VisibleDays[ this.endDay ].Date;
					// An end exactly at midnight counts as ending on the previous day; e.g. an end
					// of 00:00 on the 5th closes a bar whose last visible day is the 4th.
					if ( appointment.EndDateTime.Date == endDate
						|| appointment.EndDateTime == appointment.EndDateTime.Date &&
						appointment.EndDateTime.AddDays( -1 ) == endDate
						)
					{
						sides |= Border3DSide.Right;
					}
				}
				else
				{
					sides = Border3DSide.All;
				}
				
				return sides;
			}
		}

		#endregion // BorderSides

		#region DrawForeground

		/// <summary>
		/// Draws foreground of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// Empty so text and reminder icon is not drawn by the base class.
		}

		#endregion // DrawForeground

		#region PositionChildElements

		/// <summary>
		/// Positions the child elements.
		/// </summary>
		protected override void PositionChildElements( )
		{
			bool isappointment = true;

			UIElementsCollection childElements = this.ChildElements;
			// Old children are kept aside so the text element can be recycled; clock, image and
			// reminder elements are always created new.
			this.childElementsCollection = null;

			AppearanceData appearance = new AppearanceData( );
			AppearancePropFlags flags = AppearancePropFlags.AllRender;
			// The appearance is resolved here so the image, colors and alignments can drive layout
			// before drawing.
			this.InitAppearance( ref appearance, ref flags );

			bool hasImage = null != appearance.Image && appearance.Image is Image;
			Image img = appearance.Image as Image;

			// Clock size is the lower of the available height or height of the image.
			//
			int clockSize = this.RectInsideBorders.Height - 1;
			if ( hasImage )
				clockSize = Math.Min( clockSize, img.Height );

			// Figure out the subject and the clock adjustments. Either from the appointment or the holiday.
			string subject = string.Empty;
			Appointment appointment = null;
			Holiday holiday = null;
			bool isreminder = false;
			bool adjustStart = false;
			bool adjustEnd = false;
			if ( this.IsAppointment )
			{
				appointment = (Appointment)this.AllDayEvent;
				// When appointments are exchanged between the month view calendar and the day view calendar,
				// we should not create an element corresponding to an appointment already in editing state.
				// This causes revert processing on AllDayeventsRemoved for appointment still in editing
				// state.
			    if (this.DayView.AppointmentInEdit(appointment))
			        return;
				

				// isappointment is always true here, so this tests whether the reminder is
				// enabled.
				isreminder = appointment.Reminder != null && appointment.Reminder.Enabled == isappointment;
				subject = appointment.Subject;

				// A clock icon is shown only for timed appointments, and the start clock only when
				// the start falls on the first visible day.
				adjustStart = !appointment.AllDayEvent && appointment.StartDateTime.Date == this.DayView.VisibleDays[ this.startDay ].Date;				
				// The dates here may always not work out. But that's fine, no biggie.
				// 
				if ( !appointment.AllDayEvent )
				{
					DateTime endDate = this.DayView.VisibleDays[ this.endDay ].Date;
					// Same midnight rule as BorderSides, so the end clock appears exactly when the
					// right border is drawn.
					adjustEnd = appointment.EndDateTime.Date == endDate
						|| appointment.EndDateTime == appointment.EndDateTime.Date &&
						appointment.EndDateTime.AddDays( -1 ) == endDate;
				}
			}
			else
			{
				holiday = (Holiday)this.AllDayEvent;
				subject = holiday.Name;
			}

			TextUIElement textElem = (TextUIElement)
                UIElement.ExtractExistingElement( childElements, typeof( TextUIElement ), true );
			
			if ( null == textElem )
			{
				textElem = new TextUIElement( this, subject );
			}
			else
			{
				textElem.Text = subject;

				// Reset the text alignment.
				//
				textElem.TextHAlign = Infragistics.Win.HAlign.Default;
                // Alignment is reset so a recycled text element does not keep alignment from its
                // previous layout.
                textElem.TextVAlign = Infragistics.Win.VAlign.Default;
			}

			// Size of the text.
			//
			Size textSize = this.DayView.MeasureString( appearance, null, subject + "xx" );

			// The available rectangle in the middle.
			//
			Rectangle midRect = this.RectInsideBorders;
			
			if ( adjustStart )
			{
				// The element that shows clock symbol indicating the start time.
				//
				ImageUIElement imageElem = new ImageUIElement( this,
					Clock.GetClockImage( appointment.StartDateTime, clockSize, appearance.BackColor, appearance.ForeColor ) );

				Rectangle clockRect = this.RectInsideBorders;
				clockRect.Width = clockSize;
				clockRect.Height = clockSize;
				clockRect.Y += 1;

				imageElem.Rect = clockRect;
				
				ChildElements.Add( imageElem );

				// Add to the left edge of middle rect.
				//
				midRect.X += clockSize;
				midRect.Width -= clockSize;
			}

			if ( adjustEnd )
			{
				// The element that shows clock symbol indicating the EndDateTime.
				//
				ImageUIElement imageElem = new ImageUIElement( this,
					Clock.GetClockImage( appointment.EndDateTime, clockSize, appearance.BackColor, appearance.ForeColor ) );

				Rectangle clockRect = this.RectInsideBorders;
				clockRect.X = this.RectInsideBorders.Right - clockSize;
				// The clamp keeps the end clock inside the element when the bar is narrower than
				// one clock.
				clockRect.X = Math.Max( this.RectInsideBorders.Left, clockRect.X );
				clockRect.Width = clockSize;
				clockRect.Height = clockSize;
				clockRect.Y += 1;

				imageElem.Rect = clockRect;
				
				ChildElements.Add( imageElem );

				// Subtract from the right edge of middle rect.
				//
				midRect.Width -= clockSize;
			}

			// If the AppearanceData is drawing an image, then accomodate that image
			// in the available middle rect.
			//
			if ( hasImage )
			{
				// Left and right images are laid out here, before the text; centered or default
				// images are placed later beside the text.
				bool imageToLeftOfText = appearance.ImageHAlign == HAlign.Left;
				bool imageToRightOfText = appearance.ImageHAlign == HAlign.Right;

				if ( imageToLeftOfText || imageToRightOfText )
				{
					ImageUIElement imageElem = new ImageUIElement( this, img );

					Rectangle imageRect = midRect;

					if ( appearance.ImageHAlign == HAlign.Left )
					{
						// Padding of 2.
						//
						imageRect.X += 2;
						imageRect.Width = img.Width;
						imageRect.Height = clockSize;

						midRect.X += imageRect.Width + 2;
						midRect.Width -= imageRect.Width + 2;
					}
					else
					{
						// Padding of 2.
						//
						imageRect.X = imageRect.Right - img.Width - 2;
						imageRect.Width = img.Width;
						imageRect.Height = clockSize;

						midRect.Width -= imageRect.Width + 2;
					}

					// Position the image at the requested alignment.
					//
					if ( imageRect.Height + 2 < midRect.Height )
					{
						switch ( appearance.ImageVAlign )
						{
							case VAlign.Top:
								imageRect.Y += 2;
								break;
							case VAlign.Middle:
							case VAlign.Default:
								imageRect.Y += ( midRect.Height - imageRect.Height ) / 2;
								break;
							case VAlign.Bottom:
								imageRect.Y = midRect.Bottom - imageRect.Height - 2;
								break;
						}
					}

                    imageElem.Rect = imageRect;

					ChildElements.Add( imageElem );
				}
			}
			
			// Accomodate for the text and reminder symbol in the available mid rect.
			//
			int minTextWidth = textSize.Width;

			// If this event has reminder enabled and visible, then accomodate for the
			// reminder symbol.
			//
			if ( isreminder )
				minTextWidth += clockSize + 2;

			// If the AppearanceData is drawing the image that's centered with the text,
			// then accomodate for it.
			//
			if ( hasImage )
			{
				if ( appearance.ImageHAlign == HAlign.Center || appearance.ImageHAlign == HAlign.Default )
				{
					minTextWidth += img.Width + 2;
				}
			}

			// Adjust the text rectangle alignment.
			//
			if ( appearance.TextHAlign != HAlign.Left )
			{
				// When the content is wider than the available space it stays left-aligned and
				// fills midRect.
				if ( minTextWidth < midRect.Width )
				{
					// Right, center, default
					//
					if ( appearance.TextHAlign == HAlign.Right )
					{
						midRect.X = midRect.Right - minTextWidth;
					}
					else
					{
						// Center and Default share this branch; e.g. space 100 and content 60
						// start the content 20 pixels in.
						midRect.X += ( midRect.Width - minTextWidth ) / 2;
					}

					// Adjust the width of the mid rect to the actual size of the text and
					// the reminder symbol.
					//
					midRect.Width = minTextWidth;
				}
			}

			if ( hasImage )
			{
				// Center, default
				//
				if ( appearance.ImageHAlign == HAlign.Center || appearance.ImageHAlign == HAlign.Default )
				{
					ImageUIElement imageElem = new ImageUIElement( this, img );

					Rectangle imageRect = midRect;
					imageRect.Width = img.Width;
					imageRect.Height = clockSize;

					// Position the image at the requested alignment.
					//
					if ( imageRect.Height + 2 < midRect.Height )
					{
						switch ( appearance.ImageVAlign )
						{
							case VAlign.Top:
								imageRect.Y += 2;
								break;
							case VAlign.Middle:
							case VAlign.Default:
								imageRect.Y += ( midRect.Height - imageRect.Height ) / 2;
								break;
							case VAlign.Bottom:
								imageRect.Y = midRect.Bottom - imageRect.Height - 2;
								break;
						}
					}

					imageElem.Rect = imageRect;

					// Adjust for the image and add space in between.
					//
					midRect.X += imageRect.Width + 2;
					midRect.Width -= imageRect.Width + 2;

					ChildElements.Add( imageElem );
				}
			}

			// If the event has reminder enabled, then adjust for the reminder symbol
			//
			if ( isreminder )
			{
				ImageUIElement imageElem = new ImageUIElement( this, this.DayView.ReminderImage );

				Rectangle symbolRect = midRect;

				// The symbol is square at clockSize width, and the extra height keeps its lower
				// part from being cut off.
				symbolRect.Width = clockSize;

				// Center the reminder symbol in the parent element.
				//
				symbolRect.Y += ( symbolRect.Height - clockSize ) / 2;
				// Give it enough height for the exclamation mark.
				//
				symbolRect.Height += clockSize;

				imageElem.Rect = symbolRect;

				// Adjust for the reminder symbol and add space in between.
				//
				midRect.X += symbolRect.Width + 2;
				midRect.Width -= symbolRect.Width + 2;

				ChildElements.Add( imageElem );
			}

			Rectangle textRect = midRect;
			textElem.Rect = textRect;

			ChildElements.Add( textElem );
		}

		#endregion // PositionChildElements

		#region AllDayEvent

        /// <summary>
        /// Gets the AllDayEvent. 
        /// </summary>
        public object AllDayEventPublic
		{
			get
			{
				return this.PrimaryContext;
			}
		}

        /// <summary>
        /// Gets/sets the AllDayEvent.
        /// </summary>
        internal object AllDayEvent
		{
			get
			{
				return this.PrimaryContext;
			}
			set
			{
				this.PrimaryContext = value;
			}
		}

		#endregion // AllDayEvent

		#region StartDay

        /// <summary>
        /// Gets the index of the visible day of the element's start day.
        /// </summary>
        public int StartDayPublic
		{
			get
			{
				return this.startDay;
			}
		}

        /// <summary>
        /// Gets/sets the index of the visible day of the element's start day.
        /// </summary>
        internal int StartDay
		{
			get
			{
				return this.startDay;
			}
			set
			{
				this.startDay = value;
			}
		}
		
		#endregion // StartDay

		#region EndDay

        /// <summary>
        /// Gets the index of the visible day of the element's end day.
        /// </summary>
        public int EndDayPublic
		{
			get
			{
				return this.endDay;
			}
		}

        /// <summary>
        /// Gets/sets the index of the visible day of the element's end day.
        /// </summary>
        internal int EndDay
		{
			get
			{
				return this.endDay;
			}
			set
			{
				this.endDay = value;
			}
		}

		#endregion // EndDay

		#region InPlaceEditorBounds

		/// <summary>
		/// Returns the rectangle considered to be the active editing area of the in-place appointment editor.
		/// </summary>
		internal Rectangle InPlaceEditorBounds
		{
			get
			{
				// These offsets inset the editor 3 pixels on the left and 1 on top, and shrink it
				// by the same amounts.
				Point location = this.InPlaceEditorLocation;
				Size sz = this.InPlaceEditorSize;
				return new Rectangle( location.X, location.Y, sz.Width, sz.Height );
			}
		}

		#endregion // InPlaceEditorBounds

		#region InPlaceEditorLocation

		/// <summary>
		/// Defines the location of the editor.
		/// </summary>
		internal Point InPlaceEditorLocation
		{
			get
			{
				Rectangle elementrect = this.RectInsideBorders;
				int offsetleft = 3;
				int offsettop = 1;
				return new Point( elementrect.Left + offsetleft, elementrect.Y + offsettop );
			}
		}

		#endregion // InPlaceEditorLocation

		#region InPlaceEditorSize

		/// <summary>
		/// Defines the size of the editor as it should appear in the grid in the in-cell
		/// editing environment.
		/// </summary>
		internal Size InPlaceEditorSize
		{
			get
			{
				Rectangle elementrect = this.RectInsideBorders;
				int offsetwidth = 3;
				int offsetheight = 1;
				return new Size( elementrect.Width - offsetwidth, elementrect.Height - offsetheight );
			}
		}

		#endregion // InPlaceEditorSize

		#region IsAppointment

        /// <summary>
        /// Returns true if the underlaying event is an appointment.
        /// </summary>
		public bool IsAppointment
		{
			get
			{
				return this.AllDayEvent is Appointment;
			}
		}

		#endregion // IsAppointment

		#region IsHoliday

		internal bool IsHoliday
		{
			get
			{
				// Holiday is matched by its exact type, while IsAppointment also accepts derived
				// types.
				return this.AllDayEvent.GetType( ) == typeof( Holiday );
			}
		}

		#endregion // IsHoliday

		#region Font Constants

		internal static readonly string FONT_NAME = "Tahoma";
		internal static readonly int FONT_SIZE = 8;
		internal static readonly DefaultableBoolean FONT_BOLD = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_ITALIC = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_UNDERLINE = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_STRIKEOUT = DefaultableBoolean.False;

		#endregion // Font Constants
	}
}
