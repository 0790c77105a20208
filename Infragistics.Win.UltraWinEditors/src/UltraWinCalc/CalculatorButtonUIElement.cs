namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	using System.Windows.Forms;

	using Infragistics.Win;

	/// <summary>
	/// A UI Element associated with the CalculatorButton class.
	/// </summary>
	public class CalculatorButtonUIElement : ButtonUIElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatorButtonUIElement"/> class.
		/// </summary>
		/// <param name="parent">The parent element</param>
		/// <param name="context">The CalculatorButton context</param>
		public CalculatorButtonUIElement( UIElement parent, CalculatorButton context ) : base( parent )
		{
			// The context set here is what the Button property reads back, so every later call on
			// this element depends on it being a CalculatorButton.
			this.PrimaryContext = context;
		}

		/// <summary>
		/// Initialize method called by CalculatorButton.GetUIElement/GetUIElementInitParams
		/// </summary>
		/// <param name="context">CalculatorButton context</param>
		internal void Initialize( CalculatorButton context )
		{
			// Lets a reused element be pointed at a different button without being recreated.
			this.PrimaryContext = context;
		}

		/// <summary>
		/// Null when the primary context is not a CalculatorButton; the members below dereference
		/// it without a check.
		/// </summary>
		private CalculatorButton Button
		{
			get { return this.PrimaryContext as CalculatorButton; }
		}

		/// <summary>
		/// Null when the hosting control is not an UltraCalculator.
		/// </summary>
		internal UltraCalculator UltraCalculator
		{
			get { return this.Control as UltraCalculator; }
		}

		/// <summary>
		/// Resolves the appearance of the associated object
		/// </summary>
		/// <param name="appearance">Appearance to be updated with resolved properties.</param>
		/// <param name="requestedProps">Requested AppearancePropFlags</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// if the mouse is over this element then resolve the hot tracking appearance first.  
			// that way we'll resolve the rest of the properties from the button appearance only if
			// they haven't been resolved from the hot tracking appearance.
			//
			if ( this.IsMouseOver )
				this.Button.ResolveHotTrackingAppearance( this, ref appearance, ref requestedProps );

			// resolve the appearance
			//
			this.Button.ResolveAppearance( this, ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Causes a button to invoke a button click.
		/// </summary>
		protected override void OnClick()
		{
			// Only a visible button that was pressed with the left mouse button forwards the
			// click, so a hidden key or a right click never reaches the calculator.
			if ( this.Button.Visible && this.leftButtonDown )
				this.UltraCalculator.OnCalcButtonClick( this.Button );
		}

		/// <summary>
		/// Posisitons the child elements.
		/// </summary>
		protected override void PositionChildElements()
		{
			// sync the text property
			//
			base.Text = this.Button.Text;

			// The text must be copied before the base positions children so that any text child is
			// laid out with the button's current caption.
			base.PositionChildElements();
		}

		/// <summary>
		/// Returns true if the element is supposed to appear enabled.
		/// </summary>
		protected override bool IsButtonStyleMouseActive
		{
			// Always true, so keys draw in their active style whatever state the base would
			// otherwise report.
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns true if the element is actually drawn (not clipped).
		/// </summary>
		public override bool IsElementDrawn
		{
			get
			{
				// A hidden button reports itself as not drawn even though its element still
				// exists.
				return this.Button.Visible;
			}
		}

		/// <summary>
		/// Draws the button with XPThemes
		/// </summary>
		/// <param name="drawParams">parameters used to draw a element</param>
		protected override bool DrawTheme( ref UIElementDrawParams drawParams )
		{
			// We need the control to support themes first.
			//
			UltraControlBase ultraControlBase = this.Control as UltraControlBase;
			// Either the calculator itself or its parent control can switch theming off; a false
			// return leaves the button to be drawn without the theme.
			if ( null != ultraControlBase && !ultraControlBase.SupportThemes )
				return false;

			// The parent is checked as well, so a calculator hosted in a non-themed Ultra control
			// also draws without the theme.
			ultraControlBase = this.Control.Parent as UltraControlBase;
			if ( null != ultraControlBase && !ultraControlBase.SupportThemes )
				return false;

			return base.DrawTheme( ref drawParams );
		}
	}
}
