namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	using System;
	using System.Drawing;
	using Infragistics.Shared;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinSchedule;

	/// <summary>
	///  Class representing a SingleDayHolidayUIElement.
	/// </summary>
    
	public class SingleDayHolidayUIElement : UIElement
	{
		/// <summary>
		/// Creates a new instance of a SingleDayHolidayUIElement.
		/// </summary>	
		/// <param name="parent">Parent UIElement.</param>
		/// <param name="holiday">The holiday to display.</param>
		public SingleDayHolidayUIElement( UIElement parent, Holiday holiday )
			: base( parent )
		{
			// The holiday is stored as the primary context, and Holiday and SelectableItem read it
			// back by casting.
			this.PrimaryContext = holiday;
		}

		/// <summary>
		/// Returns the <see cref=" Holiday"/> object for this element.
		/// </summary>
		public Holiday Holiday
		{
			get { return (Holiday)this.PrimaryContext; }
		}


		/// <summary>
		/// Returns the <see cref="ISelectableItem"/> associated with the ItemUIElement's primary context.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get { return this.Holiday; }
		}

		/// <summary>
		/// Returns a value indicating the <see cref="UIElementBorderStyle"/> used for this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get 
			{
				return UIElementBorderStyle.Solid;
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
		/// Called when the element must layout its children.
		/// </summary>
		protected override void PositionChildElements()
		{
			if ( this.childElementsCollection != null )
				childElementsCollection.Clear();

			AddChildUIElements();
		}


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
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
			
			monthView.ResolveHolidayAppearance( this.Holiday, ref appearance, ref requestedProps );
		}


		private void AddChildUIElements()
		{
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			AppearanceData tmpAppearance = new AppearanceData();
			AppearancePropFlags tmpRequestedProps = 0;
			tmpRequestedProps = AppearancePropFlags.AllRender;
			monthView.ResolveHolidayAppearance( this.Holiday, ref tmpAppearance, ref tmpRequestedProps );

			// add a child image for the holiday if one was specified
			ImageUIElement tmpImageUIElement = null;

			// The image element is created only when an image was set and is not null.
			if ( tmpAppearance.HasPropertyBeenSet( AppearancePropFlags.Image	) )
			{
				Image tmpImage = tmpAppearance.Image;
				if ( tmpImage != null )
				{
					tmpImageUIElement = new ImageUIElement( this, tmpImage );
				}
				if ( tmpImageUIElement != null )
					this.ChildElements.Add( tmpImageUIElement );
				monthView.AlignImageUIElement( tmpImageUIElement, monthView.ConvertHAlignVAlignToContentAlignment( tmpAppearance.ImageHAlign, tmpAppearance.ImageVAlign ) );	
			}

			// create the font
			Font font = monthView.Font;
			// The font is created only from the appearance and is disposed at the end of this
			// method.
			Font tmpFont = null; // just using this temporarily for dispose reasons

			if ( tmpAppearance.HasFontData )
			{
				tmpFont = tmpAppearance.CreateFont( font );
				if ( tmpFont != null ) 
					font = tmpFont;
			}

			// Only the first line of the name is shown, while the width check below measures the
			// full name.
			TextUIElement tmpTextUIElement = new TextUIElement( this, monthView.GetFirstLineOfString( this.Holiday.Name ) );

			// Measure the text, if the text doesn't fit we need to align it to the left.
			Size textSize = monthView.MeasureString(this.Holiday.Name, this.Holiday);
			// A name at least as wide as the element minus padding on both sides is left-aligned.
			// For example, with width 100 and padding 3, any name 94 or wider is left-aligned.
			if ( textSize.Width >= this.Rect.Width - monthView.GetHolidayPaddingConst() * 2 )
				tmpAppearance.TextHAlign = HAlign.Left;
			
			// Without an image, the text fills the whole inner area.
			if ( tmpImageUIElement == null )
			{
				tmpTextUIElement.Rect = this.RectInsideBorders;
			}
			else
			{
				int left = this.RectInsideBorders.Left;
				int top = this.RectInsideBorders.Top;
				int width = this.RectInsideBorders.Width;
				int height = this.RectInsideBorders.Height;

				// A left-aligned image pushes the text right. A right-aligned image only narrows
				// it. Any other alignment keeps the text at full width, overlapping the image.
				if ( tmpAppearance.ImageHAlign == HAlign.Left )
				{
					left += tmpImageUIElement.Rect.Width;
					width -= tmpImageUIElement.Rect.Width;
				}
				else if ( tmpAppearance.ImageHAlign == HAlign.Right )
				{
					width -= tmpImageUIElement.Rect.Width;
				}

				tmpTextUIElement.Rect = new Rectangle( left, top, width, height );
			}
			this.ChildElements.Add( tmpTextUIElement );

			if ( tmpFont != null )
			{
				tmpFont.Dispose();
			}
		}
	}
}
