/*
 * Provides the shared base for text-editing controls. Each control draws through a UI element tree
 * and edits through an EditorWithText, the ControlEditor, which a subclass creates on first use. A
 * second editor, ProvidedEditor, is built with the embeddable owner and handed out through
 * IProvidesEmbeddableEditor. Outside edit mode the text lives in textValue. While editing, the
 * editor's Value is the source, and the editor's ValueChanged and edit-mode events are copied back
 * here and raised again with the control as sender. Property setters store the value and call
 * NotifyPropChange. They push the change to the live TextBox when in edit mode, or else mark the
 * element tree dirty for a redraw. Focus, Enter, Leave and Tab keys move the editor in and out of
 * edit mode. ResolveAppearance merges the control's Appearance and then fills system-color
 * defaults.
 */
using System;
using Infragistics.Shared;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Policy;
using System.Drawing;
using System.Drawing.Printing;


using CoolDrawImageAlign = System.Drawing.ContentAlignment;


namespace Infragistics.Win.UltraWinEditors
{
	// This is the class we inherit from - it is used by both Editors
	// and non-editors
	public abstract class TextEditorControlBase : UltraControlBase, IProvidesEmbeddableEditor
	{
		/// <summary>
		/// Pixels added to the measured text height in AutoSizeControl before it is compared with
		/// the image height and the borders are added.
		/// </summary>
		internal const int defaultTextPadding = 4;

		/// <summary>
		/// Default lets BorderStyleResolved substitute Inset, so a control left at this value still
		/// draws an inset border.
		/// </summary>
		private const UIElementBorderStyle	defaultBorderStyle = UIElementBorderStyle.Default;
		private const EmbeddableElementDisplayStyle defaultDisplayStyle = EmbeddableElementDisplayStyle.Default;

		private const bool defaultAcceptsTab = false;
		private const bool defaultAcceptsReturn = false;
		private const bool defaultAutoSize = true;
		private const CharacterCasing defaultCharacterCasing = CharacterCasing.Normal;
		private const bool defaultHideSelection = true;
		/// <summary>
		/// MaxLength starts at this value and resets to it. ShouldSerializeMaxLength compares
		/// against it, so only a different limit is written to designer code.
		/// </summary>
		private const int defaultMaxLength = 0x7FFF;
		private const bool defaultReadOnly = false;
		private const bool defaultAlwaysInEditMode = false;
		private const bool defaultNullable = true;

	 

		/// <summary>
		/// Called from the base constructor, so an override runs before the derived constructor
		/// body. Fields that the derived class sets only in that body are still unset at this
		/// point.
		/// </summary>
		protected abstract EmbeddableEditorOwnerBase CreateOwner();

		/// <summary>
		/// The parameterless overload builds ControlEditor, the editor this control uses itself.
		/// The overload that takes an owner builds ProvidedEditor, the editor given to other
		/// components for embedding.
		/// </summary>
		protected abstract EditorWithText CreateEditorWithText();
		protected abstract EditorWithText CreateEditorWithText(EmbeddableEditorOwnerBase owner);

		/// <summary>
		/// Writes the backing field directly, bypassing the Text setter. There is no redraw, no
		/// property notification, no ValueChanged or TextChanged, and Modified is left as it is.
		/// </summary>
		protected void SetText(string text)
		{
			this.textValue = text;
		}

		protected string GetText()
		{
			return this.textValue;
		}


		/// <summary>
		/// Occurs when the value portion of the editor has changed.
		/// </summary>
		[LocalizedDescription("LD_UltraTextEditor_E_ValueChanged")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Occurs before the control enters edit mode. This event can be canceled to prevent
		/// the edit mode.
		/// </summary>
		[LocalizedDescription("LD_UltraTextEditor_E_BeforeEnterEditMode")]
		public event CancelEventHandler BeforeEnterEditMode;

		/// <summary>
		/// Occurs before the control exits edit mode. This event can be canceled to prevent
		/// exiting edit mode.
		/// </summary>
		[LocalizedDescription("LD_UltraTextEditor_E_BeforeExitEditMode")]
		public event BeforeExitEditModeEventHandler BeforeExitEditMode;

		/// <summary>
		/// Occurs after the control enters edit mode.
		/// </summary>
		[LocalizedDescription("LD_UltraTextEditor_E_AfterEnterEditMode")]
		public event EventHandler AfterEnterEditMode;

		/// <summary>
		/// Occurs after the control exits edit mode.
		/// </summary>
		[LocalizedDescription("LD_UltraTextEditor_E_AfterExitEditMode")]
		public event EventHandler AfterExitEditMode;

		/// <summary>
		/// EnterEditMode searches this element for the editor's UI element. While it is null,
		/// EnterEditMode returns false, and the form activation handlers skip their redraw.
		/// </summary>
		protected UIElement mainElement = null;

		private EmbeddableEditorOwnerBase embeddableOwner = null;

		//this border and alpha stuff is common to all text controls - editors and non-editors all need it
		private UIElementBorderStyle	borderStyle = defaultBorderStyle;
		private EmbeddableElementDisplayStyle	displayStyle = defaultDisplayStyle;
		private bool		autoSize = defaultAutoSize;

		//added for all text controls
		protected string textValue = null;
		/// <summary>
		/// Shown by the Text getter in place of a null textValue. The getter also writes it back
		/// into textValue, so after one read the control no longer holds null.
		/// </summary>
		protected string nullTextValue = string.Empty;

		private Infragistics.Shared.SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;

		private PropertyChangedEventHandler propChangedEventHandler = null;
	

		private ImageList imageList = null;
		private CharacterCasing characterCasing = defaultCharacterCasing;
		private bool hideSelection = defaultHideSelection;
		private int maxLength = defaultMaxLength;
		private bool readOnly = defaultReadOnly;
		protected bool bypassMouseHandlingValue = false;
		private bool alwaysInEditMode = defaultAlwaysInEditMode;
		private Color transparentColor = Color.Transparent;
		private bool nullable = defaultNullable;
		/// <summary>
		/// When true, OnGotFocus and OnEnter return at once without entering edit mode.
		/// OnEditorKeyDown sets it only around its own Focus call and clears it in a finally block.
		/// </summary>
		protected bool dontEnterEditModeOnFocus = false;
		/// <summary>
		/// The Text setter clears this on every path through its try block. OnValueChanged sets it
		/// again after syncing text from the editor, so only edits made through the editor leave it
		/// true.
		/// </summary>
		private bool modified = false;
		internal bool isInGetValue = false;

		/// <summary>
		/// OnPaint consumes this on the first paint to start edit mode for AlwaysInEditMode
		/// controls. It is never set back to true.
		/// </summary>
		private bool firstDraw = true;


		// Add back the control appearance for backward compatibility.
		protected AppearanceHolder controlAppearance = null;

		/// <summary>
		/// Lazily created by ControlEditor. Dispose disposes it only when it has been created and
		/// is not already disposed.
		/// </summary>
		private EditorWithText controlEditor = null;
		private EditorWithText providedEditor = null;		

		/// <summary>
		/// Cached delegate instances, each created on first request by its matching property, so
		/// each handler is added and removed as the same object.
		/// </summary>
		private EventHandler valueChangedEventHandler = null;
		private CancelEventHandler beforeEnterEditModeEventHandler = null;
		private BeforeExitEditModeEventHandler beforeExitEditModeEventHandler = null;
		private EventHandler afterEnterEditModeEventHandler = null;
		private EventHandler afterExitEditModeEventHandler = null;
		private KeyEventHandler editorKeyDownEventHandler = null;
		private KeyPressEventHandler editorKeyPressEventHandler = null;
		private KeyEventHandler editorKeyUpEventHandler = null;
		private EmbeddableMouseDownEventHandler editorMouseDownEventHandler = null;
		private EmbeddableMouseEventHandler editorMouseUpEventHandler = null;

		protected TextEditorControlBase()
		{
			// The owner is made first. Each ControlEditor access below goes through the lazy
			// getter, which builds the editor on the first subscription, and the subscriptions
			// route the editor's events into this class's On... handlers.
			embeddableOwner = CreateOwner();
			//the owner will be used by the embeddable elements
			//to find ther way back to the proper control -- since UIElement trees are
			//heterogenous

			this.ControlEditor.ValueChanged += this.ValueChangedEventHandler;
			this.ControlEditor.BeforeEnterEditMode += this.BeforeEnterEditModeEventHandler;
			this.ControlEditor.BeforeExitEditMode += this.BeforeExitEditModeEventHandler;
			this.ControlEditor.AfterEnterEditMode += this.AfterEnterEditModeEventHandler;
			this.ControlEditor.AfterExitEditMode += this.AfterExitEditModeEventHandler;

			// Key events from the editor's text box reach OnEditorKeyDown, OnEditorKeyPress and
			// OnEditorKeyUp. These raise the control's own KeyDown, KeyPress and KeyUp through the
			// base handlers.
			this.ControlEditor.KeyDown += this.EditorKeyDownEventHandler;
			this.ControlEditor.KeyPress += this.EditorKeyPressEventHandler;
			this.ControlEditor.KeyUp += this.EditorKeyUpEventHandler;
			
			// Setting default size of the controls created at runtime to be 100X20.
			// Otherwise controls with AutoSize = False cannot be seen in a designer.
			//
			SetBoundsCore( 0, 0, 100, 20, BoundsSpecified.All );
		}


		internal EditorWithText ControlEditor
		{
			get
			{
				// While the control is disposing and no editor exists yet, the getter returns null
				// instead of creating one. An editor that already exists is still returned.
				if ( null == this.controlEditor && !this.Disposing )
					//if control is null -- create it
				{				
					
					this.controlEditor = this.CreateEditorWithText();

				}
				return this.controlEditor;
			}
		}

		//the editor that is prebuilt and ready for embedding
		internal EditorWithText ProvidedEditor
		{
			get
			{
				// Returns null whenever the control is disposing, even if the provided editor was
				// already built.
				if ( this.Disposing )
				{
					return null;
				}

				if ( null == this.providedEditor )
				{
					// Built with the owner field set in the constructor, so the embedded editor's
					// elements can be traced back to this control.
					this.providedEditor = this.CreateEditorWithText(this.embeddableOwner);
				}
				
				return this.providedEditor;
			}				
		}
		
		// This gets used by other classes.
		//
		internal UIElement GetControlUIElement( )
        {
            return this.ControlUIElement;
        }


		internal EmbeddableEditorOwnerBase Owner
		{
			get
			{
				// Rebuilds the owner through CreateOwner if the field is null.
				if ( null == this.embeddableOwner )
				{
					this.embeddableOwner = this.CreateOwner();
				}
	
				return this.embeddableOwner;
			}
		}


		// common props - all TextEditorBases have
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraTextEditor_P_CharacterCasing")]
		public CharacterCasing CharacterCasing
		{
			get
			{
				return this.characterCasing;
			}
			set
			{
				if ( value != this.characterCasing )
				{
					this.characterCasing = value;
					this.NotifyPropChange( PropertyID.CharacterCasing );
					
					// During editing the live text box takes the new casing at once, through a
					// cast to TextBox. Otherwise the elements are redrawn and the Text getter
					// applies the casing to the stored text.
					if ( this.ControlEditor.IsInEditMode )
						((TextBox)this.ControlEditor.TextBox).CharacterCasing = value;
					else
						this.ControlUIElement.DirtyChildElements();
				}
			}
		}

		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraTextEditor_P_MaxLength")]
		public int MaxLength
		{
			get
			{
				return maxLength;
			}
			set
			{
				if (value != this.maxLength)
				{
					// Zero is accepted and only negative values throw. The check runs after the
					// equality test against the current value, which can never itself be negative.
					if (value < 0)
					{
						throw new ArgumentException(SR.GetString("LER_TextEditorControlBase_MaxLength_Exception"), "MaxLength" );
					}
					this.maxLength = value;
					this.NotifyPropChange(PropertyID.MaxLength);

					// Outside edit mode the limit is only stored here.
					if ( this.ControlEditor.IsInEditMode )
						this.ControlEditor.TextBox.MaxLength = value;
				}
			}
		}

		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraTextEditor_P_NullText")]
		public string NullText
		{
			get
			{
				return this.nullTextValue;
			}
			set
			{
				// Only the stored null text changes. A textValue that the Text getter already
				// filled from the old NullText keeps that old string.
				if ( value != nullTextValue )
				{
					this.nullTextValue = value;
					this.NotifyPropChange( PropertyID.NullText );
				}
			}
		}

		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraTextEditor_P_ReadOnly")]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				if (value != this.readOnly)
				{
					this.readOnly = value;
					this.NotifyPropChange( PropertyID.ReadOnly );

					if ( this.ControlEditor.IsInEditMode )
						this.ControlEditor.TextBox.ReadOnly = value;
				}
			}

		}


		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string SelectedText
		{
			get
			{
				return this.ControlEditor.SelectedText;
			}	
			set
			{
				// Selection properties keep no state of their own. They read and write the editor,
				// and a change only adds a property notification.
				if ( value != this.ControlEditor.SelectedText )
				{
					this.ControlEditor.SelectedText = value;
					NotifyPropChange( PropertyID.SelectedText );
				}
			}
		}


		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int SelectionStart
		{
			get
			{
				return this.ControlEditor.SelectionStart;
			}		
			set 
			{
				// Negative starts are ignored without an error, unlike MaxLength, which throws.
				if ( value != this.ControlEditor.SelectionStart && value >= 0 )
				{
					this.ControlEditor.SelectionStart = value;
					this.NotifyPropChange( PropertyID.SelectionStart );
				}
			}
			
			
		}


		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int SelectionLength
		{
			get
			{
				return this.ControlEditor.SelectionLength;
			}	
			set
			{
				if ( value != this.ControlEditor.SelectionLength && value >= 0 )
				{
					this.ControlEditor.SelectionLength = value;
					this.NotifyPropChange( PropertyID.SelectionLength );
				}
			}
		}	


		//interface access to the provided embeddable editor
		EmbeddableEditorBase IProvidesEmbeddableEditor.Editor
		{
			get
			{
				// Returns ProvidedEditor, which is null while the control is disposing.
				if ( (IProvidesEmbeddableEditor) this != null )
				{
					return this.ProvidedEditor;
				}
				return null;
			}
		}





		/// <summary>
		/// Runs once the control is created. It starts listening to its own PropertyChanged for
		/// redraws and sizes the height once. While the control has a parent form, it also redraws
		/// on that form's activation changes.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();


			this.PropertyChanged += this.PropertyChangedHandler;

			if ( this.AutoSize )
			{
				this.AutoSizeControl();
			}

			// If the control has no parent yet, GetParentForm returns null and no form events are
			// hooked.
			Form form = GetParentForm( this );
			
			if ( null != form )
			{
				form.Activated += new EventHandler( this.OnFormActivate );
				form.Deactivate += new EventHandler( this.OnFormDeactivate );
			}
		}


		/// <summary>
		/// Does nothing when called from a finalizer. On an explicit dispose it unhooks the form
		/// events, disposes the editor and the element tree, and stops listening to its own
		/// property changes before the base dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( !disposing )
			{
				return;
			}

			Form form = GetParentForm( this );
			
			if ( null != form )
			{
				// New delegates work for removal because delegate equality compares the target and
				// the method.
				form.Activated -= new EventHandler( this.OnFormActivate );
				form.Deactivate -= new EventHandler( this.OnFormDeactivate );
			}

			if ( null != this.controlEditor &&
				! this.controlEditor.Disposed )
					this.controlEditor.Dispose();

			if (!this.ControlUIElement.Disposed)
				this.ControlUIElement.Dispose();

			this.PropertyChanged -= this.PropertyChangedHandler;

			base.Dispose( disposing );
		}


		protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
		{
			base.OnPaint( e );

			// Runs after base.OnPaint and only on the first paint. If EnterEditMode returns false
			// there, because there is no main element or no editor element, it is not retried from
			// this method.
			if ( this.firstDraw )
			{
				this.firstDraw = false;

				if (this.AlwaysInEditMode && this.ControlEditor != null && !this.ControlEditor.IsInEditMode)
					this.EnterEditMode(false);
			}
		}

		/// <summary>
		/// Gives access to the framework's default answer, skipping this class's Tab rule and the
		/// editor's check.
		/// </summary>
		internal bool InternalIsInputKey(Keys keyData)
		{
			return base.IsInputKey( keyData );
		}

		protected override bool IsInputKey( Keys keyData )
		{
			// Tab and Shift+Tab are claimed as input keys so they arrive in OnEditorKeyDown. That
			// handler ends edit mode and moves focus itself.
			if (keyData == Keys.Tab ||
				keyData == (Keys) (Keys.Tab | System.Windows.Forms.Keys.Shift) )
			{
				return true;
			}


			return this.ControlEditor.IsInputKey( keyData );
		}


		protected override bool IsInputChar( char charCode )
		{
			// Every character counts as input unless Alt is down. Alt combinations are left to
			// normal mnemonic and dialog handling.
			if ( (Control.ModifierKeys & Keys.Alt) == Keys.Alt )
			{
				return false;
			}
			return true;
		}


		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus (e);

			if ( this.dontEnterEditModeOnFocus )
				return;

			// Enters edit mode on the first embeddable element found. If the editor then can focus
			// but does not hold focus, edit mode is ended again. If already editing, only the
			// focus is handed to the editor.
			if ( ! this.ControlEditor.IsInEditMode )
			{
				EmbeddableUIElementBase embeddableElement = null;
				
				embeddableElement = this.ControlUIElement.GetDescendant ( typeof ( EmbeddableUIElementBase ) ) 
					as EmbeddableUIElementBase;
				
				if ( null != embeddableElement )
				{
					this.ControlEditor.EnterEditMode( embeddableElement );
				}

				if ( this.ControlEditor.CanFocus && !this.ControlEditor.Focused)
				{
					this.ControlEditor.ExitEditMode( true, true );
				}
			}
			else if ( this.ControlEditor.CanFocus && !this.ControlEditor.Focused )
			{
					this.ControlEditor.Focus();
			}

		}


		protected override void OnEnter( EventArgs e )
		{
			base.OnEnter (e);

			if ( this.dontEnterEditModeOnFocus )
				return;



			// Marks the element tree dirty. When it has no children yet, Update processes pending
			// paints synchronously so the tree can be filled before the search for the embeddable
			// element.
			this.ControlUIElement.DirtyChildElements( true );
			if ( 0 == this.ControlUIElement.ChildElements.Count )
				this.Update( );


			EmbeddableUIElementBase embeddableElement = null;
			
			embeddableElement = this.ControlUIElement.GetDescendant ( typeof ( EmbeddableUIElementBase ) ) 
				as EmbeddableUIElementBase;
			
			if ( null != embeddableElement && ! this.ControlEditor.IsInEditMode )
			{
				this.ControlEditor.EnterEditMode( embeddableElement );
			}

		}


		protected override void OnLeave( EventArgs e )
		{			
			// Edit mode ends before base.OnLeave raises Leave, so Leave subscribers see the
			// control out of edit mode. AlwaysInEditMode controls stay in edit mode.
			if ( this.ControlEditor.IsInEditMode && !this.alwaysInEditMode )
			{
				this.ControlEditor.ExitEditMode( true, true );
			}
		
			//Update the rect
			this.ControlUIElement.DirtyChildElements( true );

			base.OnLeave( e );
		}




		[Browsable(false), EditorBrowsable( EditorBrowsableState.Never )]
		public event EventHandler TextChanged 
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}	
		}

		/// <summary>
		/// Goes through the Text setter, so the redraw, the notifications, the events and the reset
		/// of Modified all apply.
		/// </summary>
		public void AppendText( string text ) 
		{
			if ( null == this.Text )
			{
				this.Text = text;
			}
			else
			{
				this.Text += text;
			}
		}


		/// <summary>
		/// Setting Text to empty outside edit mode updates the stored value. When editing, the text
		/// box is also cleared directly.
		/// </summary>
		public void Clear() 
		{
			this.Text = string.Empty;

			if ( this.ControlEditor.IsInEditMode )
			{
				this.ControlEditor.TextBox.Clear();
			}
		}
		/// <summary>
		/// These clipboard, selection and undo helpers act on the editor's TextBox directly. They
		/// raise none of the control's property notifications and do not touch textValue.
		/// </summary>
		public void ClearUndo() 
		{
			this.ControlEditor.TextBox.ClearUndo();		
		}

		public void Copy() 
		{
			this.ControlEditor.TextBox.Copy();
		}
		public void Cut() 
		{
			this.ControlEditor.TextBox.Cut();
		}


		public void Paste() 
		{
			this.ControlEditor.TextBox.Paste();
		}

		public void Select( int start, int length ) 
		{
			this.ControlEditor.TextBox.Select( start, length );
		}
		public void SelectAll() 
		{
			this.ControlEditor.TextBox.SelectAll();
		}
	
		public void Undo() 
		{
			this.ControlEditor.TextBox.Undo();
		}


		/// <summary>
		/// Returns false in design mode, with no main element, or when no EditorWithTextUIElement
		/// lies under it. Otherwise it returns the editor's own result. takeFocus is false when
		/// called from OnPaint and from AlwaysInEditMode.
		/// </summary>
		internal bool EnterEditMode( bool takeFocus )
		{
			if ( this.IsDesignMode )
				return false;

			if ( null == this.mainElement || null == this.ControlEditor )
			{
				return false;
			}

			EditorWithTextUIElement descendant = 
				this.mainElement.GetDescendant( typeof( EditorWithTextUIElement ) ) as
				EditorWithTextUIElement;

			if ( null == descendant )
				return false;

			return this.ControlEditor.EnterEditMode( descendant, takeFocus );	
		}
			



		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraTextEditor_P_AutoSize")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				// AutoSizeControl returns at once when AutoSize is false, so turning it off keeps
				// the current height. Turning it on resizes at once.
				if ( value != this.autoSize )
				{
					this.autoSize = value;
					AutoSizeControl();
					this.NotifyPropChange(PropertyID.AutoSize);
				}
			}
		}

		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraTextEditor_P_BorderStyle")]
		public UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}

			set
			{
				if ( value != this.borderStyle )
				{
					this.borderStyle = value;

					// The true argument is passed on every visual property change here.
					// BorderStyleResolved is read again on the redraw.
					this.ControlUIElement.DirtyChildElements( true );
					this.NotifyPropChange( PropertyID.BorderStyle );
				}
				
			}
		}


		[LocalizedDescription("LD_UltraTextEditor_P_DisplayStyle")]
		[LocalizedCategory("LC_Appearance")]
		public EmbeddableElementDisplayStyle DisplayStyle
		{
			get
			{
				return this.displayStyle;
			}
			set
			{
				if ( value != this.displayStyle )
				{
					this.displayStyle = value;
					this.ControlUIElement.DirtyChildElements( true );
					this.NotifyPropChange( PropertyID.DisplayStyle );
				}
			}
		}


		/// <summary>
		/// Asks the editor's text box, so the answer covers only the undo history of that box.
		/// </summary>
		public bool CanUndo()
		{
			return this.ControlEditor.TextBox.CanUndo;
		}


		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraTextEditor_P_HideSelection")]
		public bool HideSelection
		{
			get
			{
				return this.hideSelection;
			}

			set
			{
				if ( value != hideSelection )
				{
					this.hideSelection = value;

					// The live text box gets the new value when editing. OnAfterEnterEditMode also
					// restores this value after edit mode starts on AlwaysInEditMode controls.
					if ( this.ControlEditor.IsInEditMode )
					{
						this.ControlEditor.TextBox.HideSelection = value;
					}

					this.ControlUIElement.DirtyChildElements( true );

					this.NotifyPropChange( PropertyID.HideSelection );
				}
			}
		}

		
		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual bool Modified
		{
			get{ return this.modified; }
			set
			{
				// Raises a property notification only on a real change. The Text setter and
				// OnValueChanged both write through this setter.
				if( value != this.modified )
				{
					this.modified = value;
					this.NotifyPropChange( PropertyID.Modified );
				}
			}
		}


		[Bindable(true), LocalizedDescription("LD_UltraTextEditor_P_Text"),LocalizedCategory("LC_Data")]
		public override string Text
		{
			// The stored text is used while not editing, or while edit mode is still starting. A
			// null is replaced by NullText, and casing is applied to the field itself in the
			// current culture. For example, with Upper casing, "abc" is stored and returned as
			// "ABC".
			get
			{
				if( !this.ControlEditor.IsInEditMode || this.ControlEditor.IsEnteringEditMode )
				{
					if( null == this.textValue )
					{
						this.textValue = this.NullText;
					}
					else
					{
						// Add code to make casing consistent.
						if ( this.CharacterCasing == CharacterCasing.Upper )
						{
							this.textValue = this.textValue.ToUpper ( System.Globalization.CultureInfo.CurrentCulture );
						}
						else if ( this.CharacterCasing == CharacterCasing.Lower )
						{
							this.textValue = this.textValue.ToLower ( System.Globalization.CultureInfo.CurrentCulture );
						}
					}

					return this.textValue;

				}
				else
				{
					//check the editors value property
					if ( null != this.ControlEditor.Value )
					{
						// While editing, the editor's Value is converted with ToString and cached,
						// so textValue follows the editor. A null Value falls back to textValue or
						// NullText.
						this.textValue = this.ControlEditor.Value.ToString();					
						return this.textValue;
					}
					else 
					{
						if( null == this.textValue )
							this.textValue = this.NullText;
					
						return this.textValue;
					}
				}
			}

			set
			{
				// Early exit
				if( value == this.textValue )
				{
					return;
				}

				// The finally block clears Modified on every path through the try, including
				// exceptions thrown by the editor. OnValueChanged sets it back to true after it
				// calls this setter.
				try
				{
					// If not in an edit mode, set a direct text
					if( !this.ControlEditor.IsInEditMode )
					{
						// Outside edit mode the setter does everything itself: it stores the text,
						// redraws, notifies, raises ValueChanged, and raises TextChanged for data
						// binding.
						textValue = value;

						this.ControlUIElement.DirtyChildElements( true );

						this.NotifyPropChange( PropertyID.Text );
						this.FireValueChanged( EventArgs.Empty );

						// Fire base class TextChanged event which causes 
						// databinding to be updated
						this.OnTextChanged( EventArgs.Empty );

						return;
					}
					else
					{

						//might be a null
						if( null == value )
						{
							this.textValue = null;
						}
						else
						{
							// Sets this.textValue
							this.textValue = value.ToString();
						}


						//this sets the embedded Editor's property
						this.ControlEditor.Value = value;
			
						this.ControlUIElement.DirtyChildElements( true );

						this.NotifyPropChange( PropertyID.Text );
						this.OnTextChanged( EventArgs.Empty );
					}
				}
				finally
				{
					// No matter what happens during sets Modified = false;
					this.Modified = false;
				}
			}			
		}



		[Browsable(false)]
		public int TextLength
		{
			get
			{
				// While editing, the length is that of the text box content, which may differ from
				// the text last committed. Otherwise it measures Text, and a null NullText gives
				// 0.
				if ( this.ControlEditor.IsInEditMode)
				{
					return this.ControlEditor.TextBox.TextLength;
				}
				else
				{
					if ( null == this.Text )
						return 0;
					return this.Text.Length;
				}
			}
		}


		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraTextEditor_P_ImageList")]
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return this.imageList;
			}
			set
			{
				if ( value != this.imageList )
				{
					this.imageList = value;

					this.ControlUIElement.DirtyChildElements( true );
					this.NotifyPropChange( PropertyID.Text );
				}
			}
		}

		
		public bool AlwaysInEditMode
		{
			get
			{
				return this.alwaysInEditMode;
			}
			set
			{
				if ( this.alwaysInEditMode != value )
				{
					this.alwaysInEditMode = value;
					this.NotifyPropChange( PropertyID.AlwaysInEditMode );


						
						
					// Turning this on enters edit mode without taking focus. Turning it off does
					// not end edit mode; OnLeave and Tab end it again from then on.
					if ( this.alwaysInEditMode )
					{
						this.EnterEditMode( false );

					}
				}
			}
		}


		[Browsable(false)]
		protected override Size DefaultSize
		{
			get
			{
				// Matches the 100 by 20 bounds set in the constructor.
				return new Size( 100, 20 );
			}
		}


		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraTextEditor_P_ImageTransparentColor")]
		public Color ImageTransparentColor
		{
			get
			{
				return transparentColor;
			}

			set
			{
				if ( value != transparentColor )
				{
					transparentColor = value;

					this.ControlUIElement.DirtyChildElements( true );

					this.NotifyPropChange( PropertyID.ImageTransparentColor );
				}
			}
		}

		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraTextEditor_P_Nullable")]
		public bool Nullable
		{
			get
			{
				return nullable;
			}

			set
			{
				if ( value != nullable )
				{
					nullable = value;
					
					this.ControlUIElement.DirtyChildElements( true );

					this.NotifyPropChange( PropertyID.Nullable );
				}
			}
		}


		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsInEditMode
		{
			get
			{
				// The designer always reports false, since EnterEditMode refuses design mode.
				if ( this.IsDesignMode )
					return false;

				return this.ControlEditor != null && this.ControlEditor.IsInEditMode;
			}
		}


		internal bool IsDesignMode
		{
			get 
			{
				return this.DesignMode;
			}
		}


		internal UIElementBorderStyle BorderStyleResolved
		{
			get 
			{ 
				// Default resolves to Inset. Any explicit style passes through unchanged.
				return this.borderStyle == UIElementBorderStyle.Default ?
					UIElementBorderStyle.Inset : this.borderStyle; 
			}
		}


		/// <summary>
		/// Some reset methods assign fields directly and only redraw, with no property
		/// notification. Others go through the property setters, which notify and update the text
		/// box when in edit mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyle()
		{
			this.borderStyle = defaultBorderStyle;

			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDisplayStyle()
		{
			this.displayStyle = defaultDisplayStyle;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoSize()
		{
			// Restores the flag without calling AutoSizeControl, so the height stays as it is.
			this.autoSize = defaultAutoSize;
			this.ControlUIElement.DirtyChildElements();
		}

		

		/// <summary>
		/// Goes through the setter, so a changed casing is notified and applied to a text box in
		/// edit mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCharacterCasing()
		{
			this.CharacterCasing = defaultCharacterCasing;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHideSelection()
		{
			this.HideSelection = defaultHideSelection;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaxLength()
		{
			this.MaxLength = defaultMaxLength;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetReadOnly()
		{
			this.ReadOnly = defaultReadOnly;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageList()
		{
			this.imageList = null;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAlwaysInEditMode()
		{
			this.alwaysInEditMode = defaultAlwaysInEditMode;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageTransparentColor()
		{
			this.transparentColor = Color.Transparent;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNullable()
		{
			this.nullable = defaultNullable;
			this.ControlUIElement.DirtyChildElements();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNullText()
		{
			this.nullTextValue = string.Empty;
			this.ControlUIElement.DirtyChildElements();
		}
		

		/// <summary>
		/// The designer pairs these ShouldSerialize methods with the Reset methods by name, and
		/// writes a property only when its method returns true.
		/// </summary>
		protected bool ShouldSerializeBorderStyle()
		{
			return  ( this.borderStyle != defaultBorderStyle );
		}

		protected bool ShouldSerializeDisplayStyle()
		{
			return  ( this.displayStyle != defaultDisplayStyle );
		}

		protected bool ShouldSerializeAutoSize()
		{
			bool defaultValue = defaultAutoSize;
			return  ( this.autoSize != defaultValue );
		}

		protected bool ShouldSerializeCharacterCasing()
		{
			return  ( this.CharacterCasing != defaultCharacterCasing );
		}

		protected bool ShouldSerializeHideSelection()
		{
			bool defaultValue = defaultHideSelection;
			return  ( this.HideSelection != defaultValue );
		}

		protected bool ShouldSerializeMaxLength()
		{
			return  ( this.MaxLength != defaultMaxLength );
		}

		protected bool ShouldSerializeImageList()
		{
			return  ( this.imageList != null );
		}

		protected bool ShouldSerializeImageTransparentColor()
		{
			return  ( this.transparentColor != Color.Transparent );
		}

		protected bool ShouldSerializeNullable()
		{
			bool defaultValue = defaultNullable;
			return  ( this.nullable != defaultValue );
		}

		protected bool ShouldSerializeNullText()
		{
			// Compares by value, so a NullText set to null counts as different and is serialized.
			return  ( this.nullTextValue != string.Empty );
		}


		/// <summary>
		/// Default and Left map to Left, Right to Right and Center to Center. Any other value also
		/// gives Left.
		/// </summary>
		internal static HorizontalAlignment GetHorizontalAlignmentFromHAlign
			(
				HAlign alignment
			)
		{
			if ( alignment == Infragistics.Win.HAlign.Default || alignment == Infragistics.Win.HAlign.Left )
			{
				return HorizontalAlignment.Left;
			}
			else if ( alignment == Infragistics.Win.HAlign.Right)
			{
				return HorizontalAlignment.Right;
			}
			else if ( alignment == Infragistics.Win.HAlign.Center)
			{
				return HorizontalAlignment.Center;
			}

			return HorizontalAlignment.Left;
		}


		/// <summary>
		/// Sets only the height; the position and width are kept. Multiline controls and controls
		/// with AutoSize off are never resized here.
		/// </summary>
		internal void AutoSizeControl()
		{
			if ( !this.AutoSize )
			{
				return;
			}

			if (this.IsMultiline)
			{
				return;
			}

			Font	fontToMeasure = this.Font;
			Font	createdFont = null;

			// When the Appearance sets font data, the font built from it is measured instead of
			// the control font. That built font is disposed at the end.
			bool	isFontDataSet = this.Appearance.HasFontData;

			if ( isFontDataSet )
			{
				createdFont = this.Appearance.CreateFont( fontToMeasure );	
				if ( null != createdFont ) 
				{
					fontToMeasure = createdFont;
				}
			}

			// determine the height of the image 
			int imageHeight = 0;
			Image image = Appearance.GetImage( this.ImageList );

			if ( null != image )
			{
				// add a pixel to the top and bottom for the border
				imageHeight = image.Height + 2;
			}


			// CreateGraphics needs a window handle and creates one if none exists yet.
			Graphics graphics = this.CreateGraphics();

			// The height of a two-character sample with tall and descending glyphs is measured and
			// rounded to whole pixels by ToSize.
			int textHeight = graphics.MeasureString("Wj", fontToMeasure).ToSize().Height;
			
			textHeight += defaultTextPadding;

			textHeight = Math.Max( textHeight, imageHeight );

			// We should factor in the border size.
			//
			UIElementBorderWidths	borderWidths = DrawUtility.CalculateBorderWidths(
				this.BorderStyleResolved,
				Border3DSide.All,
				this.mainElement
				);

			// Adds the resolved border's top and bottom widths. With 2 pixels each, the 19 from
			// the example becomes 23.
			textHeight += borderWidths.Bottom + borderWidths.Top;

			SetBounds( Left, Top, Width, textHeight );

			if(createdFont != null)
				createdFont.Dispose();

			graphics.Dispose();
		}
	


		/// <summary>
		/// An Image value is returned as is. An int is used as an index into ImageList and gives
		/// null when there is no list or it is out of range. Any other value, or an unset image,
		/// gives null.
		/// </summary>
		internal Image GetImageFromAppearanceData(AppearanceData appData)
		{
			if ( !appData.HasPropertyBeenSet(AppearancePropFlags.Image) )
				return null;
			
			if ( appData.Image is Image )
			{
				return (Image) appData.Image;
			}
			else if ( appData.Image is int )
			{
				int index = (int) appData.Image;

				if ( null == this.imageList )
				{
					return null;
				}
				else if ( index >= 0 && index < this.imageList.Images.Count )
				{
					return this.imageList.Images[index];
				}
			}
			
			return null;
		}

		/// <summary>
		/// Subclasses that return true skip AutoSizeControl entirely.
		/// </summary>
		protected internal virtual bool IsMultiline
		{
			get 
			{ 
				return false;
			}
		}

		protected internal void OnFormActivate ( object sender, EventArgs e )
		{			
			// Redraws on form activation and deactivation, but only once a main element exists.
			if ( this.mainElement != null )
			{
				this.ControlUIElement.DirtyChildElements( true );
			}
		}

		
		protected internal void OnFormDeactivate (  object sender, EventArgs e )
		{
			if ( this.mainElement != null )
			{
				this.ControlUIElement.DirtyChildElements( true );
			}
		}

		

		[LocalizedDescription("LD_UltraTextEditor_P_Appearance")]
		[LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public AppearanceBase Appearance
		{
			// The holder is created on first read, so any read of Appearance makes HasAppearance
			// true. This includes AutoSizeControl and the BackColor, Font, ForeColor and Cursor
			// setters.
			get
			{
				// create an appearance if necessary
				if( this.controlAppearance == null )
				{
					this.controlAppearance = new AppearanceHolder();
					this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.controlAppearance.Appearance;
			}

			set
			{
				// Assigns when no holder exists, when the holder has no appearance, or when the
				// value differs. It then invalidates for a repaint instead of dirtying child
				// elements.
				if( this.controlAppearance == null || !this.controlAppearance.HasAppearance || 
					value != this.controlAppearance.Appearance )
				{
					if( this.controlAppearance == null )
					{
						this.controlAppearance = new AppearanceHolder();
						this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}
					this.controlAppearance.Appearance = value;
					this.ControlUIElement.Invalidate();
				}
			}
		}


		

		[Browsable(false), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasAppearance
		{
			get{ return null != this.controlAppearance; }
		}


		protected bool ShouldSerializeAppearance()
		{
			// True only when a holder exists and it has something to serialize.
			return this.HasAppearance && this.controlAppearance.ShouldSerialize();
		}


		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if ( this.HasAppearance )
			{
				// Decided before Reset, because afterwards the font data and the image are gone.
				// The control is resized only if one of them had been set.
				bool resize = this.Appearance.ShouldSerializeFontData() ||
					this.Appearance.Image != null;

				this.controlAppearance.Reset();

				if ( resize )
					this.AutoSizeControl();

				this.ControlUIElement.DirtyChildElements();
			}
		}


		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler 
		{
			get 
			{
				if( this.subObjectPropChangeHandler == null )
				{
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
				}

				return this.subObjectPropChangeHandler;
			}
		}


		/// <summary>
		/// Merges this control's Appearance first. Then each property that is requested but still
		/// unset gets a default, and its flag is cleared so later resolvers skip it. Font bits are
		/// left to ResolveRemainingFontSettings.
		/// </summary>
		public void ResolveAppearance(
			ref AppearanceData	appearance,
			ref AppearancePropFlags	requestedProps)
		{
			if( this.HasAppearance )
			{
				this.Appearance.MergeData( ref appearance, ref requestedProps );
			}

			// get any items that haven't been resolved so far...
			if ( (requestedProps & AppearancePropFlags.BackColor ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor ) )
			{
				// ReadOnly controls default to the Control background, and editable ones to the
				// Window background.
				if ( ReadOnly )
					appearance.BackColor	= SystemColors.Control;
				else
					appearance.BackColor	= SystemColors.Window;

				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.BackColorDisabled ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColorDisabled ) )
			{
				appearance.BackColorDisabled = SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColorDisabled;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = SystemColors.ControlText;
				
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}
			else if( ReadOnly &&
				appearance.BackColor == SystemColors.Control &&
				appearance.ForeColor == SystemColors.Control )
			{
				appearance.ForeColor = SystemColors.ControlText;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColorDisabled ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColorDisabled ) )
			{
				appearance.ForeColorDisabled = SystemColors.ControlDark;
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColorDisabled;
			}

			if ( (requestedProps & AppearancePropFlags.BorderColor ) != 0 &&
				!appearance.HasPropertyBeenSet(AppearancePropFlags.BorderColor ) )
			{
				appearance.BorderColor = SystemColors.WindowText;

				requestedProps = requestedProps & ~AppearancePropFlags.BorderColor;
			}

			// Handle the BorderColor3DBase.
			//
			if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor3DBase ) &&
				! appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor3DBase ) )
			{
				appearance.BorderColor3DBase = SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BorderColor3DBase;
			}

			if ( (requestedProps & AppearancePropFlags.BorderAlpha ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BorderAlpha ) )
			{
				appearance.BorderAlpha	= Alpha.Opaque;

				requestedProps = requestedProps & ~AppearancePropFlags.BorderAlpha;
			}

			if ( (requestedProps & AppearancePropFlags.TextHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
			{
				appearance.TextHAlign	= Infragistics.Win.HAlign.Left;
				
				requestedProps = requestedProps & ~AppearancePropFlags.TextHAlign;
			}

			if ( (requestedProps & AppearancePropFlags.TextVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign	= Infragistics.Win.VAlign.Middle;
				
				requestedProps = requestedProps & ~AppearancePropFlags.TextVAlign;
			}

			if ( (requestedProps & AppearancePropFlags.ImageHAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageHAlign ) )
			{
				appearance.ImageHAlign	= Infragistics.Win.HAlign.Left;
				
				requestedProps = requestedProps & ~AppearancePropFlags.ImageHAlign;
			}

			if ( (requestedProps & AppearancePropFlags.ImageVAlign ) != 0 &&
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ImageVAlign ) )
			{
				appearance.ImageVAlign	= Infragistics.Win.VAlign.Middle;
				
				requestedProps = requestedProps & ~AppearancePropFlags.ImageVAlign;
			}

			// resolve the remaining appropiate FontData props
			this.ResolveRemainingFontSettings( ref appearance, ref requestedProps );							
		}


		/// <summary>
		/// Each font bit is passed alone in a local flag so ResolveControlAppearance, which
		/// subclasses may override, resolves only that bit. The bit is then cleared from
		/// requestedProps whether or not a value was found.
		/// </summary>
		internal void ResolveRemainingFontSettings( ref AppearanceData appData,
			ref AppearancePropFlags requestedProps)
		{

			if ( (requestedProps & AppearancePropFlags.FontData ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.FontData ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontData;

				this.ResolveControlAppearance(ref appData, ref flag);

				requestedProps = requestedProps & ~AppearancePropFlags.FontData;
			}

			if ( (requestedProps & AppearancePropFlags.FontSize ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.FontSize ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontSize;
				this.ResolveControlAppearance(ref appData, ref flag);
				
				requestedProps = requestedProps & ~AppearancePropFlags.FontSize;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.FontBold ) &&
				! appData.HasPropertyBeenSet( AppearancePropFlags.FontBold ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontBold;
				this.ResolveControlAppearance( ref appData, ref flag );
				requestedProps = requestedProps & ~AppearancePropFlags.FontBold;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.FontItalic ) &&
				! appData.HasPropertyBeenSet( AppearancePropFlags.FontItalic ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontItalic;
				this.ResolveControlAppearance( ref appData, ref flag );
				requestedProps = requestedProps & ~AppearancePropFlags.FontItalic;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.FontStrikeout ) &&
				! appData.HasPropertyBeenSet( AppearancePropFlags.FontStrikeout ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontStrikeout;
				this.ResolveControlAppearance( ref appData, ref flag );
				requestedProps = requestedProps & ~AppearancePropFlags.FontStrikeout;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.FontUnderline ) &&
				! appData.HasPropertyBeenSet( AppearancePropFlags.FontUnderline ) )
			{
				AppearancePropFlags flag = AppearancePropFlags.FontUnderline;
				this.ResolveControlAppearance( ref appData, ref flag );
				requestedProps = requestedProps & ~AppearancePropFlags.FontUnderline;
			}
		}


		// A virtual method which resolves the appearance based on the properties of this control.
		// Only the appearanc einformatino in the the appData parameter which has not been set
		// by the property set requested will be resolved to values from this control.
		//
		protected internal virtual void ResolveControlAppearance( ref AppearanceData appData,
			ref AppearancePropFlags requestedProps )
		{	
			// If we have a appearance set, merge it with the resolved appearances first.
			//
			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appData, ref requestedProps );

			// get any items that haven't been resolved so far...
			if ( !appData.HasPropertyBeenSet(AppearancePropFlags.BackColor ) &&
				(requestedProps & AppearancePropFlags.BackColor ) != 0  )
			{
				appData.BackColor = this.BackColor;
				
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColor ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.ForeColor ) )
			{
				appData.ForeColor = this.ForeColor;
				
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}


			if ( (requestedProps & AppearancePropFlags.BackColorDisabled ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.BackColorDisabled ) )
			{
				appData.BackColorDisabled = SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColorDisabled;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColorDisabled ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.ForeColorDisabled ) )
			{
				appData.ForeColorDisabled = SystemColors.ControlDark;
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColorDisabled;
			}

			if ( (requestedProps & AppearancePropFlags.BorderColor ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.BorderColor ) )
			{
				appData.BorderColor		= this.ForeColor;
				
				requestedProps = requestedProps & ~AppearancePropFlags.BorderColor;
			}

			if ( (requestedProps & AppearancePropFlags.ImageBackground ) != 0 &&
				!appData.HasPropertyBeenSet(AppearancePropFlags.ImageBackground ) )
			{
				// Even when requested and unset, the background image is copied only if the data
				// holds no image. The flag is cleared in both cases.
				if ( appData.ImageBackground == null)
				{
					appData.ImageBackground = this.BackgroundImage;
				}
				
				requestedProps = requestedProps & ~AppearancePropFlags.ImageBackground;
			}


			if ( 0 != ( requestedProps & AppearancePropFlags.Cursor ) &&
				appData.HasPropertyBeenSet( AppearancePropFlags.Cursor ) )
			{
				if ( null == appData.Cursor )
					appData.Cursor = this.Cursor;

				requestedProps = requestedProps & ~AppearancePropFlags.Cursor;
			}
		}
	




		
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// Changes before the control is created are ignored. Only font data or image changes
			// resize the control; every change redraws it.
			if ( this.Created )
			{
				// When font properties (fontdata, image, etc...) on the appearance 
				// object change, only then we need to resize
				//
				if ( null != propChangeInfo.FindPropId(AppearancePropIds.FontData ) || 
					null != propChangeInfo.FindPropId(AppearancePropIds.Image ) )
				{
					this.AutoSizeControl();
				}

				this.ControlUIElement.DirtyChildElements( true );				

				if ( this.autoSize )
				{
					if ( (AppearancePropIds) propChangeInfo.PropId == AppearancePropIds.FontData ||
						(AppearancePropIds) propChangeInfo.PropId == AppearancePropIds.Image )
					{
						this.AutoSizeControl();
					}
				}

				// Changes made on this control's own Appearance are passed on as the control's
				// property notification, carrying the nested change info.
				if ( propChangeInfo.Source == this.Appearance &&
					propChangeInfo.PropId is AppearancePropIds )
				{
					this.NotifyPropChange( (AppearancePropIds)propChangeInfo.PropId, propChangeInfo );
				}
			}
		}



		protected PropertyChangedEventHandler PropertyChangedHandler 
		{
			get 
			{
				if( this.propChangedEventHandler == null )
				{
					this.propChangedEventHandler = new PropertyChangedEventHandler( this.OnPropChanged);
				}

				return this.propChangedEventHandler;
			}
		}

		/// <summary>
		/// The control receives its own notifications here, because OnCreateControl subscribed to
		/// them. The listed text-related ids only trigger a redraw.
		/// </summary>
		protected virtual void OnPropChanged(object sender, PropertyChangedEventArgs args)
		{
			PropertyID propId = (PropertyID)args.ChangeInfo.PropId;

			if( propId == PropertyID.CharacterCasing	||
				propId == PropertyID.HideSelection		||
				propId == PropertyID.MaxLength			||
				propId == PropertyID.ReadOnly			||
				propId == PropertyID.SelectedText		||
				propId == PropertyID.SelectionLength	||
				propId == PropertyID.SelectionStart		||
				propId == PropertyID.Text )
			{
				this.ControlUIElement.DirtyChildElements( true );
			}
		}

		/// <summary>
		/// Raise the public events with the control as sender. The editor's events reach them
		/// through the On... handlers below, so subscribers never see the editor object.
		/// </summary>
		protected internal virtual void FireValueChanged( EventArgs e )
		{
			if ( null != this.ValueChanged )
				this.ValueChanged( this, e );
		}


		protected internal virtual void FireBeforeEnterEditMode( System.ComponentModel.CancelEventArgs e )
		{
			if ( null != this.BeforeEnterEditMode )
				this.BeforeEnterEditMode( this, e );		
		}


		protected internal virtual void FireBeforeExitEditMode( BeforeExitEditModeEventArgs e )
		{
			if ( null != this.BeforeExitEditMode )
				this.BeforeExitEditMode( this, e );
		}


		protected internal virtual void FireAfterEnterEditMode( EventArgs e )
		{
			if ( null != this.AfterEnterEditMode )
				this.AfterEnterEditMode( this, e );

		}


		protected internal virtual void FireAfterExitEditMode( EventArgs e )
		{			
			if ( null != this.AfterExitEditMode )
				this.AfterExitEditMode( this, e );

		}


		protected EventHandler ValueChangedEventHandler
		{
			get
			{
				if ( null == this.valueChangedEventHandler)
				{
					this.valueChangedEventHandler = new EventHandler( this.OnValueChanged );
				}

				return this.valueChangedEventHandler;
			}
		}

		protected CancelEventHandler BeforeEnterEditModeEventHandler
		{
			get
			{
				if ( null == this.beforeEnterEditModeEventHandler )
				{
					this.beforeEnterEditModeEventHandler = new CancelEventHandler( this.OnBeforeEnterEditMode );

				}

				return this.beforeEnterEditModeEventHandler;
			}
		}

		protected BeforeExitEditModeEventHandler BeforeExitEditModeEventHandler
		{
			get
			{
				if ( null == this.beforeExitEditModeEventHandler )
				{
					this.beforeExitEditModeEventHandler = new BeforeExitEditModeEventHandler ( this.OnBeforeExitEditMode );
				}

				return this.beforeExitEditModeEventHandler;
			}
		}

		protected EventHandler AfterEnterEditModeEventHandler
		{
			get
			{
				if ( null == this.afterEnterEditModeEventHandler )
				{
					this.afterEnterEditModeEventHandler = new EventHandler( this.OnAfterEnterEditMode );
				}
				
				return this.afterEnterEditModeEventHandler;
			}
		}

		protected EventHandler AfterExitEditModeEventHandler
		{
			get
			{
				if ( null == this.afterExitEditModeEventHandler )
				{
					this.afterExitEditModeEventHandler = new EventHandler( this.OnAfterExitEditMode);
				}
				
				return this.afterExitEditModeEventHandler;
			}
		}


		/// <summary>
		/// Copies the editor's Value into the control text. An empty value on a Nullable control
		/// stores null and raises only TextChanged. Any other value goes through the Text setter,
		/// and null becomes NullText. Modified is then set true, after the setter has cleared it,
		/// and ValueChanged is raised.
		/// </summary>
		protected virtual void OnValueChanged( object sender, EventArgs args )
		{
			// sync up to text
			if ( null != this.ControlEditor.Value )
			{
				if ( this.ControlEditor.Value.ToString() == string.Empty && this.Nullable)
				{
					this.textValue = null;
					this.OnTextChanged ( EventArgs.Empty );
				}
				else
				{
					this.Text = this.ControlEditor.Value.ToString();
				}
			}
			else
			{
				this.Text = this.NullText;
			}

			this.Modified = true;

			this.FireValueChanged( args );
		}


		protected virtual void OnBeforeEnterEditMode( object sender, CancelEventArgs args )
		{
			this.FireBeforeEnterEditMode( args );
		}


		protected virtual void OnBeforeExitEditMode( object sender, BeforeExitEditModeEventArgs args )
		{
			this.FireBeforeExitEditMode( args );
		}


		protected virtual void OnAfterEnterEditMode( object sender, EventArgs args )
		{
			// For AlwaysInEditMode controls, the text box gets the control's HideSelection after
			// edit mode starts. Update then repaints at once, before AfterEnterEditMode is raised.
			if ( this.AlwaysInEditMode &&
				this.ControlEditor.TextBox.HideSelection != this.hideSelection )
				this.ControlEditor.TextBox.HideSelection = this.hideSelection;

			this.Update ( );

			this.FireAfterEnterEditMode( args );

		}
	

		protected virtual void OnAfterExitEditMode( object sender, EventArgs args )
		{
			this.FireAfterExitEditMode( args );
		}


		protected KeyEventHandler EditorKeyDownEventHandler
		{
			get
			{
				if ( null == this.editorKeyDownEventHandler )
				{
					this.editorKeyDownEventHandler = new KeyEventHandler( this.OnEditorKeyDown );
				}

				return this.editorKeyDownEventHandler;
			}
		}


		protected KeyPressEventHandler EditorKeyPressEventHandler
		{
			get
			{
				if ( null == this.editorKeyPressEventHandler )
				{
					this.editorKeyPressEventHandler = new KeyPressEventHandler(this.OnEditorKeyPress);
				}
				return this.editorKeyPressEventHandler;
			}
		}


		protected KeyEventHandler EditorKeyUpEventHandler
		{
			get
			{
				if ( null == this.editorKeyUpEventHandler)
				{
					this.editorKeyUpEventHandler = new KeyEventHandler( this.OnEditorKeyUp);
				}
				return this.editorKeyUpEventHandler;
			}
		}


		/// <summary>
		/// Raises the control's KeyDown first, and a handler that marks the key as handled stops
		/// further processing. Tab keys end edit mode and move focus. All other keys are passed to
		/// the editor through its IEmbeddableTextBoxListener interface.
		/// </summary>
		protected virtual void OnEditorKeyDown ( object sender, KeyEventArgs args )
		{	
			base.OnKeyDown( args );
		
			if ( args.Handled )
			{
				return;
			}

			if ( args.KeyData == Keys.Tab || 
				args.KeyData == (Keys) (Keys.Tab | Keys.Shift) )
			{
				if ( this.ControlEditor.IsInEditMode && !this.alwaysInEditMode )
				{
					this.ControlEditor.ExitEditMode( true, true );
				}

				// The direction comes from the live modifier state, not from KeyData, so Shift+Tab
				// gives forward false.
				bool forward = ( Control.ModifierKeys & Keys.Shift ) != Keys.Shift;

				try
				{
					// Inside a UserControl, the control takes focus with edit-mode entry
					// suppressed, and tab navigation is left to ProcessDialogKey. The suppression
					// flag is cleared in finally, even on the early return.
					if ( this.Parent is UserControl )
					{
						this.dontEnterEditModeOnFocus = true;

						if ( this.Focus( ) )
							args.Handled = this.ProcessDialogKey( args.KeyData );

						return;
					}
				}
				finally
				{
					this.dontEnterEditModeOnFocus = false;
				}

				this.SetFocusToNextControl( forward );
				return;
			}

			IEmbeddableTextBoxListener listener = this.ControlEditor;
			listener.OnKeyDown( args );
		}


		protected virtual void OnEditorKeyPress( object sender, KeyPressEventArgs args )
		{
			base.OnKeyPress( args );
		}


		protected virtual void OnEditorKeyUp( object sender, KeyEventArgs args )
		{
			base.OnKeyUp( args );
		}


		protected EmbeddableMouseDownEventHandler EditorMouseDownEventHandler
		{
            get 
			{
                if ( this.editorMouseDownEventHandler == null )
				{
                    this.editorMouseDownEventHandler = new EmbeddableMouseDownEventHandler( this.OnEditorMouseDown );
				}
                return this.editorMouseDownEventHandler;
            }
        }


		protected EmbeddableMouseEventHandler EditorMouseUpEventHandler
		{
            get 
			{
                if ( this.editorMouseUpEventHandler == null )
				{
                    this.editorMouseUpEventHandler = new EmbeddableMouseEventHandler( this.OnEditorMouseUp );
				}
                return this.editorMouseUpEventHandler;
            }
        }


		private void OnEditorMouseDown( object sender, EmbeddableMouseDownEventArgs e )
		{
			try
			{
				this.bypassMouseHandlingValue = true;
			}
			finally
			{
				this.bypassMouseHandlingValue = false;
			}
		}


		private void OnEditorMouseUp( object sender, EmbeddableMouseEventArgs e )
		{
			try
			{
				this.bypassMouseHandlingValue = true;
			}
			finally
			{
				this.bypassMouseHandlingValue = false;
			}
		}


		/// <summary>
		/// Hook and unhook use the same cached delegates, so each hook should be paired with an
		/// unhook on the same element.
		/// </summary>
		internal void HookIntoEditorMouseEvents(EmbeddableUIElementBase element)
		{			
			element.MouseDown += this.EditorMouseDownEventHandler;
			element.MouseUp += this.EditorMouseUpEventHandler;
		}


		internal void UnhookFromEditorMouseEvents(EmbeddableUIElementBase element)
		{
			element.MouseDown -= this.EditorMouseDownEventHandler;
			element.MouseUp -= this.EditorMouseUpEventHandler;
		}


		internal bool BypassMouseHandling
		{
			get
			{
				return this.bypassMouseHandlingValue;
			}			
		}


		// Overrode BackColor so we can update the text area element accordingly at runtime.
		// 
		[ EditorBrowsable( EditorBrowsableState.Never ), Browsable( false ) ]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// The value is also copied into Appearance, which creates it if needed. Only font
				// or image changes make OnSubObjectPropChanged resize, so a color change just
				// redraws once the control is created.
				base.BackColor = value;
				// this will notify subobject props changed, which will call autosizecontrol
				this.Appearance.BackColor = value;
			}
		}


		// Overrode BackgroundImage so we can update the text area element accordingly at runtime.
		// 
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public override System.Drawing.Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
				// this will notify subobject props changed, which will call autosizecontrol
				this.Appearance.ImageBackground = value;
			}
		}


		// Overrode Font so we can update the text area element accordingly at runtime.
		// 
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// Each attribute of the new font is copied into the Appearance font data.
				// AutoSizeControl and the drawing then use a font built from that data.
				base.Font = value;

				// The property notifications in appearance below will update the text area.
				if ( null != this.Font )
				{
					this.Appearance.FontData.Name		= this.Font.Name;
					this.Appearance.FontData.SizeInPoints = this.Font.SizeInPoints;
					this.Appearance.FontData.Bold		= this.Font.Bold ? DefaultableBoolean.True : DefaultableBoolean.False;
					this.Appearance.FontData.Italic		= this.Font.Italic ? DefaultableBoolean.True : DefaultableBoolean.False;
					this.Appearance.FontData.Strikeout	= this.Font.Strikeout ? DefaultableBoolean.True : DefaultableBoolean.False;
					this.Appearance.FontData.Underline	= this.Font.Underline ? DefaultableBoolean.True : DefaultableBoolean.False;
				}
			}
		}


		// Overrode ForeColor so we can update the text area element accordingly at runtime.
		// 
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				// this will notify subobject props changed, which will call autosizecontrol
				this.Appearance.ForeColor = value;
			}
		}


		// Overrode Cursor so we can update the text area element accordingly at runtime.
		// 
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
				// this will notify subobject props changed, which will call autosizecontrol
				this.Appearance.Cursor = value;
			}
		}


		/// <summary>
		/// Searches from the owning form when one is found, and otherwise from the direct parent.
		/// The call counts only tab stops, searches nested containers and wraps around at the end.
		/// </summary>
		internal static bool SelectNextControl( Control control, bool forward )
		{
			Control ctl = null;

			try
			{
				// The owning form is preferred as the container for the tab search. The direct
				// parent is used if no form is found or if looking up the form throws.
				Form f = GetParentForm( control );

				if ( null != f )
					ctl = f;
				else
					ctl = control.Parent;
			}
			catch ( Exception )
			{
				ctl = control.Parent;
			}

			return ctl.SelectNextControl( control, forward, true, true, true );
		}


		/// <summary>
		/// Returns null for a null control or one without a parent. It asserts the top-level window
		/// permission around FindForm, which code access security requires in partial trust. Any
		/// exception gives null, and RevertAssert always runs.
		/// </summary>
		internal static Form GetParentForm( Control  control )
		{
			if ( null == control || null == control.Parent )
				return null;

			try
			{
				new UIPermission( UIPermissionWindow.SafeTopLevelWindows ).Assert( );

				return control.FindForm( );
			}
			catch
			{
				return null;
			}
			finally
			{
				CodeAccessPermission.RevertAssert( );
			}
		}


		// Determines if a form is active or not which is what
		// these methods (ProcessClick) in the Editors are trying to do.
		//
		internal static bool IsActiveForm( Form form )
		{
			// True when the form is the application's active form, or the active MDI child of its
			// MDI parent. A null form gives false.
			Form activeForm = Form.ActiveForm;

			if ( null == form )
				return false;
			else if ( form == activeForm )
				return true;
			else if ( null != form.MdiParent && form == form.MdiParent.ActiveMdiChild )
				return true;

			return false;
		}
	}
}
