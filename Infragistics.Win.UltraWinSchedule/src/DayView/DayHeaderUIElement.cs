using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// The UI element that displays a header for Visible days.
	/// </summary>
	public class DayHeaderUIElement : UIElement
	{

		private int visibleDayIndex;	
		private MouseButtons lastMouseDownButton = MouseButtons.None;

		/// <summary>
		/// Default header font values, read by other code through internal access.
		/// </summary>
		internal static readonly string FONT_NAME		= "Tahoma";
		internal static readonly int FONT_SIZE			= 8;
		internal static readonly DefaultableBoolean FONT_BOLD		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_ITALIC		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_UNDERLINE	= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_STRIKEOUT	= DefaultableBoolean.False;

		// ctor
		/// <summary>
		/// ctor. All other arguments being equal, this should have just as
		/// low a chance of being called directly as
		/// MonthDayHeaderUIElement or DayUIElement (which is to say very
		/// low), since all of those elements are produced and managed by
		/// DayView and its subordinates. Use this ctor for testing
		/// purposes only.
		/// </summary>
		/// <param name="parent">The parent UIElement for this element.
		/// Should ordinarily be the DayHeaderAreaUIElement.</param>
		/// <param name="visibleDayIndex">The index of the Visible Day
		/// within the DayView that this element represents.</param>
		public DayHeaderUIElement( UIElement parent, int visibleDayIndex ) : base( parent )
		{
			this.visibleDayIndex = visibleDayIndex;
			// The element's context is the VisibleDay it shows. Setting it here throws if
			// visibleDayIndex is outside VisibleDays.
			this.PrimaryContext = this.DayView.VisibleDays[ visibleDayIndex ];
		}

		#region Draw Stubs

		// drawing portions
		/// <summary>
		/// Draws the element's forground
		/// </summary>
		/// <param name="drawParams">The parameter object that contains info used for drawing</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams ) { /* noop */ }

		/// <summary>
		/// Draws the background color of the element
		/// </summary>
		/// <param name="drawParams">The parameter object that contains info used for drawing</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams ) { /* noop */ }

		/// <summary>
		/// Sets the default appearance (based on DayView_MonthDayHeaders) but allows appearances
		/// in the resolution order to overwrite the defaults
		/// </summary>
		/// <param name="appearance">The appearance to initialize</param>
		/// <param name="requestedProps">The properties to lookup</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			DayView.ResolveDayHeaderAppearance( ref appearance, ref requestedProps );

			base.InitAppearance( ref appearance, ref requestedProps );
		}

		#endregion Draw Stubs
		#region User Interaction

		/// <summary>
		/// Called when this element is double-clicked.
		/// </summary>
		/// <param name="adjustableArea">Indicates whether the double-click app+point is in the 
		/// adjustable area or not.</param>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			base.OnDoubleClick( adjustableArea );

			// The dialog only opens for a left-button double-click. The button comes from the most
			// recent OnMouseDown, which is why that method records it.
			if ( DayView.AutoAppointmentDialog == true && this.lastMouseDownButton == MouseButtons.Left )
			{
				// Any in-place appointment edit is ended before the dialog opens for this header's
				// date.
				DayView.InPlaceApptEditManager.EndCurrentEdit( true );

				DayView.DisplayAppointmentDialog( true, DayView.VisibleDays[ VisibleDayIndex ].Date );
			}
		}

		/// <summary>
		/// Called when the left mouse button is pressed while the mouse is over the element. Used to respond to taps.
		/// </summary>
		/// <param name="e">Event's args</param>
		/// <param name="adjustableArea">Indicates whether the double-click app+point is in the 
		/// adjustable area or not.</param>
		/// <param name="captureMouseForElement">Should UltraWinSchedule capture the mouse for this element?</param>
		/// <returns>True means break form any further processing of the event that calls this.</returns>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			bool retVal = base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			// The button is recorded after the base handler runs and does not change the handler's
			// return value.
			lastMouseDownButton = e.Button;	

			return retVal;
		}


		#endregion

		#region Child Elements
		/// <summary>
		/// Creates the appropriate child elements for the DayUIElement.
		/// </summary>
		protected override void PositionChildElements()
		{
			int unavailableSpace = 0;

			// we are going to reuse these elements, if we can.
			UIElementsCollection oldElements	= this.ChildElements;

			// make sure we don't overwrite the above.
			childElementsCollection				= null;

			// Get the header appearance.
			AppearanceData appearanceData		= new AppearanceData();
			// The full render set is requested because both the image and the text alignment
			// settings are read below.
			AppearancePropFlags requestedProps	= AppearancePropFlags.AllRender;
			InitAppearance( ref appearanceData, ref requestedProps );

			// Determine if there is any image.
			bool imgNotNull						= (appearanceData.Image != null) && (appearanceData.Image is Image);
			Image img							= appearanceData.Image as Image;

			// Calculate the Text Area.
			int availableSpace					= DayView.GetVisibleDayWidth( 0 );	// it's assumed that all the visible columns have the same width.
			// With no image, imgSpace still holds a value, but it is only read when there is an
			// image.
			int imgSpace						= this.RectInsideBorders.Height-1;	// the entire height of the header is available for the image.

			if ( imgNotNull )
			{
				// Calculate the available space for just the text.
				availableSpace					-= img.Width + 4;		// two pixel margins on either side.
				// An image shorter than the header keeps its own height, and a taller one is
				// clipped to the header. Example: a 16-pixel image in a 21-pixel-high interior
				// gives imgSpace 16.
				imgSpace						= Math.Min( imgSpace, img.Height );
			}

			// The format is chosen after the image's width is taken off, so the date text and the
			// image share the column.
			string dayHeaderFormat				= GetDayHeaderFormat(availableSpace, appearanceData);

			TextUIElement textElement			= (TextUIElement) UIElement.ExtractExistingElement( oldElements, typeof( TextUIElement ), true );
			if ( textElement == null )
				textElement						= new TextUIElement( this, "foo" );
			else
			{
				// A reused text element has its alignment reset to defaults so settings from an
				// earlier layout do not carry over.
				textElement.TextHAlign			= HAlign.Default;
				textElement.TextVAlign			= VAlign.Default;
			}

			Rectangle inside					= this.RectInsideBorders;
			Rectangle availableRect				= inside;
			// We need to know if we are going to need text yet.  No need to render text
			// if the image occupies the entire area.  If we are going to need it, we need
			// to position the image (or part of it) first.
			if ( imgNotNull )
			{
				HAlign imgHAlign				= appearanceData.ImageHAlign;
				VAlign imgVAlign				= appearanceData.ImageVAlign;
				// Left- and right-aligned images are placed before the text is measured, because
				// they shrink the text rectangle. Centered images are placed later, beside the
				// text.
				if ( ( imgHAlign == HAlign.Left ) || ( imgHAlign == HAlign.Right ) )
				{
					ImageUIElement imgElement	= new ImageUIElement( this, img );
					Rectangle desired			= inside;
					if ( imgHAlign == HAlign.Left )
					{
						desired.X			   += 2;
						desired.Width			= img.Width;
						desired.Height			= imgSpace;
						// A left image takes its width plus 2 pixels of margin from the text area.
						// Example: a 16-pixel image moves the text 18 pixels right.
						availableRect.X		   += desired.Width + 2;
						availableRect.Width	   -= desired.Width + 2;
					}
					else	// imgHAlign == HAlign.Right
					{
						desired.X				= desired.Right - img.Width - 2;
						desired.Width			= img.Width;
						desired.Height			= imgSpace;
						// The right-side inset is 2 pixels in flat mode and 4 otherwise, matching
						// the heavier etched border.
						unavailableSpace		= DayView.FlatMode == true ? 2 : 4;
						desired.X				-= unavailableSpace;
						availableRect.Width	   -= desired.Width + 2;
					}
					// make sure the image is aligned according to request.
					if ( desired.Height < inside.Height )
					{
						switch( imgVAlign )
						{
							case VAlign.Top:
								desired.Y	   += 2;
								break;
							case VAlign.Bottom:
								desired.Y		= inside.Bottom - desired.Height - 3;
								break;
							default:	// center
								desired.Y	   += ( inside.Height - desired.Height ) / 2;
								break;
						}
					}
					imgElement.Rect				= desired;
					this.ChildElements.Add( imgElement );
				}
			}

			Size textSize						= Size.Empty;

			// Based on the CurrentFormat, we compute the size requirement for the text.
			if ("d".Equals(dayHeaderFormat))
				textSize						= this.DayView.MeasureString( appearanceData, null, DayView.VisibleDays[ VisibleDayIndex ].Date.ToString( "%d" ) + "x" );	// the 'x' is a margin for the size calculation function.
			else
				textSize						= this.DayView.MeasureString( appearanceData, null, DayView.VisibleDays[ VisibleDayIndex ].Date.ToString( dayHeaderFormat ) + "x" );	// the 'x' is a margin for the size calculation function.
			
			int textWidth						= textSize.Width;

			if ( imgNotNull )
			{
				HAlign imgHAlign				= appearanceData.ImageHAlign;
				// A centered image is drawn beside the text, so its width plus margins counts
				// toward the width being centered.
				if ( ( imgHAlign == HAlign.Center ) || ( imgHAlign == HAlign.Default ) )
					textWidth					+= img.Width + 4;
			}

			// Do all work required by the available text area.
			if ( ( appearanceData.TextHAlign != HAlign.Left ) && ( textWidth < availableRect.Width ) )
			{
				if ( appearanceData.TextHAlign == HAlign.Right )
				{
					// Right-aligned text is measured back from the right edge, then inset 2 pixels
					// in flat mode or 4 otherwise.
					availableRect.X				= availableRect.Right - textWidth;
					unavailableSpace			= DayView.FlatMode == true ? 2 : 4;
					availableRect.X				-= unavailableSpace;
				}
				else
					availableRect.X				+= (availableRect.Width - textWidth) / 2;

				// Narrowing to textWidth, which already includes any centered image, lets the
				// image and text below be centered as one group.
				availableRect.Width				= textWidth;
			}

			if ( imgNotNull )
			{
				HAlign imgHAlign				= appearanceData.ImageHAlign;
				VAlign imgVAlign				= appearanceData.ImageVAlign;
				// A centered image takes the left part of the centered group, and the text is
				// moved past it with a 4-pixel gap.
				if ( ( imgHAlign == HAlign.Center ) || ( imgHAlign == HAlign.Default ) )
				{
					ImageUIElement imgElement	= new ImageUIElement( this, img );
					Rectangle desired			= availableRect;
					desired.X				   += 2;
					desired.Width				= img.Width;
					desired.Height				= imgSpace;
					// make sure the image is aligned according to request.
					if ( desired.Height + 2 < availableRect.Height )
					{
						switch( imgVAlign )
						{
							case VAlign.Top:
								desired.Y	   += 2;
								break;
							case VAlign.Bottom:
								desired.Y		= availableRect.Bottom - desired.Height - 3;
								break;
							default:	// center
								desired.Y	   += ( availableRect.Height - desired.Height ) / 2;
								break;
						}
					}
					imgElement.Rect				= desired;
					this.ChildElements.Add( imgElement );
					availableRect.X			   += desired.Width + 4;
					availableRect.Width		   -= desired.Width + 4;
				}
			}

			textElement.Rect					= availableRect;
			// The text comes from the same format that was chosen for the width, so the header
			// shows the longest variant that fitted.
			textElement.Text					= DayView.VisibleDays[ VisibleDayIndex ].Date.ToString( dayHeaderFormat );
			this.ChildElements.Add( textElement );
		}

		#endregion Child Elements

		/// <summary>
		/// Tries formats from longest to shortest: full long date, abbreviated month, abbreviated
		/// month and day, then day without month. Returns the first one that fits every visible
		/// day, with the year removed in each case.
		/// </summary>
		internal string GetDayHeaderFormat(int availableSpace, AppearanceData appearanceData)
		{
			bool resetFormat = false;
			Graphics graphics = DrawUtility.CreateReferenceGraphics( this.DayView );
			Font font = appearanceData.CreateFont( this.DayView.Font );
			bool fontCreated = false;
			// A font created from the appearance is disposed here. The control's own font is
			// borrowed and must not be disposed.
			if (font == null) { font = this.DayView.Font; }
			else { fontCreated = true; }
			try
			{
				string format;
				string str;
				// Index 4 and above are never reached, so the default case does not run. When
				// nothing fits, the code after the loop supplies the short date pattern.
				for (int i = 0; i < 4; i++)
				{
					resetFormat = false;

					switch (i)
					{
						case 0:
							// start at long format and shorten until we find a match the fits
							format = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

							// strip off the year
							UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
							UltraScheduleControlBase.CleanFormatString(ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							break;

						case 1:
							// Long format w/ abbreviated month names
							format = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
							// strip off the year
							UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
							UltraScheduleControlBase.CleanFormatString(ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							// convert the long month to a medium
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("MMMM", "MMM", ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							break;

						case 2:
							// Long format w/ abbreviated month and day names
							format = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
							// strip off the year
							UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
							UltraScheduleControlBase.CleanFormatString(ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							// convert the long month to a medium
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("MMMM", "MMM", ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							// convert the long day to a medium
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("dddd", "ddd", ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							break;

						case 3:
							// day
							format = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
							// strip off the year
							UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
							UltraScheduleControlBase.CleanFormatString(ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							// convert the long month to nothing
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("M", String.Empty, ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							// convert the long day to a medium
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("dddd", "ddd", ref format);
							// When only the day number remains, a lone "d" would be read as the
							// standard short date pattern, so it is widened to "dd".
							if ( "d".Equals(format) )
								format = "dd";
							// hack for full date numbers
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString(",", String.Empty, ref format);
							// two adjacent spaces appear at the end of the string if the month was replaced above
							UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("  ", " ", ref format); 
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							break;

						default:
							// start at short format and lengthen until we find a match that doesn't fit
							format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
							// strip off the year
							UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
							UltraScheduleControlBase.CleanFormatString(ref format);
							UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
							break;
					}
					// verify the format for all of the visible columns
					// performance hit, but there's not much we can do about it or
					// we end up with pieces showing in the visible columns that didn't fit.
					string dayFormat = format;
					for (int j = 0; j < this.DayView.VisibleDays.Count; ++j)
					{
						// The names are applied to a copy for measuring. The format for this header's
						// day is only rewritten once the copy is known to fit.
						str = format; // A copy of format
						this.DayView.ApplyDayOfWeekDescriptionToFormatString(this.DayView.VisibleDays[j].Day.Date, ref str);
						this.DayView.ApplyMonthOfYearDescriptionToFormatString(this.DayView.VisibleDays[j].Day.Date, ref str);

						if (graphics.MeasureString(this.DayView.VisibleDays[j].Day.Date.ToString(str), font).ToSize().Width <= availableSpace)
						{
							if (j == this.VisibleDayIndex)
							{
								this.DayView.ApplyDayOfWeekDescriptionToFormatString(this.DayView.VisibleDays[j].Day.Date, ref dayFormat);
								this.DayView.ApplyMonthOfYearDescriptionToFormatString(this.DayView.VisibleDays[j].Day.Date, ref dayFormat);
							}
						}
						else
						{
							// the format didn't fit, so we'll try again
							resetFormat = true;
							break;
						}
					}

					// A format is accepted only when no visible day overflowed.
					if (resetFormat == false)
						return dayFormat;
				}
				// We're really hosed...just fall back on the short format
				format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
				UltraScheduleControlBase.StripYearPortionFromFormatString(ref format);
				UltraScheduleControlBase.CleanFormatString(ref format);
				UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref format);
				return format;
			}
			finally
			{
				// The reference graphics is always disposed, including on the early return with a
				// chosen format.
				graphics.Dispose();
				if (fontCreated == true)
					font.Dispose();
			}
		}

		internal void SetPrimaryContext( object context )
		{
			this.PrimaryContext = context;
		}

		/// <summary>
		/// Returns the VisibleDayIndex of the element.  Value is available even after the element has been disposed.
		/// </summary>
		public int PublicVisibleDayIndex
		{
			get
			{
				return this.visibleDayIndex;
			}
		}

		internal UltraDayView DayView { get { return (UltraDayView) Control; } }
		internal int VisibleDayIndex
		{
			get
			{
				return this.visibleDayIndex;
			}
			set
			{
				this.visibleDayIndex = value;

				// Changing the index also rebinds the context, so hit-testing and appearance
				// follow the new day. An out-of-range value throws.
				this.PrimaryContext = this.DayView.VisibleDays[ value ];
			}
		}

	}
}
