/*
 * Lays out the calculator control's display and button elements. A right-aligned display text sits
 * at the top, and three buttons sit in a row under its right edge. Below them are up to three
 * side-by-side button groups: the custom group when ShowCustomButtons is set, the memory group
 * when ShowMemoryButtons is set, and the main grid, which is always shown. Every size is a fixed
 * design constant multiplied by the ratio of RectInsideBorders to OriginalControlSize, a reference
 * size that changes with the same two flags. Each layout pass detaches the previous children and
 * rebinds them to buttons by element type, creating new elements only when none are left to reuse.
 */
namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Infragistics.Win.UltraWinEditors;

    /// <summary>
    /// Summary description for UltraCalculatorUIElement.
    /// </summary>
    public class UltraCalculatorUIElement : ControlUIElementBase
	{
        /// <summary>
        /// Created on first access with the text "0" followed by the calculator's DecimalSymbol.
        /// The instance is then kept in textElement and added again on every layout pass instead of
        /// going through the reuse helpers.
        /// </summary>
        internal CalculatorTextUIElement TextElement
        {
            get
            {
                if(null == this.textElement)
                {
                    this.textElement = new CalculatorTextUIElement(this, "0" + this.UltraCalculator.DecimalSymbol);
                    textElement.TextHAlign = Infragistics.Win.HAlign.Right;
                }
                return this.textElement;
            }
        }

        public UltraCalculatorUIElement(UltraCalculator ultraCalculator) : base(ultraCalculator, ultraCalculator)
		{
		}

        /// <summary>
        /// Initialize the appearance of this element by resolving the control's appearance and border appearance
        /// </summary>
        /// <param name="appearance">Structure to initialzed</param>
        /// <param name="requestedProps"><see cref=" AppearancePropFlags"/> </param>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            // Resolve the control's appearance
            this.UltraCalculator.ResolveAppearance(ref appearance, ref requestedProps);

            // Initialize the border appearance (our parents)
            base.InitAppearance(ref appearance, ref requestedProps);
        }

        /// <summary>
        /// position the child elements of this element
        /// </summary>
        protected override void PositionChildElements()
        {
            Debug.Assert(this.UltraCalculator != null, "Calculator is null");
            // CalculatorStyle defines only Basic, so this is the only layout; any other value
            // would leave the element with no children.
            if (this.UltraCalculator.CalculatorStyle == CalculatorStyle.Basic)
            {
                this.PositionBasicLayout();
            }
        }

        private void PositionBasicLayout()
        {
            //The new calculater buttons are always changed so initially just pass down these
            //and the text and it will create new ones.
            UIElementsCollection oldFirstPanelElementCollection = childElementsCollection;
            // Clearing the field makes ChildElements start empty. The old collection is kept only
            // so the Get helpers can take elements out of it, and elements they do not reclaim are
            // dropped.
            childElementsCollection = null;

            // Compute a scale factor such that multiplying an original size
            // by the scale factor result in the actual size according to the
            // control's width and height.
            float xScale = 1.0F / OriginalControlSize.Width * this.RectInsideBorders.Width;
            // Example: with both flags off, OriginalControlSize is 204x195. An inside rectangle of
            // 408x390 then gives xScale = 2 and yScale = 2, which doubles every constant below.
            float yScaleToBestFit = (1.0F / OriginalControlSize.Height) * this.RectInsideBorders.Height;

            //Define sizes of the larger elements.
            SizeF textSize              = new SizeF(this.RectInsideBorders.Right-2, defaultTextHeight * yScaleToBestFit);
            SizeF memoryButtonsSizeOrig = new SizeF(defaultEditButtonWidth * xScale, defaultEditButtonHeight * yScaleToBestFit);
            SizeF buttonsSizeOrig       = new SizeF(defaultCalcButtonWidth * xScale, defaultCalcButtonHeight * yScaleToBestFit);
            // Spacings are truncated to whole pixels, so small scales can reduce them to zero.
            int   spacing               = (int)(defaultButtonSpacing * xScale);
            int   spacingVert           = (int)(defaultButtonSpacing * yScaleToBestFit);
            int   memoryButtonsTopSpace = (int)(defaultEditButtonTopSpace * yScaleToBestFit);
            int   textbuttonsVertSpace  = (int)(defaultButtonSpacing * 2 * yScaleToBestFit);

            //Position the text element first.
            this.TextElement.Rect = new Rectangle(this.RectInsideBorders.Location, textSize.ToSize());
            this.ChildElements.Add( this.TextElement );

            //Position the memory buttons.
            Rectangle rectMemoryButtons = new Rectangle(
                new Point( TextElement.Rect.Location.X + TextElement.Rect.Size.Width - memoryButtonsSizeOrig.ToSize().Width,
                           TextElement.Rect.Location.Y + TextElement.Rect.Size.Height + memoryButtonsTopSpace  ),
                memoryButtonsSizeOrig.ToSize());

            Rectangle rectMemoryButtonsOrig = rectMemoryButtons;
            CalculatorButtonUIElement elementBuf;
            // The top button row is built from right to left. Buttons[34] is right-aligned to the
            // text element, then 33 and 32 each step left by one button width plus spacing.
            // Buttons must therefore hold at least 35 entries.
            elementBuf = GetCalculatorButtonUIElement(oldFirstPanelElementCollection, this.UltraCalculator.Buttons[34]);
            elementBuf.Rect = rectMemoryButtons;
            this.ChildElements.Add(elementBuf);
            
            rectMemoryButtons.Offset(-(rectMemoryButtons.Width + spacing), 0);
            elementBuf = GetCalculatorButtonUIElement(oldFirstPanelElementCollection, this.UltraCalculator.Buttons[33]);
            elementBuf.Rect = rectMemoryButtons;
            this.ChildElements.Add(elementBuf);
            
            rectMemoryButtons.Offset(-(rectMemoryButtons.Width + spacing), 0);
            elementBuf = GetCalculatorButtonUIElement(oldFirstPanelElementCollection, this.UltraCalculator.Buttons[32]);
            elementBuf.Rect = rectMemoryButtons;
            this.ChildElements.Add(elementBuf);

            // All three group rectangles start at the text's left edge, one gap below the top
            // button row, and are four button rows plus three gaps tall. Their widths are one
            // column, two columns plus a gap, and five columns plus four gaps. The branches below
            // move and widen them.
            Rectangle rectDefaultButtons = new Rectangle(TextElement.Rect.Location.X,
                rectMemoryButtonsOrig.Bottom + textbuttonsVertSpace,
                buttonsSizeOrig.ToSize().Width, 4 * buttonsSizeOrig.ToSize().Height + spacingVert * 3);

            Rectangle rectativeButtons = new Rectangle(TextElement.Rect.Location.X,
                rectMemoryButtonsOrig.Bottom + textbuttonsVertSpace,
                2 * buttonsSizeOrig.ToSize().Width + spacing, 4 * buttonsSizeOrig.ToSize().Height + spacingVert * 3);

            Rectangle rectNumberButtons = new Rectangle(TextElement.Rect.Location.X,
                rectMemoryButtonsOrig.Bottom + textbuttonsVertSpace,
                5 * buttonsSizeOrig.ToSize().Width + spacing * 4, 4 * buttonsSizeOrig.ToSize().Height + spacingVert * 3);


            //Store the orig with of the buttons for comparison.
            int widthOrig = rectNumberButtons.Width;
            //Temp var to store the extra width that the additional buttons add.
            int widthAdd = 0;
            //The horizontal spacing between calculator button groups.
            int horSpacing = spacing * 3;


            if (this.UltraCalculator.ShowCustomButtons && this.UltraCalculator.ShowMemoryButtons)
            {
                // widthOrig sums the natural widths of every visible group plus the gaps between
                // them. Example at scale 1 with both flags: 196 + 76 + 36 + 12 * 2 = 332. A text
                // width of 398 then gives widthAdd = (398 - 332) / 3 = 22 per group.
                widthOrig += rectativeButtons.Width + rectDefaultButtons.Width + horSpacing * 2;
                widthAdd =  (TextElement.Rect.Width - widthOrig) / 3;

                rectativeButtons.Width += widthAdd;
                rectDefaultButtons.Width += widthAdd;
                // Groups are chained left to right: custom group, then memory group, then main
                // grid, each separated by horSpacing.
                rectDefaultButtons.X = rectativeButtons.Right + horSpacing;
                rectNumberButtons.X = rectDefaultButtons.Right + horSpacing;

                // Custom buttons are indices 24 to 31, placed as two columns of four. The memory
                // group is indices 0 to 3, placed as one column.
                PositionCalcButtonSet(24, 32, 4, rectativeButtons, oldFirstPanelElementCollection);
                PositionCalcButtonSet(0, 4, 4, rectDefaultButtons, oldFirstPanelElementCollection);

                //Position the memory text above the position buttons.
                TextUIElement textUIElement = GetTextUIElement(oldFirstPanelElementCollection, this.UltraCalculator.GetMemoryText());
                // The memory text is placed in the band the top button row occupies, directly
                // above the memory group and just as wide. Inflate then pulls it in by 4 pixels on
                // each side and 2 pixels at top and bottom.
                Rectangle rectMemoryText = new Rectangle(rectDefaultButtons.X, rectDefaultButtons.Y - ((int)memoryButtonsSizeOrig.Height + textbuttonsVertSpace), rectDefaultButtons.Width, (int)memoryButtonsSizeOrig.Height);
                rectMemoryText.Inflate(-4, -2);                
                textUIElement.Rect = rectMemoryText;
                this.ChildElements.Add(textUIElement);
            }
            else if (this.UltraCalculator.ShowCustomButtons)
            {
                widthOrig += rectativeButtons.Width + horSpacing;
                widthAdd = (TextElement.Rect.Width - widthOrig) / 2;

                rectativeButtons.Width += widthAdd;
                rectNumberButtons.X = rectativeButtons.Right + horSpacing;

                PositionCalcButtonSet(24, 32, 4, rectativeButtons, oldFirstPanelElementCollection);
            }
            else if (this.UltraCalculator.ShowMemoryButtons)
            {
                widthOrig += rectDefaultButtons.Width + horSpacing;
                widthAdd = (TextElement.Rect.Width - widthOrig) / 2;

                rectDefaultButtons.Width += widthAdd;
                rectNumberButtons.X = rectDefaultButtons.Right + horSpacing;

                PositionCalcButtonSet(0, 4, 4, rectDefaultButtons, oldFirstPanelElementCollection);

                //Position the memory text above the position buttons.
                TextUIElement textUIElement = GetTextUIElement(oldFirstPanelElementCollection, this.UltraCalculator.GetMemoryText());
                Rectangle rectMemoryText = new Rectangle(rectDefaultButtons.X, rectDefaultButtons.Y - ((int)memoryButtonsSizeOrig.Height + textbuttonsVertSpace), rectDefaultButtons.Width, (int)memoryButtonsSizeOrig.Height);
                rectMemoryText.Inflate(-4, -2);                 
                textUIElement.Rect = rectMemoryText;
                this.ChildElements.Add(textUIElement);
            }
            else
            {
                // With no side groups, the main grid simply spans the text element's full width.
                rectNumberButtons.X = TextElement.Rect.Location.X;
                rectNumberButtons.Width = TextElement.Rect.Size.Width;
            }

            //fit to the required width. we cannot rely on the calculation above since integer rouding might
            //result a bit less than the required width.
            rectNumberButtons.Width  += TextElement.Rect.Location.X + TextElement.Rect.Size.Width - rectNumberButtons.Right;
            // The main grid is indices 4 to 23, twenty buttons in five columns of four. The line
            // above first stretches its width so its right edge meets the text element's right
            // edge, which absorbs the truncation from the widthAdd divisions.
            PositionCalcButtonSet(4, 24, 4, rectNumberButtons, oldFirstPanelElementCollection);
        }

        /// <summary>
        /// Fills rectBound column by column, top to bottom, with consecutive Buttons from
        /// startIndex up to but not including endIndex. The scale is recomputed here the same way
        /// PositionBasicLayout computes it.
        /// </summary>
        private void PositionCalcButtonSet(int startIndex, int endIndex, int rowCount, Rectangle rectBound, UIElementsCollection oldElements)
        {
            // Compute a scale factor such that multiplying an original size
            // by the scale factor result in the actual size according to the
            // control's width and height.
            float xScale = 1.0F / OriginalControlSize.Width * this.RectInsideBorders.Width;
            float yScale = 1.0F / OriginalControlSize.Height * this.RectInsideBorders.Height;
            SizeF buttonsSizeOrig = new SizeF(defaultCalcButtonWidth * xScale, defaultCalcButtonHeight * yScale);
            int spacing = (int)(defaultButtonSpacing * xScale);
            int spacingVert = (int)(defaultButtonSpacing * yScale);

            // Ceiling division. For example, 8 buttons in 4 rows give 2 columns, and 20 buttons
            // give 5 columns.
            int colCount = (endIndex - startIndex) / rowCount;
            if ((endIndex - startIndex) % rowCount != 0)
                ++colCount;
            Rectangle rectBufInner = new Rectangle(rectBound.Location, buttonsSizeOrig.ToSize());
            // Spare width is shared among columns. Example: a bound 100 wide with 36-pixel
            // buttons, 4-pixel spacing and 2 columns leaves 100 - 76 = 24, so widthAdd = 12.
            int widthRemainder = rectBound.Width - (rectBufInner.Width * colCount + spacing * (colCount - 1));
            int widthAdd = widthRemainder / colCount;

            int counterIndex = startIndex;
            for (int i = 0; i < colCount; i++)
            {
                rectBufInner.Y = rectBound.Location.Y;
                for (int j = 0; j < rowCount; j++)
                {
                    CalculatorButtonUIElement elementBuf = GetCalculatorButtonUIElement(oldElements, this.UltraCalculator.Buttons[counterIndex]);
                    elementBuf.Rect = rectBufInner;

                    // The last column is stretched to rectBound.Right, which absorbs any pixels
                    // lost to integer division.
                    if (i == colCount - 1)
                    {
                        Rectangle rectmod = elementBuf.Rect;
                        rectmod.Width += rectBound.Right - rectmod.Right;
                        elementBuf.Rect = rectmod;
                    }
                    else
                    {
                        Rectangle rectmod = elementBuf.Rect;
                        rectmod.Width += widthAdd;
                        elementBuf.Rect = rectmod;
                    }

                    //Adjust the height on the last element for rounding issues.
                    if (j == rowCount - 1)
                    {
                        Rectangle rectmod = elementBuf.Rect;
                        // The last row is stretched down to one pixel above the inside-border
                        // bottom. rectBufInner keeps its unstretched height, so this does not
                        // change where the next column starts.
                        rectmod.Height += this.RectInsideBorders.Bottom - rectBufInner.Bottom - 1;
                        elementBuf.Rect = rectmod;
                    }

                    this.ChildElements.Add(elementBuf);

                    // Each row advance uses the base button height plus vertical spacing, never
                    // the stretched height.
                    rectBufInner.Y += rectBufInner.Height + spacingVert;
                    counterIndex++;
                }
                rectBufInner.X = rectBufInner.Right + spacing;                
            }
        }

        /// <summary>
        /// Takes any leftover CalculatorButtonUIElement from the old collection, regardless of
        /// which button it showed before, and rebinds it through Initialize. A new element is
        /// constructed only when none is left.
        /// </summary>
        CalculatorButtonUIElement GetCalculatorButtonUIElement( UIElementsCollection oldElements, CalculatorButton buttonContext )
        {
            CalculatorButtonUIElement element = (CalculatorButtonUIElement)UIElement.ExtractExistingElement(oldElements, typeof(CalculatorButtonUIElement), true);
            if (element == null)
            {
                element = new CalculatorButtonUIElement(this, buttonContext);
            }
            else
            {
                element.Initialize(buttonContext);
            }
            return element;
        }

        /// <summary>
        /// Follows the same reuse pattern for the memory text. The border and alignment are set on
        /// every call, so reused and new elements end up styled alike.
        /// </summary>
        TextUIElement GetTextUIElement( UIElementsCollection oldElements, string text )
        {
            TextUIElement element = (TextUIElement)UIElement.ExtractExistingElement(oldElements, typeof(TextUIElement), true);
            if (element == null)
            {
                element = new TextUIElement(this, text);
            }
            else
            {
                element.Text = text;
            }
            element.BorderStyle     = UIElementBorderStyle.Inset;
            element.TextHAlign      = Infragistics.Win.HAlign.Center;
            element.TextVAlign      = Infragistics.Win.VAlign.Middle;
            return element;
        }

        #region Private Class Helper Vars
        /// <summary>
        /// These design-unit sizes apply at OriginalControlSize. Every layout value is one of them
        /// multiplied by the current scale.
        /// </summary>
        private readonly int defaultTextHeight        = 24;
        private readonly int defaultCalcButtonHeight  = 28;
        private readonly int defaultCalcButtonWidth   = 36;
        private readonly int defaultEditButtonHeight  = 29;
        private readonly int defaultEditButtonWidth   = 63;
        private readonly int defaultEditButtonTopSpace= 12;
        private readonly int defaultButtonSpacing= 4;
        private CalculatorTextUIElement textElement = null;

        #endregion Private Class Helper Vars

        #region Private Class Helper Properties
        /// <summary>
        /// Returns the UltraCalculator that this UIElement is associated with.
        /// </summary>
        private UltraCalculator UltraCalculator
        {
            get
            {
                // This is null when the hosting control is not an UltraCalculator, and most
                // callers dereference it without checking.
                return this.Control as UltraCalculator;
            }
        }

        private System.Drawing.Size OriginalControlSize
        {
            get
            {
                // The reference width starts at 248x195, which covers the layout with memory
                // buttons shown and custom buttons hidden. Hiding memory buttons subtracts 44, and
                // showing custom buttons adds 84. With custom buttons on and memory buttons off,
                // the width is 248 - 44 + 84 = 288.
                int calcButtonWidthWOBorder = defaultCalcButtonWidth + defaultButtonSpacing;//36 is button width and 4 is button horizontal spacing
                int originalWidth = 248;
                int originalHeight = 195;

                if (!this.UltraCalculator.ShowMemoryButtons)
                    originalWidth -= calcButtonWidthWOBorder + defaultButtonSpacing;
                if (this.UltraCalculator.ShowCustomButtons)
                    originalWidth += (calcButtonWidthWOBorder * 2 + defaultButtonSpacing);

                return new System.Drawing.Size( originalWidth, originalHeight);
            }
        }

        #endregion Private Class Helper Properties

        #region Base Class Override

        /// <summary>
        /// Gets the border style of the element
        /// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				// The border style is taken directly from the calculator control rather than being
				// stored on the element.
				return this.UltraCalculator.BorderStyle;
			}
		}
        #endregion
    }
}
