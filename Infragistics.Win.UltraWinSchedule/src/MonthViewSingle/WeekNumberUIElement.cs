using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// UIElement used to display the week number.
	/// </summary>
	public class WeekNumberUIElement : UIElement
	{
        /// <summary>
        /// -1 means no week number was given; the one-argument constructor leaves it at -1.
        /// </summary>
        private int weekNumber = -1;
        private DateTime firstVisibleDayInWeek;
        /// <summary>
        /// Zero-based row among the visible weeks. GetBorderSides checks it against 0 and
        /// VisibleWeeks - 1 to decide which borders to drop.
        /// </summary>
        private int visiblePosition = -1;

		/// <summary>
		/// Initializes a new <see cref="WeekNumberUIElement"/>
		/// </summary>
		public WeekNumberUIElement(UIElement parent) : base(parent)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="WeekNumberUIElement"/>
		/// </summary>
		public WeekNumberUIElement(UIElement parent, int weekNumber, DateTime firstVisibleDayInWeek, 
            int visiblePosition) : base(parent)
		{
			this.weekNumber = weekNumber;
			this.firstVisibleDayInWeek = firstVisibleDayInWeek;
            this.visiblePosition = visiblePosition;
		}

		/// <summary>
		/// Returns the border sides. Overrode it so no borders are suppressed if the 
		/// element is merged.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// With no border style there are no sides to draw, so merging is not worked out.
				if (this.BorderStyle == UIElementBorderStyle.None)
					return 0;
		
				return this.GetBorderSides();
			}
		}

		/// <summary>
		/// Returns the border style of this element. Overrode it so we can resolve it
		/// at run-time.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
                // The style is looked up on the control each time, so a change to the control's
                // setting shows at the next paint without rebuilding this element.
                UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
                return monthView.GetResolvedBorderStyleWeekNumber();
			}
		}

		/// <summary>
		/// Positions the child elements.
		/// </summary>
		protected override void PositionChildElements()
		{
            // The children are rebuilt from scratch on every layout pass, so old image and text
            // elements are not kept or reused.
            if (this.childElementsCollection != null)
                this.childElementsCollection.Clear();

			this.AddChildUIElements();		
		}

		/// <summary>
		/// Initialize the appearance with the desired property values.
		/// </summary>
		/// <param name="appearance">OUT, the AppearanceData struture to initialize.</param>
		/// <param name="requestedProps">The properties that are wanted to be resolved.</param>
		protected override void InitAppearance(ref AppearanceData appearance, 
            ref AppearancePropFlags requestedProps)
		{
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            monthView.ResolveWeekHeaderAppearance(this.firstVisibleDayInWeek, 
                ref appearance, ref requestedProps);
		}

		/// <summary>
		/// Returns the week number that this uielement is bound to.
		/// </summary>
		public int WeekNumber
		{
			get{ return this.weekNumber;}
		}

        internal DateTime FirstVisibleDayInWeek
        {
            get { return this.firstVisibleDayInWeek; }
        }

		/// <summary>
		/// Adds children elements.
		/// </summary>
		private void AddChildUIElements()
		{
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;

            AppearanceData appearance = new AppearanceData();
            AppearancePropFlags flags = 0;
			// This requests a large set of appearance flags at once so that the image, font and
			// alignment values below all get resolved in one call.
			flags = (AppearancePropFlags)17179869183;
            monthView.ResolveWeekHeaderAppearance(this.firstVisibleDayInWeek.Date, 
                ref appearance, ref flags);

			if (appearance.HasPropertyBeenSet(AppearancePropFlags.Image))
			{
				ImageUIElement imgElem = null;
				Image image = appearance.Image;

				if (image != null)
				{                     
					imgElem = new ImageUIElement(this, (Image)image);
				}

				if (imgElem != null)
					this.ChildElements.Add(imgElem);
                monthView.AlignImageUIElement(imgElem, 
                    monthView.ConvertHAlignVAlignToContentAlignment(
                        appearance.ImageHAlign, appearance.ImageVAlign));
			}
            
            // create a text element for the element
            string weekOfYear = this.weekNumber.ToString();
			TextUIElement textElem = new TextUIElement(this, weekOfYear);

            Font font = monthView.Font;
            Font newFont = null;
            // CreateFont returns a new Font that this method owns. It is disposed after layout,
            // and the control's own Font is never disposed.
            if (appearance.HasFontData)
            {
                newFont = appearance.CreateFont(font);
                if (newFont != null)
                    font = newFont;
            }
				
			monthView.AlignTextUIElement(textElem, font, 
                monthView.ConvertHAlignVAlignToContentAlignment(
                    appearance.TextHAlign, appearance.TextVAlign));
            
			this.ChildElements.Add(textElem);

            // The text element has already been measured with this font, so the font can be
            // released here.
            if (newFont != null)
                newFont.Dispose();
		}

        private Border3DSide GetBorderSides()
        {
            UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
            // This assumes the parent is always a PreWeekAreaUIElement; any other parent makes the
            // cast throw.
            PreWeekAreaUIElement parent = (PreWeekAreaUIElement)this.Parent;           
            Border3DSide borderSides = Border3DSide.All;

            // Borders are merged only when the parent allows it; otherwise all four sides are
            // drawn.
            if (!parent.CanMergeAdjacentBorders())
                return borderSides;
            
            // If this is the first visible week, remove the top border.
            //
            if (this.visiblePosition == 0)
                borderSides &= ~Border3DSide.Top;

            // If the control draws a border of its own, remove the left border.
            //
            if (monthView.BorderStyle != UIElementBorderStyle.None)
                borderSides &= ~Border3DSide.Left;

            // Remove the bottom border unless this is the last visible week and
            // the control draws no border of its own.
            //
            if (this.visiblePosition != monthView.VisibleWeeks - 1 || 
                monthView.BorderStyle != UIElementBorderStyle.None)
                borderSides &= ~Border3DSide.Bottom;

            return borderSides;
        }

		/// <summary>
		/// Returns the <see cref="ISelectableItem"/> object associated with this <see cref="UIElement"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the <see cref="UIElement"/> is associated with a <see cref="ISelectableItem"/>, it will return the object. Otherwise, null is returned.
		/// </para>
		/// </remarks>
		public override Infragistics.Shared.ISelectableItem SelectableItem
		{
			get
			{
				UltraMonthViewSingle monthView = (UltraMonthViewSingle)this.Control;
				// The week is looked up by number and by the year of its first visible day. A week
				// that crosses into the next year therefore uses the earlier year.
				Week week = monthView.CalendarInfo.GetWeek(
                    this.weekNumber, this.firstVisibleDayInWeek.Year);
				return week;
			}
		}
	}
}
