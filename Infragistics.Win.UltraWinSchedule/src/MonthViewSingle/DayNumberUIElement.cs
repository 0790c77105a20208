using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
    #region DayNumberUIElement

    /// <summary>
    /// UIElement that displays the day number portion of a day.
    /// </summary>
    public class DayNumberUIElement : UIElement
    {

		#region Private Members

        /// <summary>
        /// Holds the label set by InitText; starts empty so a child text element built before
        /// InitText shows nothing rather than failing on null.
        /// </summary>
        private string text = "";

		#endregion Private Members

		#region Constructor

        /// <summary>
        /// Initializes a new <see cref="DayNumberUIElement"/> instance.
        /// </summary>
        /// <param name="parent">The parent <see cref="UIElement"/>.</param>
        public DayNumberUIElement( UIElement parent ) : base( parent ) { }

		#endregion Constructor

		#region Internal Methods

        /// <summary>
        /// Must be called before PositionChildElements, since AddChildUIElements reads this text
        /// when it builds the child text element.
        /// </summary>
        internal void InitText( string text )
        {
            this.text = text;
        }

		#endregion Internal Methods

		#region Overrides

		#region DrawImageBackground

        /// <summary>
        /// Invoked when it is necessary to draw the image in the background of the element
        /// </summary>
        /// <param name="drawParams">Parameters to use while drawing the background image</param>
        protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
        {
            
        }

		#endregion DrawImageBackground

		#region DrawBackColor

        /// <summary>
        /// Invoked when the element's BackColor has to be drawn.
        /// </summary>
        /// <param name="drawParams">Standard drawing parameters.</param>
        protected override void DrawBackColor( ref UIElementDrawParams drawParams )
        {
            // The parent is assumed to be a DayUIElement; the cast throws if this element is ever
            // hosted elsewhere.
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            DateTime dayElementFor = ((DayUIElement)this.Parent).Date;
            // A selected day always paints its header back color, so selection shows even when the
            // day and header appearances match.
            if( monthView.CalendarInfo.SelectedDateRanges.Exists( dayElementFor ) )
            {
                base.DrawBackColor( ref drawParams );
                return;
            }

            AppearanceData dayAppearanceData = new AppearanceData();
            AppearanceData dayHeaderAppearanceData = new AppearanceData();
            // The same flag mask is requested for both resolutions so that the two appearances are
            // compared over the same set of properties.
            AppearancePropFlags flags = (AppearancePropFlags)0x1C110001L;

            monthView.ResolveDayAppearance( 
                dayElementFor, 
                ref dayAppearanceData,
                ref flags
                );
            // The resolve call may clear flags it has satisfied, so the mask is reset before the
            // header is resolved; otherwise the header would be resolved against a reduced mask.
            flags = (AppearancePropFlags)0x1C110001L;
            monthView.ResolveDayHeaderAppearance(
                    dayElementFor,
                    ref dayHeaderAppearanceData,
                    ref flags );
            // When the header would look the same as the day cell, its back color is skipped so
            // the day's own background shows through unchanged.
            if( dayAppearanceData.Equals( dayHeaderAppearanceData ) )
                return;
            base.DrawBackColor( ref drawParams );
        }

		#endregion DrawBackColor

		#region DrawsFocusRect

        /// <summary>
        /// Indicates whether the element draws the focus rect if it has focus.
        /// </summary>
        protected override bool DrawsFocusRect
        {
            get
            {
                UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
                DayUIElement dayElement = (DayUIElement)this.Parent;
                Day day = null;

                // Passing false looks the day up without creating it, so painting never adds Day
                // objects; a date with no Day never draws the focus rect.
                day = monthView.CalendarInfo.GetDay( dayElement.Date, false );
                if (day != null && day.Activated )
                    return true;
                return false;
            }
        }

		#endregion DrawsFocusRect

		#region BorderStyle

        /// <summary>
        /// Border style of this UIElement's borders.
        /// </summary>
        public override Infragistics.Win.UIElementBorderStyle BorderStyle
        {
            get
            {
                return UIElementBorderStyle.None;
            }
        }

		#endregion BorderStyle

		#region ClipChildren

        /// <summary>
        /// Whether children are clipped
        /// </summary>
        protected override bool ClipChildren
        {
            get{ return true; }
        }

		#endregion ClipChildren

		#region PositionChildElements

        /// <summary>
        /// Positions a single day of the current date range.
        /// </summary>
        protected override void PositionChildElements()
        {
            // Children are rebuilt from scratch on every layout pass so stale image and text
            // elements never build up.
            if( this.childElementsCollection != null )
                this.childElementsCollection.Clear();

            this.AddChildUIElements();
        }

		#endregion PositionChildElements

		#endregion Overrides

		#region Private Methods

        private void AddChildUIElements()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            DayUIElement dayElement = (DayUIElement)this.Parent;

            // Set up an appearance using the header appearance resolved
            // based on whether the day is in the selected range or not.
            //
            AppearanceData appData = new AppearanceData();
            // Requests every appearance property; InitAppearance and the header resolve below fill
            // in whatever is still unset.
            AppearancePropFlags requestedProps = (AppearancePropFlags)0x3FFFFFFFFL;
            
            // Ensure we initialize the appearance to pick up any control level settings.
            //
            this.InitAppearance( ref appData, ref requestedProps );

            // Resolve the appearance for the type of day header.
            //
            monthView.ResolveDayHeaderAppearance(
                dayElement.Date, 
                ref appData,
                ref requestedProps );

            // Add the image's UIElement to the collection.
            // Save a reference to it if needed for positioning the text.
            //
            ImageUIElement imageElement = null;
            if( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
            {
                Image image = appData.Image;
                if( image != null )
                    imageElement = new ImageUIElement( this, image );

                if( imageElement != null )
                    this.ChildElements.Add( imageElement );
                
                // Align the elements right away, since we do have the control.
                //
                monthView.AlignImageUIElement( 
                    imageElement, 
                    monthView.ConvertHAlignVAlignToContentAlignment(
                    appData.ImageHAlign,
                    appData.ImageVAlign ));
            }

            // Create the element used to draw the date's "day portion."
            //
            TextUIElement dateTextElement = new TextUIElement( this, this.text );
            Font font = monthView.Font;
            Font tempFont = null;
            // A temporary font is created only when the appearance carries font data; otherwise
            // the control's own font is used and must not be disposed.
            if( appData.HasFontData ) 
            {
                tempFont = appData.CreateFont( font );
                if( null != tempFont )
                    font = tempFont;
            }

            // Without an image the text fills the whole inner area; with one, the text rect is
            // narrowed by the image width on the side the image sits.
            if( imageElement == null )
                dateTextElement.Rect = this.RectInsideBorders;
            else
            {
                int left = this.RectInsideBorders.Left;
                int top = this.RectInsideBorders.Top;
                int width = this.RectInsideBorders.Width;
                int height = this.RectInsideBorders.Height;
                
                // Modify the rectangle of the day number element
                // based on the image's horizontal alignment.
                //
                if( appData.ImageHAlign == HAlign.Left )
                {
                    // With a left-aligned image the text is shifted right and narrowed. For
                    // example, an inner width of 80 with a 16-pixel image gives text from left+16
                    // with width 64.
                    left += imageElement.Rect.Width;
                    width -= imageElement.Rect.Width;
                }
                else if( appData.ImageHAlign == HAlign.Right )
                {
                    // With a right-aligned image only the width shrinks, and the text keeps its
                    // left edge. A centred image leaves the text rect unchanged.
                    width -= imageElement.Rect.Width;
                }

                dateTextElement.Rect = new Rectangle( left, top, width, height );
            }
            // Add the element used to draw the date's "day portion."
            //
            this.ChildElements.Add( dateTextElement );

            // Only the font created above is disposed; the control's Font belongs to the control.
            if( null != tempFont )
                tempFont.Dispose();
        }

        /// <summary>
        /// Initializes resolved appearance data for the day number.
        /// </summary>
        /// <param name="appearance">Data to initialize</param>
        /// <param name="requestedProps">Requested properties</param>
        protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
        {
            DayUIElement dayElement = (DayUIElement)this.Parent;
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            // If the day is in the selected range use the selected day 
            // header appearance, else use the day header appearance.
            //
            if( monthView.IsDaySelected( dayElement.Date ) )
            {
                // A selected day resolves the selected-header appearance and returns early, so the
                // plain header appearance never mixes into it.
                monthView.ResolveSelectedDayHeaderAppearance(
                    dayElement.Date,
                    ref appearance,
                    ref requestedProps );
                return;
            }

            monthView.ResolveDayHeaderAppearance(
                dayElement.Date,
                ref appearance,
                ref requestedProps );
        }

		#endregion Private Methods

    }
	#endregion DayNumberUIElement
}
