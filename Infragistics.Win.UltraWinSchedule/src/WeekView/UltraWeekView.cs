using System;
using System.Drawing;
using System.Globalization;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Infragistics.Win;
using Infragistics.Shared;
namespace Infragistics.Win.UltraWinSchedule.WeekView
{
    #region DayNumberUIElement Class
    /// <summary>
    /// Represents a UIElement that draws the day number or associated image for a given
    /// Day in a <see cref="UltraWeekView"/> control.
    /// </summary>
    /// <seealso cref="UltraWeekView"/>
    /// <seealso cref="Day"/>
    public class DayNumberUIElement : UIElement
    {
		private string displayString = "";

		/// <summary>
		/// Initializes a new <see cref="DayNumberUIElement"/>.
		/// </summary>
		/// <param name="parent">The <see cref="UIElement"/> that contains this <see cref="DayNumberUIElement"/></param>
		/// <param name="displayString">The string that will display the day number</param>
		public DayNumberUIElement( UIElement parent, string displayString ) : base( parent )
		{
			this.displayString = displayString;
		}

		/// <summary>
		/// Re-initializes the <see cref="DayNumberUIElement"/>.
		/// </summary>
		/// <param name="displayString">The string that will display the day number</param>
		internal void ReInitializeElement( string displayString )
		{
			this.displayString = displayString;
		}

		protected override void DrawImageBackground( ref UIElementDrawParams drawParams ) { }

        /// <summary>
        /// Overridden, draws background color if day is not selected
        /// </summary>
        /// <param name="drawParams"></param>
        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            // Comparing the day and header appearances only matters when the day is not selected;
            // a selected day always paints its header back color.
            UltraWeekView weekView = (UltraWeekView)this.Control;
            DayUIElement dayElement = (DayUIElement)this.Parent;

            // A selected date always paints the resolved header back color, so the appearance
            // comparison below is skipped.
            if (weekView.CalendarInfo.SelectedDateRanges.Exists(dayElement.Date))
            {
                base.DrawBackColor(ref drawParams);
                return;
            }

            // Get the day that contains the day header and day back color appearance
            // proeprties and compare them. If they are the same, we don't need to draw
            // the back color.
            // 
            AppearanceData dayAppearance = new AppearanceData();
            AppearanceData dayHeaderAppearance = new AppearanceData();
            // The same flag mask is requested for both resolves so that the two AppearanceData
            // results cover the same properties and can be compared with Equals.
            AppearancePropFlags dayPropFlags = (AppearancePropFlags)0x1C110001L;

            weekView.ResolveDayAppearance( dayElement.Date, ref dayAppearance, ref dayPropFlags );

            // The resolve call takes the flags by ref and may clear the ones it filled, so the
            // mask is reset before the header appearance is resolved.
            dayPropFlags = (AppearancePropFlags)0x1C110001L;
            weekView.ResolveDayHeaderAppearance( dayElement.Date, ref dayHeaderAppearance, ref dayPropFlags );

            // When the header would resolve to exactly the day's appearance, the parent day
            // element has already painted that color, so painting it again is skipped.
            if ( dayAppearance.Equals( dayHeaderAppearance ) )
                return;

            base.DrawBackColor( ref drawParams );
        }
        
        /// <summary>
        /// Overriden, shows focus rect if the day is Activated
        /// </summary>
        protected override bool DrawsFocusRect
        {
            get
            {
                UltraWeekView weekView = (UltraWeekView)this.Control;
                DayUIElement dayElement = (DayUIElement)this.Parent;

                Day activatedDay = null;
                // GetDay is called with false so that checking focus does not create a Day for a
                // date that has none; a null result means no focus rectangle.
                activatedDay = weekView.CalendarInfo.GetDay( dayElement.Date, false );

                if ( activatedDay != null && activatedDay.Activated )
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Overridden, gets/sets the border look for the element
        /// </summary>
        public override UIElementBorderStyle BorderStyle
        {
            get
            {
                UltraWeekView weekView = (UltraWeekView)this.Control;
                return weekView.GetResolvedBorderStyleDayHeader();
            }
        }

		/// <summary>
		/// Returns true to ensure that children are not drawn if they are not visible
		/// </summary>
		protected override bool ClipChildren { get { return true; } }

		/// <summary>
		/// Overridden, positions the child elements including the day image this UIElement has.
		/// </summary>
		protected override void PositionChildElements()
		{
			//Remove old child elements first.
			if ( childElementsCollection != null )
				childElementsCollection.Clear();

			// Children are rebuilt on every positioning pass, so the image and text elements
			// always reflect the current appearance and display string.
			this.AddChildUIElements();
		}

		private void AddChildUIElements()
		{
			UltraWeekView weekView = (UltraWeekView)this.Control;
            DayUIElement dayElement = (DayUIElement)this.Parent;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags requestedProps = 0;
			requestedProps = AppearancePropFlags.AllRenderAndCursor;

			this.InitAppearance( ref appearance, ref requestedProps );

			// first create the image ui element
			//
			ImageUIElement imageElement = null;
			// The image element is added only when the appearance explicitly sets an image;
			// otherwise the text takes the whole area inside the borders.
			if ( appearance.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appearance.Image;
				
				if ( image != null )
					imageElement = new ImageUIElement( this, image );				
				
				// The element is only added and aligned when the image resolves.
				if ( imageElement != null )
				{
					this.ChildElements.Add( imageElement );
					// Alignment runs after the element is added, so its Rect is known when the text
					// rectangle is computed below.
					weekView.AlignImageUIElement( imageElement, 
						weekView.ConvertHAlignVAlignToContentAlignment( appearance.ImageHAlign, 
						appearance.ImageVAlign ) );
				}
			}

			// The resolved font is only used to test for bold or italic; it is not assigned to the
			// text element.
			TextUIElement textElement = new TextUIElement(this, this.displayString);  
			Font font = weekView.Font;
			Font resolvedFont = null;

			if (appearance.HasFontData)
			{
				resolvedFont = appearance.CreateFont(font);

				if (null != resolvedFont)
					font = resolvedFont;
			}
				
			// Don't set the font - let the text element pull it from the control

			if ( imageElement == null )				
			{
				// With no image the text fills the whole interior.
				textElement.Rect = this.RectInsideBorders;

                // When the font is bold or italic and the text is right aligned,
                // narrow the text rectangle by 5 pixels.
                if ((font.Bold || font.Italic) && appearance.TextHAlign == HAlign.Right)
				{
					// Bold or italic glyphs can overhang their measured width, so right-aligned
					// text is pulled 5 pixels in from the right edge; for a 100-pixel-wide
					// interior the text gets 95.
					textElement.Rect = new Rectangle(RectInsideBorders.Left - 0, RectInsideBorders.Top, RectInsideBorders.Width - 0 - 5, RectInsideBorders.Height );
				}
			} 
			else 
			{
			
				//the text rect will be positioned in the remaining area left from the
				//imgelement rectangle.

				int left = RectInsideBorders.Left;
				int top = RectInsideBorders.Top;
				int width = RectInsideBorders.Width;
				int height = RectInsideBorders.Height;


				// A left image pushes the text start right by its width; a right image only
				// narrows the text; any other alignment leaves the text under or over the image at
				// full width.
				if ( appearance.ImageHAlign == HAlign.Left )
				{
					left = left + imageElement.Rect.Width;
					width = width - imageElement.Rect.Width;
					
				}
				else if ( appearance.ImageHAlign == HAlign.Right )
					width = width - imageElement.Rect.Width; 

				textElement.Rect = new Rectangle( left, top, width, height);
			}
			

			
			this.ChildElements.Add(textElement);

			// CreateFont returns a new Font owned here, so it is disposed once its style flags
			// have been read.
			if ( resolvedFont != null )
				resolvedFont.Dispose();
		}


		/// <summary>
		/// Overriden. Initializes appearance from context. Resolves 
		/// default appearance based on weather the <see cref="Day"/> 
		/// is selected or not. Performs the last cleanup step.
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			DayUIElement dayElement = (DayUIElement)this.Parent;
            UltraWeekView weekView = (UltraWeekView)this.Control;

			// Selected days resolve the selected header appearance, so a selected header can
			// differ from the plain day header.
			if ( weekView.IsDaySelected( dayElement.Date ) )
				weekView.ResolveSelectedDayHeaderAppearance( dayElement.Date, ref appearance, ref requestedProps );
			else
				weekView.ResolveDayHeaderAppearance( dayElement.Date, ref appearance, ref requestedProps );
			
		}

		/// <summary>
		/// Overridden property; returns 3dside variable for the button
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// The day header draws only a bottom border, which separates it from the activity
				// area below.
				if ( this.BorderStyle == UIElementBorderStyle.None )
					return (Border3DSide) 0;
				else
					return Border3DSide.Bottom;
			}
		}
	}
    #endregion

    #region DayUIElement Class
    /// <summary>
    /// Represents a UI Element that draws an individual Day in a <see cref="UltraWeekView"/> control.
    /// </summary>
    /// <seealso cref="UltraWeekView"/>
    /// <seealso cref="Day"/>
    public partial class DayUIElement : UIElement
    {
		#region Private members

		private DateTime date;
		private Day day;
		private int row, col;
		private DaySizeAndPositionInfo position;
        private Rectangle activityArea;
        private bool moreActivityIndicatorVisible = false;
        private int defaultPadding = 3;
        private int interActivityPadding = 1;
        //0: do not pad horizontal
        //1: pad with default padding
        //2: pad with default padding * 2
        //3: pad with default padding * 3
        private int horizontalPadding = 1;

		#endregion //Private members

		#region Public members

		/// <summary>
		/// Returns the date this <see cref="DayUIElement"/> represents.
		/// </summary>
		public DateTime Date{ get{ return this.date; } }

		/// <summary>
		/// Returns the <see cref="Day"/> this <see cref="DayUIElement"/> represents.
		/// </summary>
		public Day Day
		{
			get
			{
				// The Day is created on first access (GetDay with true) and cached, so later calls
				// return the same instance.
				if ( this.day == null )
					this.day = ((UltraWeekView)Control).CalendarInfo.GetDay( date, true );

				return this.day;
			}
		}

		/// <summary>
		/// Returns a reference to the object of the requested type. Overridden, for the <see cref="Day"/> type.
		/// </summary>
		/// <param name="type"><see cref="System.Type"/> of the context required.</param>
		/// <param name="checkParentElements">Flag to indicate whether the parent element should be asked for the context.</param>
		/// <returns>The <see cref="Day"/> element that corresponds with this <see cref="DayUIElement"/>. If no <see cref="Day"/> can be found, null will be returned.</returns>
		public override object GetContext(Type type, bool checkParentElements) 
		{
			// Only the Day type is answered locally; other types go to the parent when
			// checkParentElements is set.
			if ( type == typeof(Day) )
				return this.Day;

			if ( checkParentElements && this.Parent != null )
				return this.Parent.GetContext(type);

			return null;
		}

		/// <summary>
		/// Determines if the search should continue to descendant elements. Overridden
		/// to stop the search on a particular element contains a context specified.
		/// </summary>
		/// <param name="type"><see cref="System.Type"/> of the context that is being searched for.</param>
		/// <param name="contexts">Collection of contexts that the element contains.</param>
		/// <returns>False to abort the search.</returns>
		protected override bool ContinueDescendantSearch(Type type, object[] contexts)
		{
			// there should always be a context if the caller is asking about valid elements
			if (contexts == null)
				return true;

			// The first DateTime or Day context decides the result; other context types are
			// ignored and the search continues.
			for ( int i = 0; i < contexts.Length; i++ )
			{
				// Only the date part is compared, so a DateTime context with a time still matches
				// this day.
				if ( contexts[i] is DateTime )
					return this.date.Date == ((DateTime)contexts[i]).Date;
				
				if ( contexts[i] is Day )
				{
					// If the Day has already been cached, it is compared by reference; otherwise
					// by date, so the lookup does not create a Day.
					if ( this.day != null )
						return this.day == contexts[i];
					else
						return ((Day)contexts[i]).Date == this.date.Date;
				}
			}

			return true;
		}

		/// <summary>
		/// On selection, returns the <see cref="Day"/> this element is bound to. 
		/// Overriden.
		/// </summary>
		public override ISelectableItem SelectableItem { get { return this.Day; } }

		/// <summary>
		/// Gets the sizing type of the <see cref="DayUIElement"/>. May be FullDay or HalfDay.
		/// </summary>
		internal DaySizeAndPositionInfo Position { get { return this.position; } }

		/// <summary>
		/// Returns the column that this ui element resides in
		/// </summary>
		internal int Column{ get{ return this.col; } }

		/// <summary>
		/// Returns the row that this ui element resides in
		/// </summary>
		internal int Row{ get{ return this.row; } }

        /// <summary>
        /// Returns/Sets true if this <see cref="DayUIElement"/> should draw a '+' thus denoting that its bound day object has contents (activities) that are too large to draw in the day.
        /// </summary>
        public bool MoreActivityIndicatorVisible
        {
            get { return this.moreActivityIndicatorVisible; }
            set { this.moreActivityIndicatorVisible = value; }
        }
		#endregion //Public members

		#region Overridden members

		/// <summary>
		/// Gets the border look for the <see cref="DayUIElement"/>
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				UltraWeekView ctrl = (UltraWeekView)this.Control;
				return ctrl.GetResolvedBorderStyleDay();
			}
		}

		/// <summary>
		/// Gets the 3dside variable for the <see cref="DayUIElement"/>
		/// </summary>
		public override Border3DSide BorderSides 
		{
			get
			{
				if ( this.BorderStyle == UIElementBorderStyle.None )
					return (Border3DSide)0;
				else
					return this.GetBorderSides();
			}
		}

		/// <summary>
		/// Returns true to ensure that children are not drawn if they are not visible
		/// </summary>
		protected override bool ClipChildren { get { return true; } }

		/// <summary>
		/// Overridden. Initializes appearance from context.
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			UltraWeekView weekView = (UltraWeekView)this.Control;

            weekView.ResolveDayAppearance( this.Date, ref appearance, ref requestedProps );
		}

		#endregion //Overridden members

		#region Private Members

		/// <summary>
		/// Gets a string of the current locales day format date string
		/// </summary>
		/// <returns></returns>
		private string GetDisplayString()
		{
            UltraWeekView weekView = (UltraWeekView)this.Control;
			string returnString = string.Empty;

			// Default picks the longest year-less format that fits the width; Full, Medium and
			// Short force one level regardless of width.
			if ( weekView.DayDisplayStyle == DayDisplayStyleEnum.Default )
			{
				String s = this.GetFormatString();

				// A bare "d" would be read by DateTime.ToString as the short date pattern, not the
				// day number, so the day is formatted directly.
				if ("d".Equals(s))
				{
					returnString = this.Date.Day.ToString();
				}
				else
				{
					returnString = this.Date.ToString( s );
				}

				return returnString;
			}
            else if ( weekView.DayDisplayStyle == DayDisplayStyleEnum.Full )
			{
				// Full, Medium and Short all start from the culture's long date pattern with the
				// year removed.
				string defaultLongDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

				// strip off the year
				//
				UltraScheduleControlBase.StripYearPortionFromFormatString(ref defaultLongDateFormat);

				// get rid of crud
				//
				UltraScheduleControlBase.CleanFormatString(ref defaultLongDateFormat);
				UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

				// get orriginal name
				weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
				weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);

				// Day is really a Date with an increased scope, so get its string
				//
				return this.Date.ToString(defaultLongDateFormat);
			}
            else if (weekView.DayDisplayStyle == DayDisplayStyleEnum.Medium)
            {
                // This is the origninal format
                //
                string defaultLongDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

                // strip off the year
                //
                UltraScheduleControlBase.StripYearPortionFromFormatString(ref defaultLongDateFormat);

                // get rid of crud
                //
                UltraScheduleControlBase.CleanFormatString(ref defaultLongDateFormat);
                // Literals are stripped after every replacement because removing a token can leave
                // separators dangling at either end.
                UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

                // We need to force the style to medium through the following replacements:
                // - replace the "MMMM" with "MMM"
                // - replace the "dddd" with "ddd"
                //
				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("MMMM", "MMM", ref defaultLongDateFormat);
                UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("dddd", "ddd", ref defaultLongDateFormat);
                UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
				
				weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
				weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
				
                // Day is really a Date with an increased scope, so get its string
                //
                return this.Date.ToString(defaultLongDateFormat);
            }
			else if ( weekView.DayDisplayStyle == DayDisplayStyleEnum.Short )
			{
				string defaultLongDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

				// strip off the year
				//
				UltraScheduleControlBase.StripYearPortionFromFormatString(ref defaultLongDateFormat);

				// get rid of crud
				//
				UltraScheduleControlBase.CleanFormatString(ref defaultLongDateFormat);
				
				// Short removes every month token, shortens day names, drops commas and collapses
				// double spaces left by the removals.
				UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

				// - when removing the year portion, the comma will have a literal too
				// - when using text month and day names, we should remove space chars
				// - when removing the year, day day name, and month name, we'll have
				//   2 sequential space chars 
				//
				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("M", string.Empty, ref defaultLongDateFormat);
                UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

                UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("dddd", "ddd", ref defaultLongDateFormat);
				UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

				UltraScheduleControlBase.ReplaceIfNotInsideLiteralString(",", string.Empty, ref defaultLongDateFormat);
                UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("  ", " ", ref defaultLongDateFormat);
 
				
				weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
				weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
				
                // Day is really a Date with an increased scope, so get its string
				return this.Date.ToString(defaultLongDateFormat);
			}

            // An unrecognized display style gives an empty heading.
            return returnString;
		}

        /// <summary>
        /// Returns the format string that will result in the most specific date format that will fit in the day element
        /// </summary>
        /// <returns>The format string that will result in the most specific date format that will fit in the day element</returns>
        private string GetFormatString()
        {            
            // The as-cast is not null-checked, so this must only run while the element belongs to
            // an UltraWeekView.
            UltraWeekView weekView = this.Control as UltraWeekView;

            // This is the origninal xxx, January 01, 2001 format
            string defaultLongDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;

            // strip off the year
            UltraScheduleControlBase.StripYearPortionFromFormatString(ref defaultLongDateFormat);

            string result = string.Empty;

            // get rid of crud
            UltraScheduleControlBase.CleanFormatString(ref defaultLongDateFormat);
            UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);

            // - when removing the year portion, the comma will have a literal too
            // - when using text month and day names, we should remove space chars
            // - when removing the year, day day name, and month name, we'll have
            //   2 sequential space chars 
            //
            UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
            // Custom day and month descriptions are applied to a copy only for measuring;
            // defaultLongDateFormat stays untouched so the next, shorter level can still be built
            // from it.
            result = defaultLongDateFormat;

            // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
            weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref result);
            weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref result);

            // Day is really a Date with an increased scope, so get its string
            string dayDateString = this.Date.ToString(result);

            // let's see if the format date string will fit
            //
            Size sz = weekView.MeasureString(dayDateString, this);

            // see if the size is okay
            int size = sz.Width + this.defaultPadding;
            // The text plus defaultPadding (3 pixels) must fit within the width inside the
            // borders; a 60-pixel string fits a 63-pixel interior but not a 62-pixel one.
            if (size <= this.RectInsideBorders.Width)
            {                 
                // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
                weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                return defaultLongDateFormat;
            }

            // if didn't fit, use the medium format
            UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("MMMM", "MMM", ref defaultLongDateFormat);
            // Medium level: full month names become abbreviations, then each candidate is measured
            // the same way as above.
            UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
            result = defaultLongDateFormat;

            // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
            weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref result);
            weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref result);

            // Day is really a Date with an increased scope, so get its string
            dayDateString = this.Date.ToString(result);

            // let's see if the format date string will fit
            //
            sz = weekView.MeasureString(dayDateString, this);

            // see if the size is okay
            size = sz.Width + this.defaultPadding;
            if (size <= this.RectInsideBorders.Width)
            {
                // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
                weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                return defaultLongDateFormat;
            }

            // if didn't fit, use the short format
            //
            UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("M", string.Empty, ref defaultLongDateFormat);
            // Short level: month tokens are removed entirely, then day names shortened, commas
            // dropped and doubled spaces collapsed.
            UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
            UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("dddd", "ddd", ref defaultLongDateFormat);
            UltraScheduleControlBase.StripLiteralsOffEndsOfDateFormatString(ref defaultLongDateFormat);
            UltraScheduleControlBase.ReplaceIfNotInsideLiteralString(",", string.Empty, ref defaultLongDateFormat);
            UltraScheduleControlBase.ReplaceIfNotInsideLiteralString("  ", " ", ref defaultLongDateFormat);
            result = defaultLongDateFormat;

            // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
            weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref result);
            weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref result);

            // Day is really a Date with an increased scope, so get its string
            dayDateString = this.Date.ToString(result);

            // let's see if the format date string will fit
            //
            sz = weekView.MeasureString(dayDateString, this);

            // see if the size is okay
            size = sz.Width + this.defaultPadding;
            if (size <= this.RectInsideBorders.Width)
            {
                // Apply user formatted date strings (e.g. "Birthdays" instead of the date)
                weekView.ApplyDayOfWeekDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                weekView.ApplyMonthOfYearDescriptionToFormatString(this.Date, ref defaultLongDateFormat);
                return defaultLongDateFormat;
            }

            // if nothing fit, return the short format anyway
            return defaultLongDateFormat;
        }

        /// <summary>
        /// Overriden - gets the sides to draw the border for based on the weeks deniability.
        /// </summary>
        /// <returns></returns>
        private Border3DSide GetBorderSides()
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;
            WeekAreaUIElement weekArea = (WeekAreaUIElement)this.Parent;
            // All sides start on; the branches below switch off edges that a neighbouring day
            // already draws.
            Border3DSide sides = Border3DSide.Middle | Border3DSide.Top | Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom;
            
            // When the control itself draws no border, the outer edges are left to the days on the
            // last column and row.
            if (weekView.BorderStyle == UIElementBorderStyle.None)
            {
                if (this.col != weekArea.GetNumberOfColumns() - 1)
                    sides &= ~Border3DSide.Right;

                //Determine if we should draw the Top or Bottom in the case this DayElement is a half day
                //element.  If the  day just before this one is of the same date, it means this cell is half 
                //of a whole day element.
                
                if (this.row != weekArea.GetNumberOfRows() - 1 || this.Position == DaySizeAndPositionInfo.TopHalfOfRow)
                    sides &= ~Border3DSide.Bottom;

                return sides;
            }
            
            // When borders cannot be merged, every day draws its full box.
            if (!weekArea.CanMergeAdjacentBorders())
                return sides;

            // With merging, each day keeps only its top and left edges, and the first row and
            // column also drop those because the control border is already there.
            if (this.col == 0)
                sides &= ~Border3DSide.Left;

            if (this.row == 0)
                sides &= ~Border3DSide.Top;

            sides &= ~Border3DSide.Right;
            sides &= ~Border3DSide.Bottom;

            return sides;
        }

        /// <summary>
        /// Creates the day number UIelement
        /// </summary>
        /// <param name="oldElements"></param>
        /// <param name="rect"></param>
        /// <param name="displayString"></param>
        private void CreateDayNumberUIElement(UIElementsCollection oldElements, Rectangle rect, string displayString)
        {
            // extract the existing element, or create a new one if it does not already exist
            DayNumberUIElement dayNumberUIElement = (DayNumberUIElement)UIElement.ExtractExistingElement(oldElements, typeof(DayNumberUIElement), true);

            if (dayNumberUIElement == null)
            {
                dayNumberUIElement = new DayNumberUIElement(this, displayString);
            }
			else
			{
				dayNumberUIElement.ReInitializeElement( displayString );
			}

            dayNumberUIElement.Rect = rect;
            this.ChildElements.Add(dayNumberUIElement);
            UltraWeekView weekView = (UltraWeekView)this.Control;
            // Enabled is set after the header is added, so a disabled date still shows its heading
            // but the whole day is disabled.
            if (!weekView.CalendarInfo.IsDateEnabled(this.Date))
            {
                this.Enabled = false;
                return;
            }

            this.Enabled = true;
        }

        private void AddHolidayUIElement(Holiday holiday)
        {
            // Each add method checks for an existing element first, so repeated positioning passes
            // do not duplicate an activity.
            if (ElementAlreadyExists(holiday))
                return;

            if (!DoesActivityIncludeThisDay(holiday))
                return;

            if (!holiday.Visible)
                return;

            UltraWeekView weekView = (UltraWeekView)this.Control;

            if (weekView.IsMultiDayHoliday(holiday))
                AddMultiDayHolidayUIElement(holiday);
            else
                AddSingleDayHolidayUIElement(holiday);
        }

        private void AddAppointmentUIElement(Appointment appointment)
        {
            if (ElementAlreadyExists(appointment))
                return;

            if (!DoesActivityIncludeThisDay(appointment))
                return;

            if (!appointment.Visible)
                return;

            UltraWeekView weekView = (UltraWeekView)this.Control;

            if (weekView.IsMultiDayAppointment(appointment))
                AddMultiDayAppointmentUIElement(appointment);
            else
                AddSingleDayAppointmentUIElement(appointment);
        }

        private void AddNoteUIElement(Note note)
        {
            if (ElementAlreadyExists(note))
                return;

            if (!DoesActivityIncludeThisDay(note))
                return;

            if (!note.Visible)
                return;

            UltraWeekView weekView = (UltraWeekView)this.Control;

            int noteHeight = weekView.GetNoteRectHeight(note);
            // When an activity does not fit in the remaining height, it is skipped and the
            // overflow marker flag is set instead; later, smaller activities may still be added.
            if (noteHeight > this.ActivityArea.Height)
            {
                this.MoreActivityIndicatorVisible = true;
                return;
            }

            Infragistics.Win.UltraWinSchedule.MonthViewSingle.NoteUIElement noteElement = new Infragistics.Win.UltraWinSchedule.MonthViewSingle.NoteUIElement(this, note);
            Rectangle rect = new Rectangle(this.ActivityArea.Left, this.ActivityArea.Top, this.ActivityArea.Width, noteHeight);
            // The inflate shrinks both sides by defaultPadding times horizontalPadding; with the
            // values 3 and 1, a 100-pixel area gives a 94-pixel-wide element.
            rect.Inflate((((this.defaultPadding * -1) * this.horizontalPadding)), 0);
            noteElement.Rect = rect;
            this.ChildElements.Add(noteElement);
            // Each added activity consumes its height plus interActivityPadding, so the next one
            // starts below it.
            this.DecreaseActivityAreaHeight(noteHeight + this.interActivityPadding);
        }

        private void AddMultiDayHolidayUIElement(Holiday holiday)
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;

            int holidayHeight = weekView.GetHolidayRectHeight(holiday);
            if (holidayHeight > this.ActivityArea.Height)
            {
                this.MoreActivityIndicatorVisible = true;
                return;
            }

            DateTime startDate = weekView.RemoveTime(holiday.StartDate);
            DateTime endDate = weekView.RemoveTime(holiday.EndDate);
            DateTime thisDate = weekView.RemoveTime(this.Date);

            bool startsHere = false;
            bool endsHere = false;
            // Start and end are compared with this.Date as stored, so the caps show only when the
            // Date carries no time part.
            if (startDate == this.Date)
                startsHere = true;
            if (endDate == this.Date)
                endsHere = true;

            Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayHolidayUIElement holidayElement = new Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayHolidayUIElement(this, holiday, startsHere, endsHere);
            Rectangle rect = new Rectangle(this.ActivityArea.Left, this.ActivityArea.Top, this.ActivityArea.Width, holidayHeight);
            rect.Inflate((((this.defaultPadding * -1) * this.horizontalPadding)), 0);
            holidayElement.Rect = rect;
            this.ChildElements.Add(holidayElement);
            this.DecreaseActivityAreaHeight(holidayHeight + this.interActivityPadding);
        }

        private void AddSingleDayHolidayUIElement(Holiday holiday)
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;

            int holidayHeight = weekView.GetHolidayRectHeight(holiday);
            if (holidayHeight > this.ActivityArea.Height)
            {
                this.MoreActivityIndicatorVisible = true;
                return;
            }
            Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayHolidayUIElement holidayElement = new Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayHolidayUIElement(this, holiday);
            Rectangle rect = new Rectangle(this.ActivityArea.Left, this.ActivityArea.Top, this.ActivityArea.Width, holidayHeight);
            rect.Inflate((((this.defaultPadding * -1) * this.horizontalPadding)), 0);
            holidayElement.Rect = rect;
            this.ChildElements.Add(holidayElement);
            this.DecreaseActivityAreaHeight(holidayHeight + this.interActivityPadding);
        }

        private void AddMultiDayAppointmentUIElement(Appointment appointment)
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;
            int appointmentHeight = 16;  //hardcoded because multiday appointments currently have a seperate setting
            if (appointmentHeight > this.ActivityArea.Height)
            {
                this.MoreActivityIndicatorVisible = true;
                return;
            }

            DateTime startDate = weekView.RemoveTime(appointment.StartDateTime);
            DateTime endDate = weekView.RemoveTime(appointment.EndDateTime);
            DateTime thisDate = weekView.RemoveTime(this.Date);

            // An appointment ending exactly at midnight does not reach into that day, so its last
            // drawn day is the one before; a zero-length appointment keeps its day.
            if (appointment.EndDateTime == appointment.EndDateTime.Date && startDate != endDate)
                endDate = endDate.AddDays(-1);

            bool startsHere = false;
            bool endsHere = false;
            if (startDate == this.Date)
                startsHere = true;
            if (endDate == this.Date)
                endsHere = true;

            int offSetLeft = 0;
            int offSetRight = -10;
            // Sunday and Thursday through Saturday move the bar 10 pixels right, keeping the width
            // 10 less; other days start at the left edge.
            if (this.Date.DayOfWeek == System.DayOfWeek.Sunday || this.Date.DayOfWeek >= System.DayOfWeek.Thursday)
            {
                offSetLeft = 10;
                offSetRight = -10;
            }

			Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayAppointmentUIElement appointmentElement = new Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayAppointmentUIElement(this, appointment, startsHere, endsHere);
            Rectangle rect = new Rectangle(this.ActivityArea.Left + offSetLeft, this.ActivityArea.Top, this.ActivityArea.Width + offSetRight, appointmentHeight);
            rect.Inflate((((this.defaultPadding * -1) * this.horizontalPadding)), 0);
			appointmentElement.Rect = rect;
            this.ChildElements.Add(appointmentElement);
            this.DecreaseActivityAreaHeight(appointmentHeight + this.interActivityPadding);
        }

        private void AddSingleDayAppointmentUIElement(Appointment appointment)
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;

            int appointmentHeight = 16; //hardcoded because multiday appointments currently have a seperate setting
            if (appointmentHeight > this.ActivityArea.Height)
            {
                this.MoreActivityIndicatorVisible = true;
                return;
            }
			Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayAppointmentUIElement appointmentElement = new 
                Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayAppointmentUIElement(this, appointment);
            
            int offSetLeft = 0;
            int offSetRight = -10;
            if (this.Date.DayOfWeek == System.DayOfWeek.Sunday || this.Date.DayOfWeek >= System.DayOfWeek.Thursday)
            {
                offSetLeft = 10;
                offSetRight = -10;
            }
            Rectangle rect = new Rectangle(this.ActivityArea.Left + offSetLeft, this.ActivityArea.Top, this.ActivityArea.Width + offSetRight, appointmentHeight);
            rect.Inflate((((this.defaultPadding * -1) * this.horizontalPadding)), 0);
            appointmentElement.Rect = rect;
            this.ChildElements.Add(appointmentElement);
            this.DecreaseActivityAreaHeight(appointmentHeight + this.interActivityPadding);
        }

        private bool DoesActivityIncludeThisDay(object activity)
        {
            UltraWeekView weekView = (UltraWeekView)this.Control;
            DateTime thisDate = weekView.RemoveTime(this.Date);
            if (activity is Holiday)
            {
                Holiday holiday = activity as Holiday;
                // The holiday range is inclusive at both ends and compared against the
                // time-stripped date.
                if ((thisDate >= holiday.StartDate && thisDate <= holiday.EndDate))
                    return true;
            }

            if (activity is Appointment)
            {
                Appointment appointment = activity as Appointment;
                // An appointment ending exactly at midnight of this day, and not starting there,
                // is excluded from this day.
                if (thisDate == appointment.EndDateTime)
                {
                    if (appointment.EndDateTime == appointment.EndDateTime.Date && appointment.StartDateTime != appointment.EndDateTime)
                        return false;
                }

                if (thisDate >= weekView.RemoveTime(appointment.StartDateTime) && thisDate <= weekView.RemoveTime(appointment.EndDateTime))
                    return true;
            }

            if (activity is Note)
            {
                Note note = activity as Note;
                // A note belongs only to the single date it carries, with the time ignored.
                if (weekView.RemoveTime(note.Date) == thisDate)
                    return true;
            }
            return false;
        }

        internal void AddMoreActivityUIElement()
        {
            // The marker is added to the parent, which holds one per date; this check keeps it
            // from being added twice for a day.
            foreach (UIElement elem in this.Parent.ChildElements)
            {
                if (elem is Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement)
                {
                    Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement indicator = elem as Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement;
                    if (indicator.Date.Date == this.Date.Date)
                        return;
                }
            }
            
            Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement element =
                new Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement(this.Parent, this.Date);
            this.Parent.ChildElements.Add(element);
        }

        private DayNumberUIElement GetDayNumberUIElement()
        {
            foreach (UIElement elem in this.ChildElements)
            {
                if (elem is DayNumberUIElement)
                    return elem as DayNumberUIElement;
            }
            return null;
        }

        private int GetImageHeight()
        {
            UltraWeekView weekView = this.Control as UltraWeekView;
            if (weekView == null)
                return 0;

            AppearanceData appearance = new AppearanceData();
            AppearancePropFlags requestedProps = AppearancePropFlags.Image;
            weekView.ResolveDayHeaderAppearance(this.Date, ref appearance, ref requestedProps);
            Image image = appearance.Image as Image;

            // No image gives a height of 0.
            if (appearance.Image == null)
                return 0;

            return image.Height;
        }

        private DayNumberUIElement DayNumberUIElement { get { return this.GetDescendant(typeof(DayNumberUIElement)) as DayNumberUIElement; } }

        private bool ElementAlreadyExists(object context)
        {
            // Only appointments, holidays and notes are checked; any other context returns false
            // and is never treated as a duplicate.
            if (context is Appointment || context is Holiday || context is Note)
            {
                if (context is Holiday)
                {
                    Holiday holiday = context as Holiday;
                    if (this.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayHolidayUIElement), holiday) != null)
                        return true;
                    else if (this.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayHolidayUIElement), holiday) != null)
                        return true;
                    return false;
                }
                else if (context is Appointment)
                {
                    Appointment appointment = context as Appointment;
                    if (this.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayAppointmentUIElement), appointment) != null)
                        return true;
                    else if (this.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayAppointmentUIElement), appointment) != null)
                        return true;
                    return false;
                }
                else
                {
                    Note note = context as Note;
                    if (this.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.NoteUIElement), note) != null)
                        return true;
                    return false;
                }
            }
            return false;
        }
		#endregion //Private Members
    }
    #endregion
}
