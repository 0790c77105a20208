using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;



using Infragistics.Win;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Base class for UltraTextEditor, UltraMaskedEdit and other Ultra Editors supporting masked editors.
	/// </summary>
	public abstract class UltraWinEditorMaskedControlBase : UltraControlBase
	{
		/// <summary>
		/// Contextual Help : virtual abstract method defined to get a reference to the ValueEditor
		/// </summary>
		protected internal abstract EditorWithMask GetEditor();

		/// <summary>
		/// Contextual Help : virtual abstract method defined to get the MaskMode for DisplayText
		/// </summary>
		protected internal abstract MaskMode GetMaskDisplayMode();

		/// <summary>
		/// Contextual Help : virtual abstract method defined to determine the Nullability of the control
		/// </summary>
		protected internal abstract bool GetNullable();

		/// <summary>
		/// Returns the text to display when the value is null so that the control
		/// looks like an empty textbox.
		/// </summary>
		/// <returns>The text displayed for a null value.</returns>
		protected internal abstract string GetNullText();

		/// <summary>
		/// Contextual Help : virtual abstract method defined to get the value from the control
		/// </summary>
		protected internal abstract object GetValue();

		/// <summary>
		/// Contextual Help : virtual abstract method defined to set the value to the control
		/// </summary>
		protected internal abstract void SetValue(object newVal);
     

		/// <summary>
		/// Contextual Help : virtual abstract method definition used by data binding to get a ui element used to display the editmask.
		/// </summary>
		protected internal abstract UIElement GetUIElement();

		#region Private Vars (used by contextual help)
		
		/// <summary>
		/// Only stored and announced here; this class itself never blocks editing when it is set.
		/// </summary>
		private bool readOnly = false;

		#endregion Private Vars (used by contextual help)
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="UltraWinEditorMaskedControlBase"/>
		/// </summary>
		protected UltraWinEditorMaskedControlBase() : base()
		{
		}

		#endregion Constructor

		#region Base Class Overrides

		#region SelectedText

		/// <summary>
		/// Gets or sets a string containing the currently selected text in the control.
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		]	
		public string SelectedText
		{
			get
			{
				return this.GetEditor().SelectedText;
			}
			set
			{
				// Setting the same text again neither touches the editor nor raises a change
				// notification.
				if ( value != this.GetEditor().SelectedText )
				{
					this.GetEditor().SelectedText = value;
					this.NotifyPropChange( PropertyID.SelectedText );
				}
			}
		}

		#endregion SelectedText

			#region SelectionStart

		/// <summary>
		/// Gets or sets the index within the Value property of the control that marks the beginning of the control's selection. 
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		]	
		public int SelectionStart
		{
			get
			{
				return this.GetEditor().SelectionStart;
			}
			set
			{
				// Negative values are ignored without any error being raised.
				if ( value != this.GetEditor().SelectionStart && value >= 0 )
				{
					this.GetEditor().SelectionStart = value;
					this.NotifyPropChange( PropertyID.SelectionStart );
				}
			}
		}

		#endregion SelectionStart
		
			#region SelectionLength

		/// <summary>
		/// Gets or sets a value indicating the number of characters in the control's Content that are selected.		
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		]	
		public int SelectionLength
		{
			get
			{
				return this.GetEditor().SelectionLength;
			}
			set
			{
				// Negative lengths are ignored in the same way as SelectionStart.
				if ( value != this.GetEditor().SelectionLength && value >= 0 )
				{
					this.GetEditor().SelectionLength = value;
					this.NotifyPropChange( PropertyID.SelectionLength );
				}
			}
		}

		#endregion SelectionLength

		#region Text

		/// <summary>
		/// Dummy Text Property.
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),

		EditorBrowsable( EditorBrowsableState.Never )
		]
		public override string Text
		{
			get
			{
				// In edit mode the editor's text is formatted with the display mask mode.
				if ( this.GetEditor().IsInEditMode )
					return this.GetEditor().GetText( this.GetMaskDisplayMode() );

				// Display the null text when the value is null.
				//
				if( this.GetNullable() && this.GetValue() == null )
					return this.GetNullText();
				else if( ! this.GetNullable() || this.GetValue() != null )
				{
                    // Outside edit mode the text is read from the displayed text element, so it is
                    // the formatted display text rather than the raw value.
                    EditorWithMaskEmbeddableUIElement embeddableUIElement =
                        this.GetUIElement().GetDescendant(typeof(EditorWithMaskEmbeddableUIElement)) as EditorWithMaskEmbeddableUIElement;

					// With no element built yet, the result is an empty string rather than the
					// base text.
					if ( null == embeddableUIElement )
						return string.Empty;

					TextUIElement textUIElement = embeddableUIElement.GetDescendant( typeof( TextUIElement ) ) as TextUIElement;

					if ( null == textUIElement )
						return string.Empty;

					return textUIElement.Text;
				}
					
				return base.Text;
			}
			set
			{
				object tempVal = value;
				// A null value is compared with the current value like any other value.
				if ( ! object.Equals ( tempVal, this.GetValue() ) )
				{
					// In edit mode only the editor text changes; the value is committed later by
					// the editor.
					if ( this.GetEditor().IsInEditMode )
						this.GetEditor().SetText( value );
					else
						this.SetValue( value );

					this.NotifyPropChange( PropertyID.Text );

					// The base text is set after the notification, so listeners run before
					// base.Text is updated.
					base.Text = value;
				}
			}
		}


		#endregion Text

		#region ReadOnly

		/// <summary>
		/// Determines whether the control is in read only state or not.
		/// </summary>
		[ LocalizedDescription("LD_UltraTextEditor_P_ReadOnly")]
		[ LocalizedCategory("LC_Behavior") ]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				if ( value != this.readOnly )
				{
					this.readOnly = value;
					this.NotifyPropChange( PropertyID.ReadOnly );
				}
			}
		}

		/// <summary>
		/// Resets the ReadOnly to default value.
		///</summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetReadOnly() 
		{
			// Goes through the property so a change notification is still raised.
			this.ReadOnly = false;

			// Dirty all the elements including the border element since if the 
			// edit was not yet in EditMode, we won't see the difference in appearance.
			//
			UIElement element = this.GetUIElement();
			if ( null != element )
				element.DirtyChildElements( );

		}
		#endregion ReadOnly

		#region SelectAll

		/// <summary>
		/// Selects all the text in the text editor control.
		/// </summary>
		public void SelectAll()
		{
			// Focusing is meant to put the control into edit mode; if it did not, nothing is
			// selected.
			if ( ! this.GetEditor().IsInEditMode )
				this.Focus();
			
			if ( ! this.GetEditor().IsInEditMode )
				return;

			string txt = this.Text;
			// With empty text there is nothing to select, so the existing selection stays as it
			// is.
			if ( txt.Length == 0 )
				return;

			// For example, text "abc" gives start 0 and length 3.
			this.SelectionStart = 0;
			this.SelectionLength = txt.Length;
		}
		#endregion SelectAll

		#endregion Base Class Overrides

		#region Masked Edit Members

		#region CurrentState
 
		/// <summary>
		/// Returns the current state of the masked edit child control.
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		]	
		public Infragistics.Win.UltraWinMaskedEdit.MaskedEditState CurrentState
		{
			get
			{
				return this.GetEditor().CurrentState;
			}
		}

		#endregion CurrentState

		#region Shortcut related

		#region KeyActionMappings

		/// <summary>
		/// Returns the <see cref="KeyActionMappings"/> object associated with the editor. The 
		/// <b>KeyActionMappings</b> object determines which key or set of keys perform which 
		/// <see cref="MaskedEditAction"/> actions.
		/// </summary>
		[ 
		Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		]	
		public Infragistics.Win.UltraWinMaskedEdit.KeyActionMappings KeyActionMappings
		{
			get
			{
				return this.GetEditor().KeyActionMappings;
			}
		}

		#endregion KeyActionMappings

		#region PerformAction

		/// <summary>
		/// Performs <see cref="MaskedEditAction"/> actions.
		/// </summary>
		/// <param name="actionCode">Action to perform</param>
		/// <param name="shift">Whether shift is pressed</param>
		/// <param name="control">Whether control key is pressed</param>
		/// <returns>Returns the result of the action.</returns>
		public virtual bool PerformAction( MaskedEditAction actionCode, bool shift, bool control )
		{
			return this.GetEditor().PerformAction( actionCode, shift, control );
		}

		#endregion PerformAction

		#endregion Shortcut related

		#endregion Masked Edit Members

	}
}
