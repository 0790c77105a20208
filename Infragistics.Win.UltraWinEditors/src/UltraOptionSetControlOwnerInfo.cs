#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

#endregion // Using directives

namespace Infragistics.Win.UltraWinEditors
{
	#region UltraOptionSetControlOwnerInfo Class

	/// <summary>
	/// A derived <see cref="EmbeddableEditorOwnerBase"/> class for <see cref="UltraOptionSet"/> control.
	/// </summary>
	public class UltraOptionSetControlOwnerInfo : EmbeddableEditorOwnerBase 
	{
		#region Private Vars

		/// <summary>
		/// The owner info is bound to one control instance, and every override reads its state from
		/// that control.
		/// </summary>
		private UltraOptionSet ultraOptionSet = null;

		#endregion // Private Vars

		#region Constructor

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		/// <param name="optionSet">The option set control that owns the editor.</param>
		public UltraOptionSetControlOwnerInfo( UltraOptionSet optionSet )
		{
			this.ultraOptionSet = optionSet;
		}

		#endregion // Constructor

		#region DesignMode

		/// <summary>
		/// Returns true if the owner control is in design mode.
		/// </summary>
		public override bool DesignMode
		{
			get
			{
				return this.UltraOptionSet.IsDesignMode;
			}
		}

		#endregion // DesignMode
		
		#region EditorOwnerInfo Overrides

		#region GetValueList

		/// <summary>
		/// Called by the editor to get the value list to display when there is an inplace drop list. 
		/// </summary>
		/// <param name="ownerContext">Context that's passed in the constructor of the TextBoxDisplayStyle element.</param>
		/// <returns>Returns IValueList that represents the items displayed.</returns>
		/// <remarks>
		/// <p class="body">The returned value list need not be one of the standard lists provided. It could be your own 
		/// custom implementation of IValueList.</p>
		/// </remarks>
		public override IValueList GetValueList( object ownerContext )
		{
			// The ownerContext is ignored; every caller gets the control's single ValueList.
			return this.UltraOptionSet.ValueList;
		}

		#endregion // GetValueList

		#region GetControl

		/// <summary>
		/// Returns the control instance associated with the editor.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <returns>Control instance associated with the editor (ex. UltraOptionSet control).</returns>
		public override Control GetControl( object ownerContext )
		{
			return this.UltraOptionSet;
		}

		#endregion // GetControl

		#region GetDataType

		/// <summary>
		/// Called by the editor to get the System.Type object of the value to display.
		/// </summary>
		/// <param name="ownerContext">Context that's passed in the constructor of the TextBoxDisplayStyle element.</param>
		/// <returns>Type of the value being displayed in this editor (ex. typeof( System.DateTime ) or typeof( string ) ).
		/// </returns>
		public override Type GetDataType( object ownerContext )
		{
			// The data type is object because item data values can be of any type.
			return typeof( object );
		}

		#endregion // GetDataType

		#region GetFormatInfo

		/// <summary>
		/// Returns the format string and the format provider to use to format the display string of the embeddable editor in non-edit mode.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <param name="format">Format string to use to format the display string in non-edit mode. If null, then the 
		/// editor just calls ToString on the data value to generate the display string. If format is not null, then the editor
		/// would call ToString( format ) or String.Format( format, value ).</param>
		/// <param name="provider">Format provider to use to format the display string in non-edit mode.</param>
		public override void GetFormatInfo( object ownerContext , out string format , out IFormatProvider provider )
		{
			// Null format and provider mean the editor falls back to ToString on the data value.
			format		= null;
			provider	= null;
		}

		#endregion // GetFormatInfo

		#region GetValue

		/// <summary>
		/// Called by the editor to get the value to display.
		/// </summary>
		/// <param name="ownerContext">Context that's passed in the constructor of the TextBoxDisplayStyle element.</param>
		/// <returns>Value to display.</returns>
		public override object GetValue( object ownerContext )
		{
			// The value comes from the inner OptionSetEditor, not from the Editor instance that
			// GetEditor returns.
			return this.UltraOptionSet.OptionSetEditor.Value;
		}

		#endregion // GetValue

		#region IsEnabled

		/// <summary>
		/// Determines if the owner control is expecting some input.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <returns>True if the owner control is enabled or false otherwise.</returns>
		public override bool IsEnabled( object ownerContext )
		{
			return this.UltraOptionSet.Enabled;
		}

		#endregion // IsEnabled

		#region ResolveAppearance

		/// <summary>
		/// Resolves the appearance.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the <see cref="TextBoxDisplayStyle"/> constructor.</param>
		/// <param name="appearance"><see cref="AppearanceData"/> structure to resolve the appearance into.</param>
		/// <param name="requestedProps"><see cref="AppearancePropFlags"/> enumeration representing the requested properties 
		/// of the appearance to resolve.</param>
		/// <param name="area">Specify one of the EmbeddableEditorArea enum members.</param>
		/// <param name="hotTracking">Specify True if the element has a mouse cursor over it.</param>
		/// <param name="customArea">Specify the name of the custom area for which to resolve appearance.</param>
		public override bool ResolveAppearance( object ownerContext ,
			ref AppearanceData appearance , ref AppearancePropFlags requestedProps , 
			EmbeddableEditorArea area , bool hotTracking , string customArea )
		{
			// Only Item-area requests that name ItemAppearance get item-level appearance
			// resolution; every other area falls back to the control's appearance.
			if ( area == EmbeddableEditorArea.Item && "ItemAppearance" == customArea )
				this.UltraOptionSet.ResolveItemAppearance( ref appearance,  ref requestedProps);
			else
				this.UltraOptionSet.ResolveAppearance( ref appearance,  ref requestedProps);
				
			// True is returned on both paths, whatever properties were actually resolved.
			return true;
		}

		#endregion // ResolveAppearance

		#region ShouldDrawFocus

		/// <summary>
		/// Returns true or false depending on whether a focus rectangle needs to 
		/// be drawn around the embeddable editor.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the <see cref="TextBoxDisplayStyle"/> constructor.</param>
		/// <returns>True if the editor needs to draw a focus rectangle around the editor.</returns>
		public override bool ShouldDrawFocus( object ownerContext )
		{
			// The focus rectangle follows the control's own focus, not the focus of an individual
			// item.
			return this.GetControl( ownerContext ).Focused;
		}

		#endregion // ShouldDrawFocus

		#region IsNullable

		/// <summary>
		/// Called by editors to check if it's Value property can be null or Nothing.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <returns>True if the <i>Value</i> property of editors to check can be Null or Nothing or false otherwise.</returns>
		public override bool IsNullable( object ownerContext )
		{
			// The value may always be null, which matches a state where no option is checked.
			return true;
		}

		#endregion // IsNullable

		#region UltraOptionSet

		private UltraOptionSet UltraOptionSet
		{
			get
			{
				return this.ultraOptionSet;
			}
		}
		#endregion // UltraOptionSet

		#region GetEditor

		/// <summary>
		/// Returns the editor associated with this embeddable element's control. 
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <returns>Editor associated with the control that the embeddable elemnet is supposed to manage.</returns>
		public override EmbeddableEditorBase GetEditor( object ownerContext )
		{
			// This hands out the provided editor, which is a separate instance from the inner
			// OptionSetEditor used for GetValue.
			return this.UltraOptionSet.Editor;
		}

		#endregion // GetEditor

		#region GetImageTransparentColor

		/// <summary>
		/// Returns the color that images need to have set as transparent.
		/// </summary>
		/// <param name="ownerContext">Value that you passed into the constructor of the <see cref="UIElement"/> derived element.</param>
		/// <returns>The color treated as transparent in images.</returns>
		public override Color GetImageTransparentColor( object ownerContext )
		{
			return this.UltraOptionSet.ImageTransparentColor;
		}

		#endregion // GetImageTransparentColor

		#endregion // EditorOwnerInfo Overrides
	}

	#endregion // UltraOptionSetControlOwnerInfo Class
}
