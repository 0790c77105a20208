using System.Drawing;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Handles the drop down logic for the color picker control using EmbeddableEditorOwner
	/// </summary>
	public class ColorPickerControlOwnerInfo : ControlWithTextEmbeddableEditorOwner
	{
		
		/// <summary>
		/// Constructor
		/// </summary>
		internal ColorPickerControlOwnerInfo( UltraColorPicker owner ) : base( owner )
		{

		}


		/// <summary>
		/// Color property
		/// </summary>
		[Editor (typeof(ColorPickerEditor),typeof(Infragistics.Win.ColorPickerEditor))]		
		internal Color Color
		{
			get
			{
				// These members hold no state; each one casts Control to UltraColorPicker, so the
				// owner must only be created for that control.
				return ((UltraColorPicker)this.Control).Color;
			}
			set
			{
				((Infragistics.Win.UltraWinEditors.UltraColorPicker)this.Control).Color = ((System.Drawing.Color)(value));
			}
		}

		/// <summary>
		/// Sets the default color in the CustomColorItem in ColorDropDown
		/// </summary>
		internal Color DefaultColor
		{
			get
			{
				return ((Infragistics.Win.UltraWinEditors.UltraColorPicker)this.Control).DefaultColor;
			}
			set
			{
				((Infragistics.Win.UltraWinEditors.UltraColorPicker)this.Control).DefaultColor = ((System.Drawing.Color)(value));
			}
		}

		/// <summary>
		/// An array of CustomColor objects used to display user specified custom colors in the drop down.
		/// </summary>
		internal CustomColor[] CustomColors
		{
			get
			{
				return ((Infragistics.Win.UltraWinEditors.UltraColorPicker)this.Control).CustomColors;
			}
			set
			{
				((Infragistics.Win.UltraWinEditors.UltraColorPicker)this.Control).CustomColors = ((Infragistics.Win.UltraWinEditors.CustomColor[])(value));
			}
		}

		/// <summary>
		/// Overridden only to pass through to the base; reads and writes behave exactly as in the
		/// base.
		/// </summary>
		internal override EditorWithTextDropDownControlBase DropDownControl
		{
			get
			{
				return base.DropDownControl;
			}
			set
			{
                base.DropDownControl = value;
			}
		}

		/// <summary>
		/// Returns if SpinButtons are part of the Control. For button dropdowns, we also look at spin increments to determine if 
		/// the control has spinners
		/// </summary>
		internal override bool HasSpinners
		{
			get
			{ 
				// The color picker never shows spin buttons, whatever the base would work out.
				return false; 
			}
		}
	
	}
}
