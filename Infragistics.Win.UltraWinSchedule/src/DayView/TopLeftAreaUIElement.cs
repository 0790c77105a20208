using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    /// <summary>
    /// Element that contains the area above the descriptors in the left side of the calendar
    /// </summary>
    public class TopLeftAreaUIElement : UIElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopLeftAreaUIElement"/> class.
        /// </summary>
        /// <param name="parent">The parent element</param>
        public TopLeftAreaUIElement(UIElement parent): base(parent)
        {
        }

        #region DrawImageBackground

        /// <summary>
        /// Overriden DrawImageBackground so that no image background is drawn for this element
        /// </summary>
        /// <param name="drawParams">The draw params.</param>
        protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
        {
        }
        #endregion

        #region DrawBorders

        /// <summary>
        /// Overriden DrawBorder so that no border off element is drawn
        /// </summary>
        /// <param name="drawParams">The draw params.</param>
        protected override void DrawBorders(ref UIElementDrawParams drawParams)
        {
            // no need for a border around this element
        }
        #endregion
 
        #region InitAppearance

        /// <summary>
        /// Resolves the appearance from the time slot descriptor appearance of the DayView
        /// </summary>
        /// <param name="appearance">The appearance to merge to.</param>
        /// <param name="requestedProps">The requested props.</param>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            this.DayView.ResolveTimeSlotDescriptorAppearance( ref appearance, ref requestedProps );
        }

        #endregion InitAppearance

        #region DayView

		/// <summary>
        /// Gets the associated DayView
        /// </summary>
        internal UltraDayView DayView
        {
            get
            {
				// Use the Control to get the DayView.
				return (UltraDayView)this.Control;
			}
        }

        #endregion // DayView

        #region PositionChildElements

        /// <summary>
        /// Posictions the image child element
        /// </summary>
        protected override void PositionChildElements()
        {
            // Old children are discarded so the image element is rebuilt every layout pass.
            childElementsCollection = null;

			// Create an image element that is sized and aligned according to the resolved appearance.
			Rectangle rect;
            AppearanceData appData;
			AppearancePropFlags requestedProps = AppearancePropFlags.Image|AppearancePropFlags.ImageHAlign|
				AppearancePropFlags.ImageVAlign;

            appData = default(AppearanceData);
			this.InitAppearance( ref appData, ref requestedProps );
	
			// nothing to position if we don't have an image
			if ( appData.Image==null || !(appData.Image is Image)) 
				return;

			Image image = appData.Image;

			HAlign hAlign = HAlign.Default;
			VAlign vAlign = VAlign.Default;

			ImageUIElement imageElement = new ImageUIElement( (UIElement)this, (Image)image );
			// Default alignment centers the image both ways.
			if (appData.ImageHAlign==HAlign.Default)
				hAlign = HAlign.Center;
			else
				hAlign = appData.ImageHAlign;

			if (appData.ImageVAlign==VAlign.Default)
				vAlign = VAlign.Middle;
			else 
				vAlign = appData.ImageVAlign;
			
			// subtract the border
			rect = RectInsideBorders;
			// Two pixels come off each side, e.g. a 40 pixel wide area leaves 36.
			rect.X += 2;
			rect.Width -= 2;
			rect.Width -= 2;
			rect.Y += 2;

			rect.Height -= 2;
			rect.Height -= 2;

			// resize the rect to only fit the image size
			switch (hAlign) 
			{
				case HAlign.Left:
				case HAlign.Default:
					// The rectangle only shrinks to the image size; a larger image keeps the full
					// inner area.
					if (image.Width<rect.Width) 	// resize rect if image size is smaller
						rect.Width = image.Width;
					break;
				case HAlign.Center:
					if (image.Width<rect.Width) {
						// Centering splits the spare width, e.g. 36 wide with a 16 pixel image
						// starts 10 pixels in.
						rect.X = rect.X + (rect.Width-image.Width)/2;
						rect.Width = image.Width;
					}
					break;
				case HAlign.Right:
					if (image.Width<rect.Width) {
						rect.X = rect.Right - image.Width;
						rect.Width = image.Width;
					}
					break;
			}

			switch (vAlign) 
			{
				case VAlign.Top:
					if (image.Height<rect.Height)	// resize rect if image size is smaller
						rect.Height = image.Height;
					break;

				case VAlign.Default:
				case VAlign.Middle:
					if (image.Height<rect.Height) {
						rect.Y = rect.Y + (rect.Height-image.Height)/2;
						rect.Height = image.Height;
					}
					break;
				case VAlign.Bottom:
					if (image.Height<rect.Height) {
						rect.Y = rect.Bottom - image.Height;
						rect.Height = image.Height;
					}
					break;
			}

			imageElement.Rect = rect;
			base.ChildElements.Add(imageElement);
		}
        #endregion // PositionChildElements
    }
}
