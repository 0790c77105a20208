using System;
using DayOfWeekEnum = System.DayOfWeek;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region DayOfWeekHeaderAreaUIElement

	/// <summary>
	/// UIElement containing all of DayOfWeekHeaderUIElements, and related UIElements.
	/// </summary>
	public partial class DayOfWeekHeaderAreaUIElement : UIElement
	{
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="DayOfWeekHeaderAreaUIElement"/> instance.
		/// </summary>
		/// <param name="parent">The parent <see cref="UIElement"/>.</param>
		public DayOfWeekHeaderAreaUIElement( UIElement parent ) : base( parent ) { }

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Invoked when the element's BackColor has to be drawn.
		/// </summary>
		/// <param name="drawParams">Standard drawing parameters containing information 
		/// about the UIElement to be drawn, including the rectangle of the element.</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do nothing.  No need to draw backcolor of the week header area, because 
			// the DayOfWeekHeaders of this area will draw their own backcolors anyway, using
			// their own rects and appearances.
		}

		/// <summary>
		/// Positions the day of week headers.
		/// </summary>
		protected override void PositionChildElements()
		{
			// The day-of-week headers are rebuilt on each layout pass; the old ones are cleared
			// first.
			if( this.childElementsCollection != null )
				this.childElementsCollection.Clear();

			this.AddDayOfWeekHeaderUIElements();
		}

		#endregion Overrides	

		#region Internal and Private Methods

		internal bool CanMergeAdjacentBorders()
		{
			// a single line border that is shared with the monthview activity area should not
			// have to be drawn by the DayOfWeekHeaderAreaUIElement... that border should be
			// drawn by the activity area instead
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			// Only single-line styles (dashed, dotted, solid) can share an edge with the
			// neighbouring area; any other style makes each header draw all of its own borders.
			UIElementBorderStyle borderstyle = monthView.GetResolvedBorderStyleDayOfWeekHeader();
			if( borderstyle == UIElementBorderStyle.Dashed )
				return true;
			else if( borderstyle == UIElementBorderStyle.Dotted )
				return true;
			else if( borderstyle == UIElementBorderStyle.Solid )
				return true;

			return false;
		}
		#endregion Internal and Private Methods
	}

	#endregion DayOfWeekHeaderAreaUIElement

	#region DayOfWeekHeaderUIElement

	/// <summary>
	/// UIElement that displays the header of a single day of the week.
	/// </summary>
	public class DayOfWeekHeaderUIElement : UIElement
	{
		#region Protected and Private members

		// the dayofweek this header is to show
		//
		private DayOfWeek dayOfWeek = null;
		/// <summary>
		/// Stays -1 when the parent-only constructor is used; GetBorderSides treats only position 0
		/// specially, so -1 never drops the left border.
		/// </summary>
		private int visiblePosition = -1;


		#endregion Protected and Private members

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="DayOfWeekHeaderUIElement"/> instance.
		/// </summary>
		/// <param name="parent">The parent <see cref="UIElement"/>.</param>
		public DayOfWeekHeaderUIElement( UIElement parent ) : base( parent ) { }

		#endregion Constructors
	
		#region Public Members


		/// <summary>
		/// Initializes a new instance of the UIElement class.
		/// </summary>
		/// <param name="parent">The parent element for this element.</param>
		/// <param name="dayOfWeek">The day of the week shown by the header.</param>
		/// <param name="visiblePosition">The visible position of the header.</param>
        public DayOfWeekHeaderUIElement( UIElement parent, ref DayOfWeek dayOfWeek, int visiblePosition ) : base( parent ) 
		{
			// Keeps a reference to the caller's DayOfWeek; it is later passed by ref to the
			// appearance resolver.
			this.dayOfWeek = dayOfWeek;
			this.visiblePosition = visiblePosition;

			// A disabled day of week disables its header element too. Enabled is only ever cleared
			// here, never set back to true.
			if ( !this.dayOfWeek.Enabled )
				this.Enabled = false;

		}


		/// <summary>
		/// The visible position of the header.
		/// </summary>
		public int VisiblePosition
		{ 
			get
			{
				return this.visiblePosition;
			}
		}


		/// <summary>
		/// The day of the week shown by the header.
		/// </summary>
		public DayOfWeek DayOfWeek{ get{ return this.dayOfWeek; } }

		#endregion Public Members
		#region Overrides

		/// <summary>
		/// Raises the UIElement's Click event
		/// </summary>
		protected override void OnClick()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

			// Raise the event
			//
			DayOfWeekHeaderClickedEventArgs e = new DayOfWeekHeaderClickedEventArgs( monthView, this.DayOfWeek );
			monthView.OnDayOfWeekHeaderClicked( e );
		}


		/// <summary>
		/// Resolve this UIElement's BorderSides based on its BorderStyle.
		/// </summary>
		public override System.Windows.Forms.Border3DSide BorderSides
		{
			get
			{
		
				// With no border style no sides are drawn, so GetBorderSides is not consulted at
				// all.
				if ( this.BorderStyle == UIElementBorderStyle.None )
					return (System.Windows.Forms.Border3DSide)0;
				
				// Otherwise determine which borders need to be drawn.
				//
				return this.GetBorderSides();
			}
		}
		
		/// <summary>
		/// Border style of this UIElement's borders.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
		
				UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

                return monthView.GetResolvedBorderStyleDayOfWeekHeader();
			}
		}

		/// <summary>
		/// Whether children are clipped
		/// </summary>
		protected override bool ClipChildren
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// Collect all the contained elements
        /// </summary>
        protected override void PositionChildElements()
		{
			if( this.childElementsCollection != null )
				this.childElementsCollection.Clear();

			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			
			// Resolve appearance for day of week header.
			//
			AppearanceData appData = new AppearanceData();
			// Requests every appearance property so that image, alignment and font data are all
			// available for layout.
			AppearancePropFlags requestedProps = (AppearancePropFlags)0x3FFFFFFFFL;

			monthView.ResolveDayOfWeekHeaderAppearance( 
				ref this.dayOfWeek,
				ref appData, 
				ref requestedProps );
		
			// Add the image's UIElement to the collection.
			// Save a reference to it if needed for positioning the text.
			//
			ImageUIElement imageElement = null;
			if( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appData.Image;
				imageElement = null;
				if( image != null )
				{
					imageElement = new ImageUIElement( this, image );
				}
				if( imageElement != null )
					this.ChildElements.Add( imageElement );
				//
				// Align the elements right away, since we have the control
				//
				monthView.AlignImageUIElement( 
					imageElement, 
					monthView.ConvertHAlignVAlignToContentAlignment(
					appData.ImageHAlign,
					appData.ImageVAlign ));
			}

			// Create the text element for the day of week.
			//
			TextUIElement textElement = new TextUIElement( this, this.GetDisplayString() );
			// The text element is added before it is aligned; the aligner positions it within this
			// header's rect.
			this.ChildElements.Add( textElement );

			Font font = monthView.Font;
			Font tempFont = null;
			if( appData.HasFontData )
			{
				tempFont = appData.CreateFont( font );
				if( null != tempFont )
					font = tempFont;
			}

			// Align the text element.
			//
			monthView.AlignTextUIElement( 
				textElement, 
				font,
				monthView.ConvertHAlignVAlignToContentAlignment(
				appData.TextHAlign,
				appData.TextVAlign ));

			if( null != tempFont )
				tempFont.Dispose();
		}


		/// <summary>
		/// Initializes resolved appearance data for the day of week header
		/// </summary>
		/// <param name="appearance">Data to initialize.</param>
		/// <param name="requestedProps">Requested properties</param>
		protected override void InitAppearance(	ref	AppearanceData	appearance,
			ref AppearancePropFlags	requestedProps )
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			// Resolve appearance for day of week header.
			//
			monthView.ResolveDayOfWeekHeaderAppearance( 
				ref this.dayOfWeek,
				ref appearance, 
				ref requestedProps );
		}

		#endregion Overrides

		#region Private Methods

		/// <summary>
		/// Order of checks: a compressed Saturday shows the combined weekend label first, and only
		/// then does the configured header style apply.
		/// </summary>
		private string GetDisplayString()
		{
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            
            // If the current setting is to compress the weekend,
			// return the compressed string.
			// 
			if( WeekendDisplayStyleEnum.Compressed == monthView.InternalGetWeekendDisplayStyle() )
			{
				if( DayOfWeekEnum.Saturday == this.dayOfWeek.DayOfTheWeek )
					return this.GetCompressedDisplayString();
			}

			if( monthView.DayOfWeekHeaderDisplayStyle == DayDisplayStyleEnum.Automatic )
			{
				// Is there enough room to show the entire description
				// of the day of week at the current size?
				//
				AppearanceData appData = new AppearanceData();
				AppearancePropFlags requestedProps = AppearancePropFlags.FontData;
				monthView.ResolveDayOfWeekHeaderAppearance( ref this.dayOfWeek, ref appData, ref requestedProps );
				Font font = monthView.Font;
				Font tempFont = null;
				if( appData.HasFontData )
				{
					tempFont = appData.CreateFont( font );
					if( null != tempFont )
						font = tempFont;
				}

				int preWeekAreaWidth = monthView.GetPreWeekAreaWidth();
				// Available width per header is the area width minus the pre-week area, split
				// evenly. For example, (740 - 40) / 7 = 100 pixels per header. If the number of
				// visible headers is zero this division throws.
				int headerWidth = ((this.Parent.RectInsideBorders.Width - preWeekAreaWidth) / monthView.GetNumberOfVisibleHeaders() );
				// The widest visible day name is tested, not this one, so all headers drop to the
				// same form together. Long names are tried first, then short names, then one
				// letter.
				if( this.GetWidthOfWidestDayOfWeek( font, false ) < headerWidth )
				{
					if( null != tempFont )
					tempFont.Dispose();

					return dayOfWeek.LongDescriptionResolved;
				}
				else if( this.GetWidthOfWidestDayOfWeek( font, true ) < headerWidth )
				{
					if( null != tempFont )
						tempFont.Dispose();

					return dayOfWeek.ShortDescriptionResolved;
				}
				else
				{
					if( null != tempFont )
						tempFont.Dispose();

					// The last fallback takes the first letter of the long description; it throws
					// if that description is empty.
					return dayOfWeek.LongDescriptionResolved.Substring(0, 1);
				}
			}
			else if( monthView.DayOfWeekHeaderDisplayStyle == DayDisplayStyleEnum.Full )
				return dayOfWeek.LongDescriptionResolved;
			else if( monthView.DayOfWeekHeaderDisplayStyle == DayDisplayStyleEnum.Medium )
				return dayOfWeek.ShortDescriptionResolved;
			else if( monthView.DayOfWeekHeaderDisplayStyle == DayDisplayStyleEnum.Short )
				return dayOfWeek.ShortDescriptionResolved.Substring(0, 1);
			else
				return "";
		}

		private string GetCompressedDisplayString()
		{
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

			// If the current setting is to compress the weekend,
			// return the compressed string..
			// 
			if( WeekendDisplayStyleEnum.Compressed == monthView.InternalGetWeekendDisplayStyle() )
			{
				if( DayOfWeekEnum.Saturday == this.dayOfWeek.DayOfTheWeek )
				{
					// The compressed label joins the two short names with a slash, Saturday first,
					// and is shown only on the Saturday header.
					string returnString = ((DayOfWeek)monthView.CalendarInfo.DaysOfWeek[ DayOfWeekEnum.Saturday ]).ShortDescriptionResolved;
					returnString += "/";
					returnString += ((DayOfWeek)monthView.CalendarInfo.DaysOfWeek[ DayOfWeekEnum.Sunday ]).ShortDescriptionResolved;
					return returnString;
				}

			}
			// Any header other than a compressed Saturday gets an empty string from this method.
			return "";

		}

		private int GetWidthOfWidestDayOfWeek(Font font, bool shortDesc )
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			Graphics g = DrawUtility.CreateReferenceGraphics( monthView );
			int width = 0;
			// The loop covers all seven DayOfWeekEnum values from 0 to 6; hidden or missing days
			// do not count toward the widest width.
			for( int i = 0; i < 7; i++ )
			{
				DayOfWeek dow = monthView.CalendarInfo.DaysOfWeek[ (DayOfWeekEnum) i ];

				// skip a dayofweek if it's not visible
				//
				if( dow == null || !dow.Visible )
					continue;

				string day;
				if( shortDesc )
				{
					day = dow.ShortDescriptionResolved;
				}
				else
				{
					day = dow.LongDescriptionResolved;
				}
				// The width is measured with each day's own appearance through MeasureString; the
				// reference Graphics created above is only disposed.
				if( monthView.MeasureString( day, dow ).Width > width )
				{
					width = monthView.MeasureString( day, dow ).Width;
				}
			
			}
			g.Dispose();
			return width;
		}


		#endregion Private Methods

		#region Miscellaneous internal and private methods

        private System.Windows.Forms.Border3DSide GetBorderSides()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            DayOfWeekHeaderAreaUIElement parent = (DayOfWeekHeaderAreaUIElement)this.Parent;

            // default
            System.Windows.Forms.Border3DSide borderSides =
                    System.Windows.Forms.Border3DSide.Bottom |
                    System.Windows.Forms.Border3DSide.Right |
                    System.Windows.Forms.Border3DSide.Left |
                    System.Windows.Forms.Border3DSide.Top |
                    System.Windows.Forms.Border3DSide.Middle;

            // When borders can't be merged each header draws all of its sides; otherwise the sides
            // drawn by neighbours are removed.
            if( ! parent.CanMergeAdjacentBorders() )
                return borderSides;

            // get rid of any borders that will be drawn by the rest of
            // the monthview
            //
            if( this.visiblePosition == 0 && monthView.BorderStyle != UIElementBorderStyle.None )
                borderSides &= ~System.Windows.Forms.Border3DSide.Left;

            // Each header leaves its right edge to the next header or to the outer border, so
            // shared edges are not drawn twice.
            borderSides &= ~System.Windows.Forms.Border3DSide.Right;

            // The top edge is dropped only when the month view's own border already covers it.
            if( monthView.BorderStyle != UIElementBorderStyle.None )
                borderSides &= ~System.Windows.Forms.Border3DSide.Top;

            return borderSides;
        }


		#endregion	//Miscellaneous internal and private methods
	}

	#endregion
}
