#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Infragistics.Win;
using Infragistics.Shared;





#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>
	/// A <see cref="UIElement"/> derived class that represents a day in a <see cref="ScheduleInfo"/>.
	/// </summary>
	/// <seealso cref="DayPlaceHolderUIElement"/>	
	public class DayUIElement : TextUIElement
	{
		static DayUIElement()
		{
			defaultAppData = new AppearanceData();
			defaultAppData.BackColor	= Color.Transparent;
			defaultAppData.TextHAlign	= HAlign.Right;
			defaultAppData.TextVAlign	= VAlign.Middle;						
		}

		#region Member Variables

		/// <summary>
		/// Same border rules as placeholders, plus the leading-day cases below that decide which
		/// cells carry top and bottom lines.
		/// </summary>
		private DateTime						date				= DateTime.Today;
		private Day								day					= null;
		private int								visibleWeek			= 0;		
		private UltraMonthViewMultiBase			monthViewMulti		= null;
		private Border3DSide					borderSides			= 0;
		
		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DayUIElement"/> class.
		/// </summary>
		/// <param name="parent">Specifies the parent element.</param>
		/// <param name="date">Specifies the associated date.</param>
		/// <param name="visibleWeek">Zero-based index of week within <see cref="VisibleMonth"/></param>
		public DayUIElement( UIElement parent, DateTime date, int visibleWeek ) : base( parent, date.Day.ToString() )
		{
			this.date			= date;
			this.visibleWeek	= visibleWeek;
			this.monthViewMulti	= (UltraMonthViewMultiBase)base.ControlElement.UltraControl;

			borderSides			= CalculateBorderSides();

			base.PrimaryContext	= this.date;
		}

		#endregion Constructor
			
		#region Reset

		internal void Reset(  DateTime date,  int visibleWeek )
		{
			this.date			= date;
			this.visibleWeek	= visibleWeek;			
			// Cleared so the Day property fetches the Day object again for the new date instead of
			// returning the previous one.
			this.day			= null;

			base.PrimaryContext = this.date;
			
			this.Text = this.date.Day.ToString();
			
			borderSides	= CalculateBorderSides();
		}


		#endregion Reset

		#region Properties

		private Border3DSide CalculateBorderSides()
		{
			if( !monthViewMulti.MonthSizeInfo.IsPartialDayBorder )
				return Border3DSide.All;

			Border3DSide borderSides = Border3DSide.Right;
			VisibleMonth visibleMonth = this.VisibleMonth;

			if ( visibleWeek == 0 && !visibleMonth.HasDayOfWeekHeader )
				borderSides |= Border3DSide.Top;

			if( !monthViewMulti.WeekNumbersVisible &&
				date.DayOfWeek == monthViewMulti.MonthSizeInfo.FirstVisibleDayOfWeek )
				borderSides |= Border3DSide.Left;		
   
            // With neither leading days nor placeholders the first week has gaps before the 1st,
            // so its cells skip the bottom line and the second week draws the top instead.
            if( !visibleMonth.ShowsLeadingDays && !monthViewMulti.PlaceHoldersVisible )
            {
                if( visibleWeek == 0 )
                {
		            // The 1st draws its left edge when nothing sits to its left in that row.
		            if( date.Day == 1 &&
			            date.DayOfWeek != monthViewMulti.MonthSizeInfo.FirstVisibleDayOfWeek )
			            borderSides |= Border3DSide.Left;
                    
                    return borderSides;
                }
                else if( visibleWeek == 1 )
                    borderSides |= Border3DSide.Top;
            }

			return borderSides | Border3DSide.Bottom;
		}
		
			#region Date

		/// <summary>
		/// Returns the date of this day.
		/// </summary>
		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}

			#endregion Date
			
			#region Day

		/// <summary>
		/// The <see cref="Day"/> object repesenting this element.  
		/// </summary>
		public Day Day
		{
			get 
			{
				// Fetched lazily on first use and cached until Reset.
				if( this.day == null )
					this.day = this.monthViewMulti.CalendarInfo.GetDay( this.date, true );
				
				return this.day;
			}
        }

            #endregion Day

            #region IsLeading

        /// <summary>
		/// Returns if the associated day is leading.
		/// </summary>
		public bool IsLeading
		{
			get
			{
				VisibleMonth visibleMonth = this.VisibleMonth;
				if( visibleMonth == null || visibleMonth.Month == null )
					return false;

				// A date in the visible month is neither leading nor trailing; comparing with the
				// 1st or the last day tells which side it falls on.
				if( visibleMonth.Month.MonthNumber == this.date.Month )
					return false;

				DateTime first = new DateTime( visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, 1 );
				return this.date < first;
			}
		}

			#endregion IsLeading

			#region IsTrailing

		/// <summary>
		/// Returns if the associated day is trailing.
		/// </summary>
		public bool IsTrailing
		{
			get
			{
				VisibleMonth visibleMonth = this.VisibleMonth;
				if( visibleMonth == null || visibleMonth.Month == null )
					return false;

				if( visibleMonth.Month.MonthNumber == this.date.Month )
					return false;

				DateTime last = new DateTime( visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, visibleMonth.Month.DaysInMonth );
				return last < this.date;
			}
		}

			#endregion IsTrailing
			
			#region VisibleMonth

		private VisibleMonth		VisibleMonth
		{
			get
			{	
				return this.GetContext( typeof(VisibleMonth), true ) as VisibleMonth;
			}
		}

			#endregion VisibleMonth

		#endregion Properties

		#region Overrides

				#region InitAppearance
		/// <summary>
		/// InitAppearance
		/// </summary>
		/// <param name="appearance">AppearanceData</param>
		/// <param name="requestedProps">AppearancePropFlags</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.Enabled = monthViewMulti.CalendarInfo.IsDateEnabled( this.date );
			monthViewMulti.ResolveDayAppearance( this.date, this.VisibleMonth, ref appearance, ref requestedProps, false );
		}
		
				#endregion InitAppearance
			
			#region BorderStyle
		/// <summary>
		/// Returns or sets the border style of the day.  When set to default the value from parent will be used.  
		/// The default parent is <see cref="UltraMonthViewMultiBase.MonthViewDay"/>.BorderStyle.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.monthViewMulti.BorderStyleDayResolved;
			}
		}

			#endregion BorderStyle
			
			#region BorderSides
		/// <summary>
		/// Returns the border sides of the day.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// Dotted or dashed borders on two neighbours would overlap on the shared line, so
				// the left edge is dropped when both show them.
				if( this.DisplaysSpecialBorders( ) && this.PreviousDayDisplaysSpecialBorders( ) )
					return this.borderSides & ~Border3DSide.Left;

                return this.borderSides;
			}
		}
	
			#endregion BorderSides	

		#region Context

		/// <summary>
		/// Method overriden in day UI element to limit the element search based on a DateTime context
		/// </summary>
		/// <param name="type">Type of context to search for</param>
		/// <param name="contexts">Array of contexts to search for within the specified type</param>
		/// <returns>Whether or not to continue searching</returns>
		protected override bool ContinueDescendantSearch( Type type, object [ ]contexts )
		{
			// Returns false only when a DateTime or Day context names a different date; the first
			// such context decides.
			if ( null == contexts )
				return true;

			// loop through all contexts
			for( int i = 0; i < contexts.Length; ++i )
			{
				if ( contexts[i] is DateTime )
				{
					return this.date.Date == ((DateTime)contexts[i]).Date;
				}
				else if ( contexts[i] is Day )
				{					
					// When the Day is cached, reference equality is used; otherwise the dates are
					// compared.
					if( this.day != null )
						return this.day == contexts[i];
					else
						return ((Day)contexts[i]).Date == this.date.Date;					
				}
			}									

			return true;
		}

		#endregion Context

			#region DrawsBackColor

		/// <summary>
		/// DrawsBackColor
		/// </summary>
		protected override bool DrawsBackColor
		{
			get
			{
				return true;
			}
		}
		
			#endregion DrawsBackColor

			#region DrawImage
		/// <summary>
		/// <see cref="TextUIElement"/>Draws the foreground of the this element.
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawImage( ref UIElementDrawParams drawParams )
		{
			if( this.monthViewMulti.DayDisplayStyle == DayDisplayStyle.Text )
				return;

			Image image = drawParams.AppearanceData.Image as Image;
			if( image== null )
				return;
         	            
			GraphicsUnit pageUnit = GraphicsUnit.Pixel;
			Rectangle imageBounds = Rectangle.Ceiling( image.GetBounds( ref pageUnit ) );            			
			Rectangle innerBounds = this.RectInsideBorders;
			
			Region clipRegion = null;
			// Clips to the inner rect only when borders take space, so the image cannot draw over
			// them; the old clip is restored and disposed afterwards.
			if( innerBounds.Width < this.Rect.Width || innerBounds.Height < this.Rect.Height )
			{
				clipRegion = drawParams.Graphics.Clip;
				Region region = new Region( innerBounds );	
				drawParams.Graphics.Clip = region;			
				region.Dispose();
			}

			DrawUtility.AdjustHAlign( drawParams.AppearanceData.ImageHAlign, ref imageBounds, innerBounds );
			DrawUtility.AdjustVAlign( drawParams.AppearanceData.ImageVAlign, ref imageBounds, innerBounds );
			
			if( this.Enabled )
				drawParams.DrawImage( image, imageBounds, new Rectangle( Point.Empty, image.Size ), null );
			else
			{
				// A greyed copy is built for each paint and disposed right after drawing.
				Image disabledImage = DrawUtility.CreateDisabledImage( image, Color.Transparent );
				drawParams.DrawImage( disabledImage, imageBounds, new Rectangle( Point.Empty, disabledImage.Size ), null );				
				disabledImage.Dispose();
			}
			
			if( clipRegion != null )
			{				
				drawParams.Graphics.Clip = clipRegion;				
				clipRegion.Dispose();				
			}
		}

			#endregion DrawImage	
					
			#region DrawForeground
		/// <summary>
		/// <see cref="DayUIElement"/>Draws the foreground of the this element.
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			DayDisplayStyle displayStyle = this.monthViewMulti.DayDisplayStyle;

			// In image style the text is drawn only when no image is set; in other styles text is
			// always drawn.
			if( displayStyle == DayDisplayStyle.Image )
			{
				// Draw the foreground only if there is no image.
				Image image = drawParams.AppearanceData.Image as Image;

				if( image == null )
				{
					// Draw the foreground as no image was specified.
					//if there is no image specified draw the text.
                    if ( this.monthViewMulti.OverrideFontSettings )
				        monthViewMulti.InitializeFontOverride( ref drawParams.AppearanceData );
		
					base.DrawForeground( ref drawParams );
					return;
				}				
			}
			else
			{	
				// Draw the foreground ie the text.
				if ( this.monthViewMulti.OverrideFontSettings )
				    monthViewMulti.InitializeFontOverride( ref drawParams.AppearanceData );
		
				base.DrawForeground( ref drawParams );
			}
		}

			#endregion DrawForeground

			#region GetContext

		/// <summary>
		/// Returns the context of an element in an element chain hierarchy. If no element has this type of context it
		/// will return null.
		/// </summary>
		/// <param name="type">The type of context</param>
		/// <param name="checkParentElementContexts">Boolean indicating wether or not to also check the parent element context
		/// </param>
		/// <returns>The context or null</returns>
		public override object GetContext(Type type, bool checkParentElementContexts)
		{			
			// Day and DateTime are answered from this element; any other type goes to the parent
			// only when asked to.
			if ( type == typeof ( Day ) )
				return this.Day;
			else if ( type == typeof ( DateTime ) )
				return this.date;
			else if ( this.Parent != null) 
			{
				if ( checkParentElementContexts )
				{
					return this.Parent.GetContext( type ); // go through all parents to find a context
				}
			}		

			return null;
		}

			#endregion GetContext

			#region SelectableItem

		/// <summary>
		/// Returns the selectable item that this element is.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get
			{
				return this.Day;
			}
		}

			#endregion SelectableItem

            #region DrawsFocusRect

        /// <summary>
        /// Returns true if the associated item has focus
        /// </summary>
        protected override bool DrawsFocusRect
        {
            get
            {
                Day activeDay = this.monthViewMulti.CalendarInfo.ActiveDay;
				return activeDay != null && activeDay.Date == this.date;
			}
		}

			#endregion DrawsFocusRect

			#region OnMouseHover
			
		/// <summary>
		/// Called when the mouse hover event is raised.
		/// </summary>
		protected override void OnMouseHover()
		{
			// We need to give the user a chance to modify the tooltip object
			// before we show it.
			//
			base.OnMouseHover();
			// No tooltips in design mode.
			if ( !this.monthViewMulti.IsDesignMode )
				monthViewMulti.DisplayDayToolTip( this.date );		
		}

			#endregion OnMouseHover	

			#region OnMouseLeave
		/// <summary>
		/// Called when the mouse leaves this element.
		/// <see cref="OnMouseLeave"/> method in <see cref="UIElement"/> for additional information.
		/// </summary>
		protected override void OnMouseLeave()
		{

			// We need to hide the tooltip when the mouse leaves the element.
			// IF the user clicks on an element, the window that the tooltip is
			// displayed upon takes away the focus. This causes the tooltip to 
			// never be removed.
			//
			if ( !this.monthViewMulti.IsDesignMode )
				monthViewMulti.HideDayToolTip();

			base.OnMouseLeave();
		}

			#endregion OnMouseLeave

			#region AdjustTextDisplayRect

		/// <summary>
		/// Method used to resize the text rect which will be used in calculating the desired text rect.
		/// </summary>
		/// <param name="displayRect">Current text display rectangle</param>		
		protected override void AdjustTextDisplayRect( ref Rectangle displayRect )
		{
			AppearanceData appearance = new Infragistics.Win.AppearanceData();
			AppearancePropFlags requestedAppearance = AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign;

			Size textAdjustment = this.monthViewMulti.MonthSizeInfo.TextUIElementAdjustment;
			this.InitAppearance( ref appearance, ref requestedAppearance );
			
			displayRect.Width += textAdjustment.Width;
			switch ( appearance.TextHAlign )
			{
				case Infragistics.Win.HAlign.Left:
					break;
				default:
				case Infragistics.Win.HAlign.Center:
				case Infragistics.Win.HAlign.Right:
					displayRect.X -= textAdjustment.Width;
					break;
			}

			switch ( appearance.TextVAlign )
			{
				case Infragistics.Win.VAlign.Top:
					displayRect.Y -= textAdjustment.Height;
					break;
				case Infragistics.Win.VAlign.Middle:
					break;
				default:
				case Infragistics.Win.VAlign.Bottom:
					displayRect.Y += textAdjustment.Height;
					break;
			}
		}

			#endregion AdjustTextDisplayRect	

			#region OnDoubleClick
		/// <summary>
		/// Called when the left mouse button is double clicked over this element.
		/// <see cref="OnDoubleClick"/> method in <see cref="UIElement"/> for additional information.
		/// </summary>
		protected override void OnDoubleClick( bool isAdjustableArea )
		{
			if( this.monthViewMulti is Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti )
			{
				Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti a_monthViewMulti = (Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti)this.monthViewMulti;
				
				if( a_monthViewMulti.AutoAppointmentDialog )
				{				
					// The dialog covers this date's work-day hours: the time parts come from the
					// day of week's work-day times and the date part from this element. Example:
					// 2nd of a month with 08:00 and 17:00 gives 08:00 to 17:00 that day.
					DayOfWeek dayOfWeek = a_monthViewMulti.CalendarInfo.DaysOfWeek[ this.date.DayOfWeek ];
					if( dayOfWeek != null )
					{
						// The exact dates aren't important, and we only want to work with
						// work day times in terms of this element's date
						//
						DateTime firstTime = dayOfWeek.WorkDayStartTime;
						DateTime secondTime = dayOfWeek.WorkDayEndTime;

						// Set the date portion to this element's date...
						//
						firstTime = new DateTime( this.date.Year, 
							this.date.Month, 
							this.date.Day,
							firstTime.Hour,
							firstTime.Minute,
							firstTime.Second );

						secondTime = new DateTime( firstTime.Year,
							firstTime.Month,
							firstTime.Day,
							secondTime.Hour,
							secondTime.Minute,
							secondTime.Second );
					
						a_monthViewMulti.CalendarInfo.DisplayAppointmentDialog( firstTime, secondTime, true );
					}
				}
			}

			base.OnDoubleClick( isAdjustableArea );
		}

		#endregion OnDoubleClick

			#region WantsMouseHoverNotification

		/// <summary>
		/// WantsMouseHoverNotification
		/// </summary>
		protected override bool WantsMouseHoverNotification
		{
			get
			{
				return true;
			}
		}
		
		#endregion WantsMouseHoverNotification

		#endregion Overrides

		#region Private Methods

		private bool MayDisplaySpecialBorders( )
		{
			UIElementBorderStyle borderResolved = this.BorderStyle;
			return borderResolved == UIElementBorderStyle.Dotted || borderResolved == UIElementBorderStyle.Dashed;
		}

		private bool DisplaysSpecialBorders( )
		{
			if( !this.MayDisplaySpecialBorders( ) )
				return false;

			AppearanceData appearance = new AppearanceData( );
			AppearancePropFlags requestedProps = AppearancePropFlags.BorderAlpha | AppearancePropFlags.BorderColor;
			InitAppearance( ref appearance, ref requestedProps );

			// A border that is fully transparent, through alpha or colour, counts as not special.
			if( appearance.BorderAlpha == Alpha.Transparent || ( appearance.BorderAlpha == Alpha.UseAlphaLevel && appearance.AlphaLevel == 0 ) )
				return false;

			if( appearance.BorderColor == Color.Transparent )
				return false;

			return true;
		}

		private bool PreviousDayDisplaysSpecialBorders( )
		{
			if( this.Parent == null )
				return false;

			int index = this.Parent.ChildElements.IndexOf( this );
			if( index == 0 )
				return false;

			DayUIElement previousDay = this.Parent.ChildElements[ index - 1 ] as DayUIElement;
			return previousDay != null && previousDay.DisplaysSpecialBorders( );
		}

		private bool AdjacentToWeekNumbers( )
		{
			if( this.Parent == null )
				return false;

			int index = this.Parent.ChildElements.IndexOf( this );
			if( index != 0 )
				return false;

			UltraMonthViewMultiBase weekCalendar = this.monthViewMulti;
			return weekCalendar != null && weekCalendar.WeekNumbersVisible;
		}

		#endregion Private Methods

		#region PositionChildElements
		
		/// <summary>
		/// Positions a day ui element.
		/// </summary>
		protected override void PositionChildElements()
		{
			// With all sides drawn the rect is left as laid out; otherwise it grows over the
			// neighbour's shared line for each side this cell does not draw.
			Border3DSide borderSides = this.CalculateBorderSides();
			if( borderSides == Border3DSide.All )
				return;			

			Rectangle rect = rectValue;
			bool specialBordersPresent = this.DisplaysSpecialBorders( ) && this.PreviousDayDisplaysSpecialBorders( );			

			// Extends left one pixel to cover the neighbour's right border, except beside special
			// borders or the week number column.
			if( 0 == ( borderSides & Border3DSide.Left ) && !specialBordersPresent && !this.AdjacentToWeekNumbers( ) )
			{				
				rect.X		-= 1;
				rect.Width	+= 1;
			}

			if( 0 == ( borderSides & Border3DSide.Top ) )
			{
				WeekUIElement weekElement = this.GetAncestor( typeof(WeekUIElement) ) as WeekUIElement;
				int weekNumber = weekElement != null ? weekElement.VisibleWeekNumber : 0;

				// The first week keeps its top edge; later weeks move down one pixel.
				if( weekNumber != 0 )	
				{
					rect.Y		+= 1;
					rect.Height -= 1;
				}
			}

			if( 0 == ( borderSides & Border3DSide.Bottom ) )
			{
				rect.Height += 1;
			}

			if( 0 == ( borderSides & Border3DSide.Right ) )
			{
				rect.Width	+= 1;
			}

			rectValue = rect;
		}
		
		#endregion PositionChildElements
	
		#region Fields

		static internal AppearanceData defaultAppData;

		#endregion
	}
}
