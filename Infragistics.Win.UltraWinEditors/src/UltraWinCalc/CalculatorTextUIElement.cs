namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	using Infragistics.Win;

	
	/// <summary>
	/// The ui element for the caluclator's display label.
	/// </summary>
	public class CalculatorTextUIElement : TextUIElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatorTextUIElement"/> class.
		/// </summary>
		/// <param name="parent">Parent <see cref="UIElement"/>.</param>
		/// <param name="text">Text that is dislayed.</param>
		public CalculatorTextUIElement( UIElement parent, string text ) : base( parent, text )
		{

		}

        /// <summary>
        /// Intializes the appearance object associated with the objects this element represents.
        /// </summary>
        /// <param name="appearance">Appearance object that will have properties resolved into it.</param>
        /// <param name="requestedProps">Specifies the appearance properties that are being requested for.</param>
		protected override void InitAppearance(ref Infragistics.Win.AppearanceData appearance, ref Infragistics.Win.AppearancePropFlags requestedProps)
		{
			// pass resolution onto the UltraCalculator
			//
			this.UltraCalculator.ResolveEditAppearance( ref appearance, ref requestedProps  );
		}

		/// <summary>
		/// Null when this element is not hosted by an UltraCalculator, which InitAppearance does
		/// not guard against.
		/// </summary>
		internal UltraCalculator UltraCalculator
		{
			get
			{
				return this.Control as UltraCalculator;
			}
		}

		

		/// <summary>
		/// Returns the border style to use when drawing this element (e.g. inset, sunken, raised, etc.)
		/// </summary>
		/// <value>a UIElementBorderStyle indicating the border style</value>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				// The display always uses an inset border, whatever the control's own border
				// settings are.
				return UIElementBorderStyle.Inset;
			}	
		}
		
		/// <summary>
		/// Returns a boolean indicating whether the UIElement draws its backcolor
		///</summary>
		protected override bool DrawsBackColor 
		{
			get
			{
				// The display always paints its back colour rather than showing the parent through
				// it.
				return true;
			}
		}

		/// <summary>
		/// Paints the element. Overriden to draw with XPThemes
		/// </summary>
		/// <param name="drawParams">parameters used to draw a element</param>
		/// <returns>true if themed was drawn and false otherswise.</returns>
		protected override bool DrawTheme( ref UIElementDrawParams drawParams )
		{
			// The display is always themed in the normal state; disabled or hot states are not
			// reflected.
			ThemedEdit.EditState editState = ThemedEdit.EditState.Normal;

			// When the theme cannot draw the edit area this returns false, and the element falls
			// back to its ordinary drawing.
			bool ret = XPThemes.Edit.DrawEditArea( editState, ref drawParams, this.Rect, drawParams.InvalidRect );

			// draw the text ourselves
			//
			if ( ret )
				this.DrawForeground( ref drawParams );

			// Text is drawn here only after a successful themed paint, so it is not drawn twice
			// when falling back.
			return ret;
		}

		/// <summary>
		/// Indicates if the element draws the focus rect or not.
		/// </summary>
		protected override bool DrawsFocusRect
		{
			get
			{
				UltraCalculator ultraCalculator = this.Control as UltraCalculator;
				// A focus rect appears only when the calculator has focus and ShowFocus is set; a
				// non-calculator host never shows one.
				return null != ultraCalculator && ultraCalculator.Focused && ultraCalculator.ShowFocus;
			}
		}

	}
}
