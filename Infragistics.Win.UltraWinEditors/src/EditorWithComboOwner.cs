using System;
using Infragistics.Shared;
using Infragistics.Win;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Used to acquire information related to the editor used by the <see cref="EditorWithCombo"/> element.
	/// </summary>
	public class EditorWithComboOwner : TextEditorControlOwnerBase
	{
		#region Private Vars
		private UltraComboEditor control = null;
		private EditorWithCombo embeddableEditor = null;
		#endregion Private Vars

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="EditorWithComboOwner"/>
		/// </summary>
		/// <param name="control">The parent <see cref="UltraComboEditor"/></param>
		/// <exception cref="ArgumentException">An <paramref name="control"/> cannot be null.</exception>
		public EditorWithComboOwner( UltraComboEditor control ) : base( control )
		{
			// The check runs after the base constructor has already received the control, so the
			// base sees the null first.
			if ( null == control )
				throw new ArgumentException( SR.GetString( "LE_V2_Exception_3" ) );

			this.control = control;
			// The editor is captured once here; a later replacement of control.EditorWithCombo is
			// not seen by this owner.
			this.embeddableEditor = control.EditorWithCombo;
		}

		#endregion Constructor

        /// <summary>
        /// Returns the data type that the editor manages internally. The resulting type determines what kind of values the GetValue method returns.
        /// </summary>
        /// <param name="ownerContext">Owner context.</param>
        /// <returns>The type of the values returned by GetValue.</returns>
        public override Type GetDataType(object ownerContext)
        {
            // Values may be data values from the list or plain text, so no narrower type is
            // reported.
            return typeof(object);
        }


		/// <summary>
		/// Returns the value from the owner.
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <returns>Value</returns>
		public override object GetValue( object ownerContext )
		{
			// Return the value rather than the text so that conditional formatting works.
			// 
			if ( control.DropDownStyle == DropDownStyle.DropDownList )
				return control.dataValue;                        
			else if ( control.SelectedIndex > -1 )
				return control.SelectedItem.DataValue;	
	
			// Text is used only in editable styles with no list item selected, such as free typed
			// input.
			return control.Text;
		}

		/// <summary>
		/// Returns the padding in the specified area.
		/// </summary>
		/// <param name="ownerContext">Owner context that has been passed into the embeddable editor's methods.</param>
		/// <param name="appearance">Appearance that needs to be resolved.</param>
		/// <param name="requestedProps">Requested properties of the appearance.</param>
		/// <param name="area">Area for which to resolve the appearance.</param>
		/// <param name="hotTracking">Indicates if the element is the one that's hot tracking. Only meaningful if area is <see cref="EmbeddableEditorArea.Button"/>.</param>
		/// <param name="customArea">Custom area identifier for custom emebeddable elements. Only meaningful if area is <see cref="EmbeddableEditorArea.Custom"/>.</param>
		/// <returns>If false, the caller will resolve the padding for the specified area itself.</returns>
		public override bool ResolveAppearance( object ownerContext, 
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps,
			EmbeddableEditorArea area, bool hotTracking, string customArea )
		{
			bool returnValue = false;

			// Each handled area returns true so the editor does not resolve that area again
			// itself.
			if ( area == EmbeddableEditorArea.Button )
			{
				this.control.ResolveButtonAppearance( ref appearance, ref requestedProps );
				returnValue = true;
			}
			else if ( area == EmbeddableEditorArea.DropDownListItem )
			{
				this.control.ResolveItemAppearance( ref appearance, ref requestedProps );
				returnValue = true;
			}
			else if ( area == EmbeddableEditorArea.Text || area == EmbeddableEditorArea.TextEditorArea )
			{
				this.control.ResolveAppearance( ref appearance, ref requestedProps );
				returnValue = true;
			}
			else if ( area == EmbeddableEditorArea.Custom && customArea.Equals( "SelectedText" ) )
				returnValue = this.control.ResolveSelectedTextAppearance( ref appearance, ref requestedProps );

			return returnValue;
		}

		/// <summary>
		/// Determines whether to draw focus.
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <returns>Returns true if to draw focus.</returns>
		public override bool ShouldDrawFocus( object ownerContext )
		{
			// Focus is drawn only in DropDownList style and only while the list is closed.
			return this.control.DropDownStyle == DropDownStyle.DropDownList && 
				false == this.embeddableEditor.IsDroppedDown && this.control.Focused;
		}

		/// <summary>
		/// Determines whether to paste text (if user might have typed it) into the text area.
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <returns>Returns true to ignore the pasted text.</returns>
		public override bool MustSelectFromList( object ownerContext )
		{
			// In DropDownList style typed or pasted text must match a list item.
			return this.control.DropDownStyle == DropDownStyle.DropDownList;
		}

		/// <summary>
		/// Returns the button style.
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <param name="buttonStyle">Output parameter that gets set to the button style.</param>
		/// <returns>Returns true to indicate that button style is available.</returns>
		public override bool GetButtonStyle( object ownerContext, out UIElementButtonStyle buttonStyle )
		{
			buttonStyle = this.control.ButtonStyleResolved;
			return true;
		}

		/// <summary>
		/// Used to determine the appearance state so the embeddable editor element may be drawn in 'active', 'inactive' or normal state. 
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <returns>The active state in which the element should be drawn.</returns>
		public override DefaultableBoolean DrawAsActive(object ownerContext )
		{
			// Design mode always draws the active state so the control looks the same in the
			// designer.
			if ( this.DesignMode )
				return DefaultableBoolean.True;

			if ( this.control.AlwaysInEditMode && this.control.DisplayStyle != EmbeddableElementDisplayStyle.Standard )
			{
				// With AlwaysInEditMode and a non-standard style, focus anywhere in the control
				// counts as active.
				if ( control.ContainsFocus )
					return DefaultableBoolean.True;

				// Since the AlwaysInEditMode causes the control to manipulate
				// the appearance just check the mouse over state.
				//
				UltraComboEditorUIElement element = this.control.UIElement;

				// With no UI element yet, the decision falls through to the parent-form check
				// below.
				if ( null != element )
				{
					if ( element.IsMouseOverElement )
						return DefaultableBoolean.True;
					
					return DefaultableBoolean.False;
				}
			}

			// Draw as inactive when the parent form is not active.
			//
			Form formParent = TextEditorControlBase.GetParentForm( this.control );
            // The standard display style is left to the default state even when the form is
            // inactive.
            if (  this.control.DisplayStyle != EmbeddableElementDisplayStyle.Standard &&
                !TextEditorControlBase.IsActiveForm(formParent))
				return DefaultableBoolean.False;			

			return DefaultableBoolean.Default;
		}

		/// <summary>
		/// Returns the value list used by this editor.
		/// </summary>
		/// <param name="ownerContext">Owner Context</param>
		/// <returns>A <see cref="IValueList"/> implementation Or null.</returns>
		public override IValueList GetValueList(object ownerContext )
		{
			return this.control.ValueList;
		}

		/// <summary>
		/// Whether to do auto edit while the text is being typed.
		/// </summary>
		/// <param name="ownerContext">Owner context.</param>
		/// <returns>Returns true if auto edit is enabled.</returns>
		public override bool GetAutoEdit(object ownerContext )
		{
			return this.control.AutoComplete;
		}		

		// We need to check with the parent control whether or not to pre-process
		// the key down messages. To do that we implemented this method in the
		// owners and below implementation queries the parent ultra combo editor
		// through its InternalIsInputKey method.
		// 
		/// <summary>
		/// Determines whether the specified key is an input key.
		/// </summary>
		/// <param name="keyData">Keys information.</param>
		/// <param name="element">Element from whom the request originated. When call is made for the host control then this value will be null. Some hosts might raise this event for all the elements.</param>
		/// <returns>Returns true if this is an input key otherwise returns false.</returns>
		/// <remarks>
		/// <p class="body">
		/// This method is used to determine whether a key is an input key or a special key that requires preprocessing. For example, 
		/// pressing the ENTER key in multi-line text box in a dialog box would activate the default button. However, to allow the 
		/// ENTER key to be handled by the multi-line text box, the IsInputKey method can be called by controls to override the 
		/// ProcessDialogKey method and request that all input keys be sent to the control. 
		/// </p>
		/// </remarks>
		public override bool IsKeyMapped( Keys keyData, EmbeddableUIElementBase element ) 
		{
			// Tab and Shift+Tab are always claimed as mapped here, before asking the control.
			if ( keyData == Keys.Tab || keyData == ( Keys.Tab | Keys.Shift ) )
				return true;

			// Every other key is passed to the control's own input-key logic.
			return this.control.InternalIsInputKey( keyData );
		}
	}
}
