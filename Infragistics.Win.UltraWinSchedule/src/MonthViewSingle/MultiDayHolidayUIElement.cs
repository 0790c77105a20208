using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region MultiDayHolidayUIElement

	/// <summary>
	/// 
	/// </summary>
	public class MultiDayHolidayUIElement : UIElement
	{
		/// <summary>
		/// Set when the holiday's start date falls in the displayed month, which keeps the left
		/// border.
		/// </summary>
		private bool hasStartDate = false;
		/// <summary>
		/// Set when the holiday's end date falls in the displayed month, which keeps the right
		/// border.
		/// </summary>
		private bool hasEndDate = false;

		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="holiday"></param>
		/// <param name="hasStartDate"></param>
		/// <param name="hasEndDate"></param>
		public MultiDayHolidayUIElement( UIElement parent, Holiday holiday, bool hasStartDate, bool hasEndDate ) : base( parent )
		{
			PrimaryContext = (object)holiday;
			this.hasStartDate = hasStartDate;
			this.hasEndDate = hasEndDate;
		}

		#endregion // Constructor

		#region Holiday

		/// <summary>
		/// 
		/// </summary>
		public Holiday Holiday 
		{
			get
			{
				return (Holiday)this.PrimaryContext;
			}
		}

		#endregion // Holiday

		#region HasStartDate

		/// <summary>
		/// Indicates whether the start date is present in the currently displayed month.
		/// </summary>
		public bool HasStartDate
		{
			get
			{
				return this.hasStartDate;
			}
			set
			{
				this.hasStartDate = value;
			}
		}

		#endregion // HasStartDate

		#region HasEndDate

		/// <summary>
		/// Indicates whether the end date is present in the currently displayed month.
		/// </summary>
		public bool HasEndDate
		{
			get
			{
				return this.hasEndDate;
			}
			set
			{
				this.hasEndDate = value;
			}
		}

		#endregion // HasEndDate

		#region SelectableItem

		/// <summary>
		/// 
		/// </summary>
		public override ISelectableItem SelectableItem 
		{
			get
			{
				return Holiday;
			}
		}

		#endregion // SelectableItem

		#region BorderSides

		/// <summary>
		/// Sides on which borders should be drawn.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				Border3DSide sides = (Border3DSide)0;
				

				// The left or right border is dropped when the holiday continues beyond the
				// displayed range on that side.
				sides = Border3DSide.All;

				if ( ! HasStartDate )
					sides &= ~Border3DSide.Left;

				if ( ! HasEndDate )
					sides &= ~Border3DSide.Right;

				return sides;
			}
		}

		#endregion // BorderSides

		#region BorderStyle

		/// <summary>
		/// 
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return  UIElementBorderStyle.Solid ;
			}
		}

		#endregion // BorderStyle

		#region ClipChildren

		/// <summary>
		/// 
		/// </summary>
		protected override  bool ClipChildren
		{
			get
			{
				return true;
			}
		}

		#endregion // ClipChildren

		#region PositionChildElements

		/// <summary>
		/// 
		/// </summary>
		protected override  void PositionChildElements( )
		{
			if ( null != this.childElementsCollection )
				this.childElementsCollection.Clear( ); 
			AddChildUIElements( );
		}

		#endregion // PositionChildElements

		#region InitAppearance
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;
			view.ResolveHolidayAppearance( this.Holiday, ref appearance, ref requestedProps );
		}

		#endregion // InitAppearance

		#region AddChildUIElements

		private void AddChildUIElements( )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;

			AppearanceData appData = new AppearanceData( );
			AppearancePropFlags flags = (AppearancePropFlags)0;
			// Must specify AppearancePropFlags.AllRender here.
			//
			flags = AppearancePropFlags.AllRender;
			// The full set of render flags is asked for here, so the image, alignment and font are
			// all filled in and can be read below.
			view.ResolveHolidayAppearance( this.Holiday, ref appData, ref flags );

			ImageUIElement imageEl = null;
			
			if ( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appData.Image;

				if ( null != image )
				{
					imageEl = new ImageUIElement( this, (Image)image );

					// This runs only when an image element was created.
					this.ChildElements.Add( imageEl );

					view.AlignImageUIElement( imageEl, view.ConvertHAlignVAlignToContentAlignment( appData.ImageHAlign, appData.ImageVAlign ) );
				}
			}
			
			Font font = view.Font;
            Font fontToDispose = null;
			if ( appData.HasFontData )
			{
				// A font from CreateFont is disposed at the end of this method, so nothing kept
				// here may hold on to it.
				fontToDispose = appData.CreateFont( font ); // CreateFont takes care of whether font needs to be cloned.
				if ( null != fontToDispose )
					font = fontToDispose;
			}

			// Holiday.Name Text element
			//
			TextUIElement textElement = new TextUIElement( this, view.GetFirstLineOfString( this.Holiday.Name ) );

			// Decide the Horizontal alignment of the text element inside, based on the
			// measured width of the holiday name.
			//
			int widthHolidayText = view.MeasureString( this.Holiday.Name, this.Holiday ).Width;

			// When the name is as wide as the element less the padding on both sides, alignment
			// switches to left so the start of the name stays visible.
			if ( widthHolidayText >= this.Rect.Width - ((UltraMonthViewSingleBase)this.Control).GetHolidayPaddingConst() * 2 )
				appData.TextHAlign = Infragistics.Win.HAlign.Left;
			
			if (null == imageEl)
			{
				textElement.Rect = this.RectInsideBorders;
			}
			else
			{
				int xOffsetForText = this.RectInsideBorders.Left;
				int top = this.RectInsideBorders.Top;
				int width = this.RectInsideBorders.Width;
				int height = this.RectInsideBorders.Height;
                
				// With a left image the text moves right and narrows; with a right image it only
				// narrows; with a centred image the text keeps the full width.
				if ( appData.ImageHAlign == Infragistics.Win.HAlign.Left )
				{
					xOffsetForText += imageEl.Rect.Width;
					width -= imageEl.Rect.Width;
				}
				else if ( appData.ImageHAlign == Infragistics.Win.HAlign.Right )
				{
					width -= imageEl.Rect.Width;
				}
				
				textElement.Rect = new Rectangle( xOffsetForText, top, width, height );

			}

			this.ChildElements.Add( textElement );

			// clean up font if we cloned.
			if ( null != fontToDispose )
				fontToDispose.Dispose();
		}
		#endregion // AddChildUIElements
	}

	#endregion // MultiDayHolidayUIElement
}
