namespace Infragistics.Win.UltraWinSchedule
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinSchedule;
    using Infragistics.Win.UltraWinSchedule.MonthViewSingle;

    /// <summary>
    /// Class UltraMonthViewSingleUIElement
    /// </summary>
    public class UltraMonthViewSingleUIElement : ControlUIElementBase
    {
        #region Constructor
        /// <summary>
        /// Creates a new instance of a UltraMonthViewSingleUIElement
        /// </summary>
		public UltraMonthViewSingleUIElement( UltraMonthViewSingle ultraMonthViewSingle )
            : base( ultraMonthViewSingle, ultraMonthViewSingle )
        {
        }
		#endregion //Constructor

		#region Base Class Overrides

		#region SupportsVerticalMousePanning

		// Support mouse panning
		//
		/// <summary>
		/// Indicates that the element supports vertical mouse panning.
		/// </summary>
		protected override bool SupportsVerticalMousePanning
		{
			get
			{
				return true;
			}
		}
		#endregion // SupportsVerticalMousePanning

		#region OnMousePanVertical

		// Support mouse panning
		// We want to scroll smoothly so we should scroll as close as other panning
		// exactly the details on a scrollbar. This means that we want to scroll 3 lines
		// for every 100 clicks. If the user pans less than 100, we'll scroll less. If the
		// user pans more than 100 we can scroll 1 or more large changes (with some fraction of 
		// a large change)
		// 
		/// <summary>
		/// Indicates the amount the control should scroll as a result of mouse panning.
		/// </summary>
		/// <param name="delta">Vertical scrolling used for mouse panning(multiple of 100 - number of clicks * 100).</param>
		protected override void OnMousePanVertical( int delta )
		{
			// A zero delta gives no direction, so nothing scrolls.
			if ( delta == 0 )
				return;

			// This is an as-cast, so a control of any other type would fail at the first property
			// access below.
			UltraMonthViewSingle monthElem = this.Control as UltraMonthViewSingle;

			// first check the direction
			bool isUp = delta < 0;
			// assume we use a small change
			int change = monthElem.ScrollChangeSmall;

			ScrollEventType eventType = isUp ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement;

			// Deltas of 200 or less, meaning two clicks or fewer, always scroll one small change.
			if ( Math.Abs( delta ) > 200 ) // more than 2 clicks
			{
				// scroll change is based on number of clicks using a small change
				change = monthElem.ScrollChangeSmall * Math.Abs( delta ) / 100;

				// Only an exact match with the large change is reported as a large step. Larger
				// amounts are reported as thumb tracking.
				if ( change == monthElem.ScrollChangeLarge )
				{
					// if the change is a large change, set the event to a large change
					eventType = isUp ? ScrollEventType.LargeDecrement : ScrollEventType.LargeIncrement;
				}
				else if ( change > monthElem.ScrollChangeLarge )
				{
					// otherwise, if it's a fraction of a large change set it to the thumb track
					eventType = ScrollEventType.ThumbTrack;
				}
			}

			monthElem.ScrollControl( change, isUp, eventType, true );
		}
		#endregion // OnMousePanVertical

		
		/// <summary>
		/// Determines how to draw the border used by this element
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get 
			{
				UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)this.Control;
				return ultraMonthViewSingle.GetResolvedBorderStyle();
			}
		}


		/// <summary>
		/// Returns a bitmask that represents the current state for the control.
		/// </summary>
		protected override long CurrentState
		{
			get
			{
				UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)this.Control;
				// The control's state is cast to int before widening to long, so bits above 32 are
				// not carried.
				return (int)ultraMonthViewSingle.CurrentState;
			}
		}


		/// <summary>
		/// Returns the <see cref="KeyActionMappingsBase"/> instance containing the key action mappings.
		/// </summary>
		protected override KeyActionMappingsBase KeyActionMappings
		{
			get
			{
				UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)this.Control;
				return ultraMonthViewSingle.KeyActionMappings;
			}
		}


		/// <summary>
		/// Performs a key action
		/// </summary>
		/// <param name="actionCode">Enumerator which represents the action to perform.</param>
		/// <param name="shiftKeyDown"><b>true</b> if the Shift key is pressed, otherwise <b>false</b>.</param>
		/// <param name="ctlKeyDown"><b>true</b> if the Ctrl key is pressed, otherwise <b>false</b>.</param>
		/// <returns>If the action was performed <b>true</b> is returned, otherwise <b>false</b>.</returns>
		protected override bool PerformKeyAction( Enum actionCode, bool shiftKeyDown, bool ctlKeyDown )
		{
			UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)this.Control;

			ultraMonthViewSingle.PerformKeyAction( actionCode, shiftKeyDown, ctlKeyDown );

			// This always reports the action as performed, whatever the control did.
			return true;
		}




		/// <summary>
		/// Gets the border sides that this element wants drawn
		/// </summary>
		/// <remarks>
		/// <p class="body">Derived elements can override this property to change which sides
		/// of its border is drawn.</p>
		/// </remarks>
		public override Border3DSide BorderSides
		{
			get
			{
				return Border3DSide.All;
			}
		}
		

		/// <summary>
		/// Allocates an array that will be used to hold references to the child elements of this element.
		/// </summary>
		protected override int ChildElementArrayCapacity
		{
			get 
			{
				return 10; 
			}

		}


		/// <summary>
		/// Creates and positions the child elements of this element.
		/// </summary>
		protected override void PositionChildElements()
		{
			int totalHeaderHeight = 0;

			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			
			MonthViewSingle.PreWeekAreaUIElement preWeekAreaElement = null;

			// The previous children are kept aside so that existing elements can be extracted and
			// reused below, instead of being recreated.
			UIElementsCollection oldElements = this.childElementsCollection;
			if ( this.childElementsCollection != null )
				this.childElementsCollection = null;
			
			// With no visible weeks or days, the element is left with no children.
			if ( monthView.VisibleWeeks < 1 || monthView.GetNumberOfVisibleDays() == 0 )
				return;

			// The header height is subtracted from the week-number and month areas, so the header
			// has to be laid out first.
			if ( monthView.DayOfWeekHeadersVisible )
			{
				totalHeaderHeight = this.AddDayOfWeekHeaderAreaUIElement( oldElements).Height;
			}

			// An empty rectangle has zero width, so the month area takes the full width when the
			// scrollbar is hidden.
			Rectangle scrollbarRect = new Rectangle();
			if ( monthView.ScrollbarVisible )
			{
				scrollbarRect = this.ConfigureScrollbar();
			}

			if ( this.UltraMonthViewSingle.WeekNumbersVisible )
			{
				int rectHeight = this.RectInsideBorders.Height;
				int rectWidth = monthView.GetPreWeekAreaWidth();
				Rectangle preWeekRect = new Rectangle( this.RectInsideBorders.Left, this.RectInsideBorders.Top + totalHeaderHeight, rectWidth, rectHeight - totalHeaderHeight );
				preWeekAreaElement = this.CreatePreWeekAreaUIElement( oldElements, preWeekRect );
			}

			int leftAdjustment = 0;
		
			if ( preWeekAreaElement != null )
			{
				leftAdjustment = preWeekAreaElement.Rect.Width;
			}

			// The month area fills the space right of the week numbers, left of the scrollbar and
			// below the headers. For example, with an inner width of 500, week numbers 30 and
			// scrollbar 17, the width is 453.
			Rectangle monthRect = new Rectangle( this.RectInsideBorders.Left + leftAdjustment, this.RectInsideBorders.Top + totalHeaderHeight, this.RectInsideBorders.Width - scrollbarRect.Width - leftAdjustment, this.RectInsideBorders.Height - totalHeaderHeight  );
			this.CreateMonthAreaUIElement( oldElements, monthRect );

			if ( monthView.ScrollbarVisible )
			{
				Rectangle rect = scrollbarRect;
				// The scrollbar is added last, after the month area.
				this.CreateScrollbarUIElement( oldElements, rect );
			}
		}
		
		
		/// <summary>
		/// Gets the Cursor for the element.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
	
				UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
				AppearanceData appearance = new AppearanceData();	
				AppearancePropFlags requestedProps = AppearancePropFlags.Cursor;
				monthView.ResolveControlAppearance( ref appearance, ref requestedProps );
				if ( appearance.Cursor != null )
				{
					return appearance.Cursor;
				}

				return Cursors.Default;
			
			}
		}

		/// <summary>
		/// Gets a value indicating whether the client area of child elements is clipped to the bounds of the element.
		/// </summary>
		protected override bool ClipChildren
		{
			get 
			{ 
				// always clip, the child elements as these elements can be placed outside the
				// MonthArewAreaUIElement
				return true;
			}
		}
		#endregion Base Class Overrides

		#region Private Methods

		#region ConfigureScrollbar
		
		private Rectangle ConfigureScrollbar()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			
			// The scrollbar sits against the inner right edge and spans the full inner height,
			// including the header row.
			int left = this.RectInsideBorders.Left + ( this.RectInsideBorders.Width - this.UltraMonthViewSingle.GetScrollbarWidth() );
			int top = this.RectInsideBorders.Top;
			int width = monthView.GetScrollbarWidth();
			int height = this.RectInsideBorders.Height;
			return new Rectangle( left, top, width, height );
		}
		#endregion ConfigureScrollbar

		#region AddDayOfWeekHeaderAreaUIElement

		private Rectangle AddDayOfWeekHeaderAreaUIElement( UIElementsCollection oldElements )
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

			Rectangle headerRect = this.UltraMonthViewSingle.GetGenericHeaderRect();
			int headerHeight = headerRect.Height;

			// The header width leaves out the scrollbar, but it starts at the left edge above the
			// week-number column.
			int width = ((UIElement)this.ControlElement).RectInsideBorders.Width;
			if ( this.UltraMonthViewSingle.ScrollbarVisible )
				width -= this.UltraMonthViewSingle.GetScrollbarWidth();

			Rectangle rect = new Rectangle( this.RectInsideBorders.Left, this.RectInsideBorders.Top, width, headerHeight );

			this.CreateDayOfWeekHeaderAreaUIElement( oldElements, rect );

			return rect;
		}
		#endregion AddDayOfWeekHeaderAreaUIElement

			#region CreatePreWeekAreaUIElement

		private MonthViewSingle.PreWeekAreaUIElement CreatePreWeekAreaUIElement( UIElementsCollection oldElements,Rectangle rect )
		{
			// Passing true to ExtractExistingElement takes the element out of the old collection,
			// so each old element is reused at most once.
			MonthViewSingle.PreWeekAreaUIElement preWeekAreaElement = (MonthViewSingle.PreWeekAreaUIElement)UIElement.ExtractExistingElement(oldElements, typeof(MonthViewSingle.PreWeekAreaUIElement),true);
			if (preWeekAreaElement == null)
			{
				preWeekAreaElement = new MonthViewSingle.PreWeekAreaUIElement( this );
			}
			preWeekAreaElement.Rect = rect;
			this.ChildElements.Add( preWeekAreaElement );
			return preWeekAreaElement;
		}
		#endregion CreatePreWeekAreaUIElement

		#region CreateDayOfWeekHeaderAreaUIElement

		private void CreateDayOfWeekHeaderAreaUIElement( UIElementsCollection oldElements, Rectangle rect )
		{
			MonthViewSingle.DayOfWeekHeaderAreaUIElement headerAreaElement = (MonthViewSingle.DayOfWeekHeaderAreaUIElement)UIElement.ExtractExistingElement(oldElements, typeof(MonthViewSingle.DayOfWeekHeaderAreaUIElement),true);
			if (headerAreaElement == null)
			{
				headerAreaElement = new MonthViewSingle.DayOfWeekHeaderAreaUIElement( this );
			}
			headerAreaElement.Rect = rect;
			this.ChildElements.Add( headerAreaElement );
		}
		#endregion CreateDayOfWeekHeaderAreaUIElement

		#region CreateScrollbarUIElement
		
		private void CreateScrollbarUIElement ( UIElementsCollection oldElements, Rectangle rect )
		{
			UIElement scrollbarUIElement = (UIElement)UIElement.ExtractExistingElement( oldElements, typeof(Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement), true);
			if (scrollbarUIElement == null)
			{
				// A new scrollbar element is bound to the control's scrollBar instance.
				scrollbarUIElement = new Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement( this, this.UltraMonthViewSingle.scrollBar );
			}
			scrollbarUIElement.Rect = rect;
			this.ChildElements.Add( scrollbarUIElement );
			
		}
		#endregion //CreateScrollbarUIElement

		#region CreateMonthArea

		private void CreateMonthAreaUIElement( UIElementsCollection oldElements, Rectangle rect )
		{
			MonthViewSingle.MonthAreaUIElement monthAreaUIElement = (MonthViewSingle.MonthAreaUIElement)UIElement.ExtractExistingElement(oldElements, typeof(MonthViewSingle.MonthAreaUIElement),true);
			if (monthAreaUIElement == null)
			{
				monthAreaUIElement = new MonthViewSingle.MonthAreaUIElement( this );
			}
			monthAreaUIElement.Rect = rect;
			this.ChildElements.Add( monthAreaUIElement );
		}
		#endregion CreateMonthAreaUIElement

		#endregion Private Methods

        #region Internal Methods

        #region InitAppearance
		/// <summary>
		/// Returns the <see cref="AppearanceData"/> for an element.
		/// </summary>
		/// <param name="appearance">AppearanceData to load</param>
		/// <param name="requestedProps">Flags specifying the AppearanceData elements to load.</param>
		/// <remarks>
		/// <p class="code">In general, the InitAppearance() method is used in conjunction with the ResolveAppearance() method. 
		/// The InitAppearance() method is used to cause an element to load its AppearanceData with the property values it wants to inherit 
		/// from its parent element. The ResolveAppearance() method is then called by the typical <see cref="Control"/> of an 
		/// <see cref="UIElement"/> object. The ResolveAppearance() method will make sure that the appearance object is initialized with the values 
		/// the control has been set to display along with its current state. Please see help for the ResolveAppearance() method for more 
		/// information about how properties of the AppearanceData will be set.
		/// When an element is calculating its own default appearance, calls InitAppearance, thus loading the AppearanceData up with
		/// whatever its parent wants it to inherit. Then, it calls ResolveAppearance on its control. This will cause all palates to override
		/// the settings loaded in by the parent if not explicitly set and will make sure the return AppearanceData contains the default
		/// look for the element.</p>
		/// </remarks>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
			monthView.ResolveControlAppearance( ref appearance, ref requestedProps );
		}
		#endregion InitAppearance
        #endregion // Internal Methods

		#region Properties

			#region UltraMonthViewSingle
		/// <summary>
		/// Return the UltraMonthViewSingle object.
		/// </summary>
		public UltraMonthViewSingle UltraMonthViewSingle
		{
			get
			{
				return (UltraMonthViewSingle)this.Control;
			}
		}
		#endregion UltraMonthViewSingle 

		#endregion Properties

    }

}
