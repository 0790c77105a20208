using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design; 
using Infragistics.Shared;     // AboutDialogEditor

using System.Windows.Forms;
using System.Windows.Forms.Design;



namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Drop down editor control used to select a color.
	/// </summary>
	[ToolboxBitmap(typeof(UltraColorPicker))]
	[DesignerAttribute(typeof(UltraColorPickerDesigner), typeof(IDesigner))]
	[LicenseProvider(typeof(Infragistics.Shared.UltraLicenseProvider))]
	[UltraLicenseAttribute("UltraColorPicker")]
	[DefaultProperty("Color")]
	[DefaultEvent("ColorChanged")]
	public class UltraColorPicker : EditorWithTextDropDownControlBase, IProvidesEmbeddableEditor, IUltraLicensedComponent
	{
		// The last color this cpicker owned
		private System.Drawing.Color lastColor = System.Drawing.SystemColors.Control;

		#region Private Variables
		
		private Infragistics.Shared.UltraLicense license = null;
		private System.ComponentModel.Container components = null;
		#endregion NVariables
		#region UltraColorPicker Events

        /// <summary>
        /// Event raised when the <see cref="ColorWin32"/> gets changed.
        /// </summary>		
        [LocalizedDescriptionAttribute("LD_UltraColorPicker_E_ColorChanged")]
        [LocalizedCategoryAttribute("LC_Action")]
		public event System.EventHandler ColorWin32Changed;

        /// <summary>
        /// Event raised when the <see cref="ColorOle"/> gets changed.
        /// </summary>		
        [LocalizedDescriptionAttribute("LD_UltraColorPicker_E_ColorChanged")]
        [LocalizedCategoryAttribute("LC_Action")]
		public event System.EventHandler ColorOleChanged;

        /// <summary>
        /// Event raised when the <see cref="ColorHtml"/> gets changed.
        /// </summary>		
        [LocalizedDescriptionAttribute("LD_UltraColorPicker_E_ColorChanged")]
        [LocalizedCategoryAttribute("LC_Action")]
		public event System.EventHandler ColorHtmlChanged;

        /// <summary>
        /// Event raised when the <see cref="Color"/> gets changed.
        /// </summary>
        [LocalizedDescriptionAttribute("LD_UltraColorPicker_E_ColorChanged")]
        [LocalizedCategoryAttribute("LC_Action")]
        public new event System.EventHandler ColorChanged;

		#endregion UltraColorPicker Events
		
		#region Constructor

		/// <summary>
		/// Creates an instance of the <see cref="UltraColorPicker"/> object.
		/// </summary>
		public UltraColorPicker()
		{
			// A missing licence file leaves license null instead of failing construction; other
			// validation exceptions still propagate.
			try 
			{
				license = LicenseManager.Validate( typeof( UltraColorPicker ), this ) as Infragistics.Shared.UltraLicense;
			}
			catch( System.IO.FileNotFoundException )
			{
			}

			// The control is initialized by calling its InitializeComponent() method.
			// Required by the Windows.Forms Form Designer icon
			InitializeComponent();

		}

		/// <summary>
		/// Creates the container that Dispose later releases.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Disposes of the resources (other than memory) used by the 
		/// <see cref="UltraColorPicker"/>
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components is only set by InitializeComponent, so it can still be null if
				// construction failed earlier.
				if( components != null )
				{
					components.Dispose();
				}
			}
			
			// The base must be disposed in both paths, including the finaliser path with disposing
			// false.
			base.Dispose( disposing );
		}
		#endregion // Constructor

		#region Editor Creation

		/// <summary>
		/// Return an instance of the proper editor
		/// </summary>
		/// <returns></returns>
		protected override EditorWithText    CreateEditorWithText()	
		{
			// Each editor created here must be a ColorPickerEditor, since the ColorPickerEditor
			// property casts ControlEditor with "as" and the color members would throw on null
			// otherwise.
			return new ColorPickerEditor( );
		}

		
		/// <summary>
		/// Create a new Embeddable editor, this is used for the managed scrollbar ui
		/// </summary>		
		protected override EditorWithText    CreateEditorWithText( EmbeddableEditorOwnerBase owner )	
		{

			return new ColorPickerEditor( owner );
		}

		/// <summary>
		/// Creates an appropriate EmbeddableEditorOwner object for the control and
		/// returns a reference to that EmbeddableEditorOwner object.
		/// </summary>
		/// <returns></returns>
		protected override EmbeddableEditorOwnerBase CreateOwner( )
		{		
			return new ColorPickerControlOwnerInfo( this );
		}   

		#endregion

		/// <summary>
		/// Opens the About dialog at design time.
		/// </summary>
		[LocalizedDescriptionAttribute("LD_UltraColorPicker_P_About")]
		[LocalizedCategoryAttribute("LC_Design")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[DesignOnly(true)]
		[ParenthesizePropertyName(true)]
		[System.ComponentModel.Editor(typeof(AboutDialogEditor),typeof(UITypeEditor))]	
		public object About
		{
			get
			{
				// Exists only to host the About dialog editor in the property grid; it holds no
				// value.
				return null;
			}
		}


		Infragistics.Shared.UltraLicense Infragistics.Shared.IUltraLicensedComponent.License
		{
			get
			{
				return this.license;

			}
		}

		/// <summary>
		/// This property is to be used for debugging/advanced customization purposes only.
		/// </summary>		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EmbeddableEditorBase Editor
		{
			get
			{
				return this.ProvidedEditor;
			}
		}

		/// <summary>
		/// Returns null if the control editor is of another type, which makes every member that
		/// reads it throw.
		/// </summary>
		ColorPickerEditor ColorPickerEditor
		{
			get
			{	return this.ControlEditor as ColorPickerEditor; }
		}

		/// <summary>
		/// Gets/Sets the Color of the UltraColorPicker.
		/// </summary>
		[LocalizedDescriptionAttribute("LD_UltraColorPicker_P_Color")]
		[LocalizedCategoryAttribute("LC_Behavior")]
        [Bindable(true)]
		public Color Color
		{
            get
            {
                // The color is parsed from Control.Text on every read, not cached, so text that
                // does not parse falls back to DefaultColor as passed here.
                return ColorPickerEditor.ColorFromString((this as Control).Text, ColorPickerEditor.DefaultColor);
            }

			// Setting Color always goes through the text, so the Text-driven change path raises
			// the value and color events; no event is raised directly here.
			set
			{
				// SSP 11/21/05 BR07653
				// Calling the base's Color getter if editor is in edit mode returns the current edit text. However
				// the Control.Text is left unchanged containing the last color value. So set the current edit text
				// so that when the user leaves edit mode if the text has not changed much, the Color will stay the
				// same.
				// 
				if ( this.ControlEditor.IsInEditMode )
				{
					ColorPickerEditor.Color = value;
				}

				// NOTE: base implementaion raises the OnTextChanged which fires the 
				// Value changed event
				//
				(this as Control).Text = EmbeddableColorPickerUIElement.GetColorName( value );


				// SSP 6/12/03 UWE411
				// If the editor is in edit mode and it's using the editor of the ultra grid, then when
				// UltraGridRow.Justify method is called, when in after-row-cell-update event the CellValue
				// get set using ColorPicker1.Color property, the justify is not reflected.
				//
				this.ControlUIElement.DirtyChildElements( true );
			}
		}

		/// <summary>
		/// Gets or sets the OLE color representation of the current <see cref="UltraColorPicker"/>.
		/// </summary>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public int ColorOle
		{
			get
			{
				// The three format properties all derive from Color, so they always agree and none
				// keeps its own state.
				return ColorTranslator.ToOle( this.Color );
			}

			set
			{
				this.Color = ColorTranslator.FromOle( value );
			}
		}

		// SSP 8/28/03 UWE462
		// Added ColorHtml to be consistent with ColorWin32 and ColorOle.
		//
		/// <summary>
		/// Gets or sets the html color representation of the current <see cref="UltraColorPicker"/>.
		/// </summary>
		[Bindable(true)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ColorHtml
		{
			get
			{
				return ColorTranslator.ToHtml( this.Color );
			}

			set
			{
				// ColorTranslator.FromHtml throws on text it cannot parse, and the exception
				// reaches the caller before Color is changed.
				this.Color = ColorTranslator.FromHtml( value );
			}
		}

		/// <summary>
		/// Gets or sets the Win32 color representation of the current <see cref="UltraColorPicker"/>.
		/// </summary>
		[Bindable(true)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ColorWin32
		{
			get
			{
				return ColorTranslator.ToWin32( this.Color );
			}

			set
			{
				this.Color = ColorTranslator.FromWin32( value );
			}
		}

		/// <summary>
		/// Indicates the color to use as the next color when administering a custom color.
		/// </summary>
		[LocalizedCategoryAttribute("LC_Behavior")]
		[LocalizedDescriptionAttribute("LD_UltraColorPicker_P_DefaultColor")]
		public Color DefaultColor
		{
			get { return this.ColorPickerEditor.DefaultColor; }
			set
			{
				this.ColorPickerEditor.DefaultColor = value;
				// The drop-down shows the default color, so the elements are re-laid out to
				// reflect the change.
				this.ControlUIElement.DirtyChildElements( true );
			}
		}


		/// <summary>
		/// An array of CustomColor objects used to display user specified custom colors in the color drop down.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CustomColor[] CustomColors
		{
			get { return this.ColorPickerEditor.CustomColors; }
			// Passes the array reference straight to the editor; later changes to that array are
			// not tracked here.
			set { this.ColorPickerEditor.CustomColors = value; }
		}

		#region UIElement

		/// <summary>
		/// Returns a reference to the UIElement associated with the control.
		/// </summary>
		[LocalizedCategoryAttribute("LC_Misc")]
		[LocalizedDescriptionAttribute("LD_UltraTextEditor_P_UIElement")]
		[Browsable(false)]
		public UIElement UIElement
		{
			get
			{
				return this.ControlUIElement;
			}
		}

		#endregion UIElement

        /// <summary>
        /// Returns or sets the text associated with the control. Raises the <see cref="ColorChanged"/> if
        /// the text is modified via Text property.
        /// </summary>
        public override string Text
        {
            get
            {
                // While the editor is entering edit mode its edit text may not be set up yet, so
                // the stored text is returned until it is fully in edit mode.
                if (this.ControlEditor.IsInEditMode && !this.ControlEditor.IsEnteringEditMode)
                {
                    string retVal = this.ControlEditor.CurrentEditText; 

                    // The live edit text is copied into the stored text on read, so a later read
                    // outside edit mode sees what was typed.
                    this.SetText(retVal);

                    return retVal;
                }

                return base.Text;
            }

            set
            {
                // NOTE: base implementaion raises the OnTextChanged which fires the 
                // Value changed event
                //
                base.Text = value;
            }
        }

		#region Private Methods

        /// <summary>
        /// One shared EventArgs is raised to all four color events in a fixed order: Color, Html,
        /// Ole, then Win32.
        /// </summary>
        private void OnAllColorChanged()
        {
            System.EventArgs colorChanged = new System.EventArgs();

            this.OnColorChanged( this, colorChanged );
            this.OnColorHtmlChanged( this, colorChanged );
            this.OnColorOleChanged( this, colorChanged );
            this.OnColorWin32Changed( this, colorChanged );
        }

		/// <summary>
		/// Raises the <see cref="ColorChanged"/> event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnColorChanged( object sender, EventArgs e )
		{
			if ( null != this.ColorChanged )
				this.ColorChanged( this, e );
		}


		// SSP 8/28/03 UWE462
		// Added ColorHtml to be consistent with ColorWin32 and ColorOle.
		//
		/// <summary>
		/// Raises the <see cref="ColorHtmlChanged"/> event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnColorHtmlChanged( object sender, EventArgs e )
		{
			if ( null != this.ColorHtmlChanged )
				this.ColorHtmlChanged( this, e );
		}


		/// <summary>
		/// Raises the <see cref="ColorOleChanged"/> event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnColorOleChanged( object sender, EventArgs e )
		{
			if ( null != this.ColorOleChanged )
				this.ColorOleChanged( this, e );
		}


		/// <summary>
		/// Raises the <see cref="ColorWin32Changed"/> event.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnColorWin32Changed( object sender, EventArgs e )
		{
			if ( null != this.ColorWin32Changed )
				this.ColorWin32Changed( this, e );
		}

		/// <summary>
		/// For overriding. Default implementaion fires the value changed on wrapped controls.
		/// </summary>
		/// <param name="sender">The object sending the event</param>
		/// <param name="args">Standard event args</param>
		protected override void OnValueChanged( object sender, EventArgs args )
		{
            // Only a valid, non-null editor value is turned into a color name; anything else
            // clears the text.
            if (this.ControlEditor.IsValid && this.ControlEditor.Value != null)
            {
                this.SetText(EmbeddableColorPickerUIElement.GetColorName((Color)this.ControlEditor.Value));

                // An empty edit on a Nullable control sets the text to null after the color name
                // was stored, so the control shows no color instead of a name.
                if (this.ControlEditor.CurrentEditText == string.Empty &&
                    this.Nullable == true)
                {   
                    this.Text = null;
                }
            }
            else
            {
                this.Text = string.Empty;
            }

			// Modified is set and ValueChanged raised before the color events, so ValueChanged
			// handlers run first.
			this.Modified = true;
			FireValueChanged( args );


            // All four color events are raised on every value change, even when only one
            // representation would differ.
            this.OnAllColorChanged();

		}

		#endregion Private Methods
	}
}
