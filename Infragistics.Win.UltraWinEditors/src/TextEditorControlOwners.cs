namespace Infragistics.Win.UltraWinEditors
{
	using System;
	

	using System.Drawing;
	using System.Windows.Forms;
	

	/// <summary>
	/// Base owner for TextEditorControls.
	/// </summary>
	public abstract class TextEditorControlOwnerBase : EmbeddableEditorOwnerBase	
	{
		#region EditorWithTextOwner class

		/// <summary>
		/// Kept privately as well as passed to the base, so the owner can read control-specific
		/// members without casting.
		/// </summary>
		private TextEditorControlBase control = null;
		private EditorWithText editor = null;

		#endregion // EditorWithTextOwner class
		
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control">The control to behave as an owner for.</param>
		protected TextEditorControlOwnerBase( TextEditorControlBase control ) : base( ) 
		{
			// A null control is rejected up front because every override below reads from it
			// without checking.
			if ( null == control )
				throw new ArgumentException( Shared.SR.GetString("LE_V2_Exception_3") );

			this.control = control;
			// The editor is captured once; a later change to the control's ControlEditor is not
			// picked up here.
			this.editor = control.ControlEditor;
		}

		#endregion // Constructor

		#region Base class overrides

		/// <summary>
		/// Abstract method. Gets the control with which this owner interface is to be displayed.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The control with which to display this interface.</returns>
		public override Control GetControl( object ownerContext ) { return control; }

		/// <summary>
		/// Abstract method. Returns the data type of the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A standard type.</returns>
		public override System.Type GetDataType( object ownerContext ) { return typeof(string); }

		/// <summary>
		/// Abstract method. Returns a cell's value.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The object containing the cell's value.</returns>
		/// <seealso cref="SetValue"/>
		public override object GetValue( object ownerContext ) 
		{
			try
			{
				// The flag tells the control that Text is being read on the editor's behalf; the
				// finally block clears it even if reading Text throws.
				control.isInGetValue = true;
				return this.control.Text;
			}
			finally
			{
				control.isInGetValue = false;
			}
		}

		#region IsEnabled
		/// <summary>
		/// Called by the editor, this method determines if the editor should be enabled or not.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A bool indicating whether the cells should be disabled (false) meaning that they should be drawn with appropriate element and meaning that the editor cannot be activated, or enabled (true).  If false, the editor should be disabled altogether.</returns>
		public override bool IsEnabled	( object ownerContext ) 
		{
			return control.Enabled;
		}
		#endregion //IsEnabled

		#region IsNullable
		/// <summary>
		/// Called by the editor, this method determines editor control can contain a null value.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A bool indicating item 1.</returns>
		public override bool IsNullable( object ownerContext ) 
		{ 
			return control.Nullable;
		}
		#endregion // IsNullable

		#region ResolveAppearance
		/// <summary>
		/// Called by the editor, this method resolves the specified EmbeddableUIElement's appearance. 
		/// </summary> 
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="appearance">Appearance to be resolved.</param>
		/// <param name="requestedProps">Properties which must be resolved.</param>
		/// <param name="area">Area of editor to be resolved.</param>
		/// <param name="hotTracking">Represents whether the area is in hot tracking.</param>
		/// <param name="customArea">If the area (above) is custom, this string will describe it.</param>
		/// <returns>A bool indicating whether the appearance was resolved.</returns>
		public override bool ResolveAppearance						
		(
			object ownerContext, 
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps, 
			EmbeddableEditorArea area, 
			bool hotTracking, 
			string customArea 
		)
		{
			bool resolved = false;
			// Only the whole editor or its text area are resolved from the control; any other area
			// returns false so it is resolved elsewhere.
			if ( EmbeddableEditorArea.Any == area || EmbeddableEditorArea.Text == area )
			{
				control.ResolveAppearance( ref appearance, ref requestedProps );
				resolved = true;
			}

			return resolved;
		}
		#endregion // ResolveAppearance

		#region ShouldDrawFocus
		
		/// <summary>
		/// Called by the editor, this method determines if the editor should display the default focus rect (when the cell is active).
		/// </summary> 
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A bool indicating whether the editor should draw the focus rect when active.</returns>
		public override bool ShouldDrawFocus( object ownerContext ) 
		{
			// Always false, so this owner never asks for the editor's default focus rect.
			return false;
		}
		#endregion // ShouldDrawFocus

		#endregion // Base class overides

		#region EmbeddableEditorOwnerBase Overrides

		#region GetCharacterCasing
		/// <summary>
		/// Called by the editor, this method retrieves the character casing to be used by the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The character casing as specified in the owner.</returns>
		public override CharacterCasing GetCharacterCasing( object ownerContext )
		{
			return control.CharacterCasing;
		}
		#endregion //GetCharacterCasing

		#region GetMaxLength
		/// <summary>
		/// Called by the editor, this method retrieves the maximum length (in number of characters) for text.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="maxLength">Maximum number of characters for text.</param>
		/// <returns>A bool which indicates whether the value is resolved.</returns>
		public override bool GetMaxLength( object ownerContext, out int maxLength ) 
		{ 
			maxLength = control.MaxLength;
			// Reported as resolved in every case, so the control's MaxLength is used as is.
			return true;
		}
		#endregion //GetMaxLength

		#region GetMaxValue
		/// <summary>
		/// Called by the editor, this method returns the maximum value for an object.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The maximum value for a data object.</returns>
		/// <seealso cref="GetMinValue"/>
		/// <seealso cref="SetValue"/>
		/// <seealso cref="GetValue"/>
		/// <seealso cref="GetDataType"/>	
		public override object GetMaxValue( object ownerContext ) { return null; }
		#endregion // GetMaxValue

		#region GetMinValue
		/// <summary>
		/// Called by the editor, this method returns the minimum value for an object.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The minimum value for a data object.</returns>
		/// <seealso cref="GetMaxValue"/>
		/// <seealso cref="SetValue"/>
		/// <seealso cref="GetValue"/>
		/// <seealso cref="GetDataType"/>	
		public override object GetMinValue( object ownerContext ) { return null; }
		#endregion // GetMinValue

		#region GetNullText
		/// <summary>
		/// Called by the editor, this method retrieves the null text of the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="nullText">Text used to represent the editor value if the value is null - grayed text.</param>
		/// <returns>A bool which indicates whether the value is resolved.</returns>
		public override bool GetNullText( object ownerContext, out string nullText ) 
		{ 
			nullText = control.NullText;
			return true;
		}
		#endregion // GetNullText

		#region GetPasswordChar
		/// <summary>
		/// Called by the editor, this method retrieves the character for editor passwords.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="passwordChar">Character to use for password-style editors.</param>
		/// <returns>A bool which indicates whether the value is resolved.</returns>
		public override bool GetPasswordChar( object ownerContext, out Char passwordChar ) 
		{ 
			// A NUL character with a true result means no password masking is applied.
			passwordChar = '\x0000';
			return true;
		}
		#endregion // GetPasswordChar

		#region IsMultiLine
		/// <summary>
		/// Called by the editor, this method determines if the editor should support multi-line text.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A bool which indicates whether the control is multi-line.</returns>	
		public override bool IsMultiLine( object ownerContext ) 
		{ 
			return control.IsMultiline;
		}
		#endregion // IsMultiLine

		#region IsReadOnly
		/// <summary>
		/// Called by the editor, this method determines whether the text editor should be in read only mode, meaning that the text cannot be changed by the user.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>True if the cell is to be read-only and thus non-editable.  If False the cell is editable.</returns>
		public override bool IsReadOnly( object ownerContext )
		{
			return control.ReadOnly;
		}
		#endregion // ReadOnly

		#region WrapText
		/// <summary>
		/// Called by the editor, this method determines if a long line of text should wrap.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A value indicating whether to wrap text.</returns>
		// TextEditorControlBase doesn't support word wrap in out of the box condition
		// so we just return false from here.
		//
		public override bool WrapText( object ownerContext )
		{
			// Always false, so long lines never wrap in these controls.
			return false;
		}
		#endregion // WrapText

		#region GetBorderStyle

		/// <summary>
		/// Called by the editor, this method retrieves the border style associated with the element
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="borderStyle">The border style.</param>
		/// <returns>A value indicating whether the border style was successfully resolved.</returns>
		public override bool GetBorderStyle( object ownerContext, out UIElementBorderStyle borderStyle ) 		
		{ 
			// Taken from the control's already-resolved border style, so no further resolution
			// happens at a higher level.
			borderStyle = control.BorderStyleResolved;
			return true; 		
		}
		#endregion // GetBorderStyle

		#region GetDisplayStyle

		/// <summary>
		/// Called by the editor, this method retrieves the DisplayStyle for the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The DisplayStyle of the editor. DisplayStyle determines the basic behavior of the element.</returns>
		public override EmbeddableElementDisplayStyle GetDisplayStyle( object ownerContext ) 
		{ 
			return control.DisplayStyle;
		}
		#endregion // GetDisplayStyle

		#region GetImageList
		/// <summary>
		/// Called by the editor, this method retrieves the image list to be used by the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The image list to use.</returns>
		public override ImageList GetImageList( object ownerContext ) 				
		{ 
			return control.ImageList;
		}
		#endregion // GetImageList

		#region GetContextMenu
		/// <summary>
		/// Called by the editor, this method returns the context menu associated with the editor. 
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The editor's context menu.</returns>
		public override ContextMenu GetContextMenu( object ownerContext )
		{
			return control.ContextMenu;
		}
		#endregion // GetContextMenu

		#region GetImageTransparentColor

		/// <summary>
		/// Called by the editor, this method retrieves the image list to be used by the editor.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The transparent color to use when drawing image lists.</returns>
		public override Color GetImageTransparentColor( object ownerContext )			
		{ 
			return control.ImageTransparentColor;
		}
		#endregion // GetImageTransparentColor

		#region DesignMode
		/// <summary>
		/// Called by the editor, this property determines if it is being displayed in design mode or not.
		/// </summary>
		public override bool DesignMode
		{ 
			get
			{
				return control.IsDesignMode;
			}
		}
		#endregion // DesignMode

		#region GetEditor
		/// <summary>
		/// Called by the editor, this method retrieves the editor associated with this interface. 
		/// </summary> 
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The associated editor.</returns>
		public override EmbeddableEditorBase GetEditor( object ownerContext )
		{
			// Reads the control's current ControlEditor, which can differ from the editor captured
			// in the constructor.
			return control.ControlEditor;
		}
		#endregion GetEditor

		#endregion EmbeddableEditorOwnerBase Overrides
	}
	
	/// <summary>
	/// Base owner for TextEditorControls.
	/// </summary>
	public class EditorWithTextDropDownControlOwnerBase : TextEditorControlOwnerBase
	{
		#region EditorWithTextOwner class

		#region Private vars

		/// <summary>
		/// Kept alongside the base class's field so drop-down specific members are reachable
		/// without a cast.
		/// </summary>
		private EditorWithTextDropDownControlBase control = null;
		private EditorWithText embeddableEditor = null;

		#endregion // Private vars

		#endregion // EditorWithTextOwner class

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control">The control to behave as an owner for.</param>
		public EditorWithTextDropDownControlOwnerBase( EditorWithTextDropDownControlBase control ) : base( control ) 
		{
			// Same null rule as the base constructor; repeated because this constructor reads
			// ControlEditor from the typed parameter.
			if ( null == control )
				throw new ArgumentException( Shared.SR.GetString("LE_V2_Exception_3") );

			this.control = control;
			this.embeddableEditor = control.ControlEditor;
		}

		#endregion // Constructor

		#region EmbeddableEditorOwnerBase overrides

		
		#region GetDataType
		/// <summary>
		/// Called by the editor, this method returns the type of value represented by this editor. 
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>Type of the editor value.</returns>
		public override System.Type GetDataType( object ownerContext ) 
		{ 
			// Drop-down owners can hold any value type, not only the string used by the base
			// owner.
			return typeof(object); 
		}
		#endregion // GetDataType

		#region ResolveAppearance
		/// <summary>
		/// Called by the editor, this method resolves the specified EmbeddableUIElement's appearance. 
		/// </summary> 
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="appearance">Appearance to be resolved.</param>
		/// <param name="requestedProps">Properties which must be resolved.</param>
		/// <param name="area">Area of editor to be resolved.</param>
		/// <param name="hotTracking">Represents whether the area is in hot tracking.</param>
		/// <param name="customArea">If the area (above) is custom, this string will describe it.</param>
		/// <returns>A bool indicating whether the appearance was resolved.</returns>
		public override bool ResolveAppearance						
		(
			object ownerContext, 
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps, 
			EmbeddableEditorArea area, 
			bool hotTracking, 
			string customArea 
		)
		{
			bool resolved = false;
			// The drop-down button area takes the button appearance; it is tested first so it
			// never falls into the text branch.
			if ( EmbeddableEditorArea.Button == area )
			{
				control.ResolveButtonAppearance( ref appearance, ref requestedProps );
				resolved = true;
			}
			else if ( EmbeddableEditorArea.Any == area || EmbeddableEditorArea.Text == area )
			{
				control.ResolveAppearance( ref appearance, ref requestedProps );
				resolved = true;
			}

			return resolved;
		}
		#endregion // ResolveAppearance

		#region ShouldDrawFocus
		
		/// <summary>
		/// Called by the editor, this method determines if the editor should display the default focus rect (when the cell is active).
		/// </summary> 
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>A bool indicating whether the editor should draw the focus rect when active.</returns>
		public override bool ShouldDrawFocus( object ownerContext ) 
		{
			// A focus rect is drawn only for a focused DropDownList-style control whose list is
			// closed; while the list is open it is suppressed.
			return Infragistics.Win.UltraWinEditors.DropDownStyle.DropDownList == control.DropDownStyle && 
				! this.embeddableEditor.IsDroppedDown &&
				control.Focused;
		}
		#endregion // ShouldDrawFocus

		#endregion // Base class overides

		#region EmbeddableEditorOwnerBase Overrides

		#region GetButtonStyle

		/// <summary>
		/// Called by the embeddable editor to determine the button style.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <param name="buttonStyle">The button style. If Default the button style should be resolved from a higher level.</param>
		/// <returns>True if the button style was successfully resolved.</returns>
		public override bool GetButtonStyle( object ownerContext, out UIElementButtonStyle buttonStyle ) 		
		{ 
			// Always reported as resolved, so the control's resolved button style is final.
			buttonStyle = control.ButtonStyleResolved;
			return true; 		
		}
		#endregion // GetButtonStyle

		#region DrawAsActive

		/// <summary>
		/// Called by the editor, this method determines if the element should be drawn as active (ie. with Border3DSide.Client borders on its edges).
		/// </summary>
		public override DefaultableBoolean DrawAsActive( object ownerContext ) 
		{ 
			// At design time the control is always drawn as active, so it looks like an editor on
			// the designer surface.
			if ( this.DesignMode )
				return DefaultableBoolean.True;

			// If AlwaysInEditMode is set to true on the editor control, then the editor
			// control will be drawn dynamically, where the focus on a control makes the control
			// appear as editor, and when unfocused will make it look like a label.
			//
			if ( this.control.AlwaysInEditMode && EmbeddableElementDisplayStyle.Standard !=  control.DisplayStyle )
			{
				// Mouse Over considerations should apply if the control hasn't got the focus.
				//
				if ( control.ContainsFocus )
					return DefaultableBoolean.True;

				// Without focus, the control looks active only while the mouse is over its UI
				// element; if that element is not an UltraComboEditorUIElement, the checks below
				// the block decide.
				UltraComboEditorUIElement comboUIElement = this.control.GetControlUIElement( ) as UltraComboEditorUIElement;
				if ( null != comboUIElement )
				{
					if ( comboUIElement.IsMouseOverElement )
						return DefaultableBoolean.True;
					else
						return DefaultableBoolean.False;
				}
			}

			// A non-standard display style on a form that is not active is drawn inactive;
			// otherwise the choice is left to the editor's default.
			Form activeForm = TextEditorControlBase.GetParentForm( control );

			if ( EmbeddableElementDisplayStyle.Standard != control.DisplayStyle && !TextEditorControlBase.IsActiveForm( activeForm ) )
				return DefaultableBoolean.False;

			return DefaultableBoolean.Default;
		}

		#endregion // DrawAsActive

		#region IsKeyMapped

		/// <summary>
		/// Called by the editor when the editor is in edit mode and needs to know if the specified key should be mapped to the input.
		/// </summary>
		/// <param name="keyData">A bitwise combination of Keys values.</param>
		/// <param name="element">Element that the select key is pressed over.</param>
		/// <returns>true if the specified key should be mapped. false otherwise.</returns>
		public override bool IsKeyMapped( System.Windows.Forms.Keys keyData, EmbeddableUIElementBase element ) 
		{
			// In Win98 and WinMe, Keys.Alt got converted into 9, whereas Keys.Tab alone was
			// converted into 16777225. Since Tab key is handled by the UltraGrid in a special way,
			// we need to traslate the key. We should be mapping the keys that we want to be
			// always mapped. Alt key is one such key.
			//
			if ( Keys.Tab == keyData || 0x00010009 == (int)keyData )
				return true;

			// Tab and the Alt-combined value are mapped before this point; every other key depends
			// on whether the control treats it as an input key.
			return this.control.InternalIsInputKey( keyData );
		}

		#endregion // IsKeyMapped

		#endregion // EmbeddableEditorOwnerBase Overrides
	}
	
	/// <summary>
	/// Used to implement the interface necessary to host the UltraColorPicker.
	/// </summary>
	public class ColorPickerControlOwnerInfo : EditorWithTextDropDownControlOwnerBase
	{
		#region Private Vars

		// Keep track of the last known good display color
		private Color lastKnownGoodDisplayColor = SystemColors.Control;

		#endregion //Private Vars

		#region Constructor

		/// <summary>
		/// Called by the constructor of the editor 
		/// </summary>
		/// <param name="control">The control to behave as an owner for.</param>
		public ColorPickerControlOwnerInfo( EditorWithTextDropDownControlBase control ) : base( control ) 
		{
		}

		#endregion // Constructor

		#region Class Specific Overrides

		/// <summary>
		/// The setter stores a colour only while the editor is in edit mode, so values given at any
		/// other time are dropped.
		/// </summary>
		private Color LastKnownGoodDisplayColor
		{
			get
			{
				return  this.lastKnownGoodDisplayColor;
			}

			set
			{
				// Throws if the hosting control is not an UltraColorPicker, since the cast result
				// is not checked for null.
				if ( this.UltraColorPicker .ControlEditor.IsInEditMode )
					this.lastKnownGoodDisplayColor = value;
			}
		}

		private UltraColorPicker UltraColorPicker
		{
			// GetControl ignores its context here, so passing this owner only satisfies the
			// signature.
			get { return this.GetControl( this ) as UltraColorPicker; }
		}

		/// <summary>
		/// Called by the editor, this method retrieves a cell's value.
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>The object containing the cell's value.</returns>
		/// <seealso cref="SetValue"/>
		public override object GetValue( object ownerContext ) 
		{ 
			// Returns the picker's Color rather than its text, which matches the Color data type
			// reported below.
			return this.UltraColorPicker.Color; 
		}

		#region GetDataType
		/// <summary>
		/// Called by the editor, this method returns the type of value represented by this editor. 
		/// </summary>
		/// <param name="ownerContext">Context which will be passed to each method in the interface from the editor to the owner.  This can be used to share a single owner interface over multiple rows.</param>
		/// <returns>Type of the editor value.</returns>
		public override System.Type GetDataType( object ownerContext ) 
		{ 
			// always return the correct type
			return typeof( Color ); 			
		}
		#endregion // GetDataType

		#endregion  // Class Specific Overrides
	}

}
