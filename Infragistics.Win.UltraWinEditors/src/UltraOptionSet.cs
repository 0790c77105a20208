#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;

#endregion // Using directives

namespace Infragistics.Win.UltraWinEditors
{
	#region UltraOptionSet Class

	/// <summary>
	/// <p class="body">An 'UltraOptionSet' can display a list of values and allows the user to select one item from the list.</p>
	/// </summary>
	/// <remarks>
	/// <para class="body"><p class="body">Use the methods on the ValueList to add data values and display texts.
	/// Each ValueListItem also has a Tag property that can be used to store any arbitrary data if necessary.</p></para>
	/// </remarks>
	[ToolboxBitmap(typeof(UltraOptionSet))]
	[DefaultProperty("ValueList")]
	[DefaultEvent("ValueChanged")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[Designer(typeof(UltraOptionSetControlDesigner))]
	[UltraLicense("UltraOptionSet")]
	public class UltraOptionSet : UltraControlBase, IProvidesEmbeddableEditor, IUltraLicensedComponent, System.ComponentModel.ISupportInitialize
	{
		#region Constants

		private const int defaultCheckedIndex = -1;

		#endregion // Constants

		#region Events

		/// <summary>
		/// UltraOptionEditor ValueChanged event.
		/// </summary>
		/// <remarks>
		/// <para class="body">The ValueChanged event is fired when the editor's value changes.</para>
		/// </remarks>
		[LocalizedDescription("LD_UltraOptionEditor_E_ValueChanged")]
		public event System.EventHandler ValueChanged;

		#endregion //Events

		#region Member Variables


		private System.Drawing.Color				transparentColor								= System.Drawing.Color.Transparent;
		private Infragistics.Shared.UltraLicense	license											= null;
		private ValueList							internalValueList								= null;
		private UIElementBorderStyle				borderStyle										= UIElementBorderStyle.Default;
		private System.ComponentModel.Container		components										= null;
		private UltraOptionSetUIElement				mainElement										= null;
		private SubObjectPropChangeEventHandler		subObjectPropChangeHandler						= null;
		private OptionSetEditor						optionSetEditor									= null;
		private OptionSetEditor						providedEditor									= null;
		private AppearanceHolder					appearanceHolder								= null;
		private UltraOptionSetControlOwnerInfo		ownerInfo										= null;
		private bool								inInit											= false;
		private int									storedCheckedIndex								= defaultCheckedIndex;
		#endregion Member Variables

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public UltraOptionSet()
		{
			// A missing license file is swallowed here, so construction still succeeds and the
			// license field stays null.
			try 
			{ 
				this.license = LicenseManager.Validate(typeof(UltraOptionSet), this) as UltraLicense; 
			} 
			catch (System.IO.FileNotFoundException)
			{ 
			}
			
			// Without this style the control rejects a transparent BackColor, and a transparent
			// BackColor is what lets the parent show through behind the options.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// This runs after the license check, so the components container exists for the whole
			// life of the control.
			this.InitializeComponent();
		}
		
		#endregion Constructor

		#region InitializeComponent

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor.
		/// The Forms designer might need to use it.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion // InitializeComponent

		#region KeyDown

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// Key presses go to the owner info rather than to the base Control, so KeyDown reaches
			// the control's handlers through the embeddable editor's owner path.
			this.OwnerInfo.RaiseKeyDown(e);
		}

		#endregion // KeyDown

		#region OnGotFocus

		/// <summary>
		/// Overridden. Called to raise the GotFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		/// <remarks>
		/// <p class="body">This method raises the GotFocus event.</p>
		/// </remarks>
		protected override void OnGotFocus(EventArgs e)
		{
			// And the inner editor too.
			// 
			this.OptionSetEditor.Focus( );

			// The inner editor is focused before the base event is raised, so GotFocus handlers
			// already see the editor focused.
			base.OnGotFocus( e );
		}

		#endregion // OnGotFocus 

		#region Dispose

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref='T:System.ComponentModel.Component'/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		///		<p>true to release both managed and unmanaged resources; 
		///		false to release only unmanaged resources.</p>
		///	</param>
		protected override void Dispose( bool disposing )
		{
			// Only the components container depends on the disposing flag; the editors and the
			// element below are released on both the finalizer and the Dispose paths.
			if(disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			// The ValueChanged handler is detached before Dispose so a disposed editor can no
			// longer raise ValueChanged through this control.
			if (this.optionSetEditor != null)
			{ 
				this.OptionSetEditor.ValueChanged -= new System.EventHandler(this.OptionEditor_ValueChanged);
				this.optionSetEditor.Dispose();
				this.optionSetEditor = null;
			}

			// The provided editor is a separate instance from optionSetEditor and has no
			// ValueChanged hookup, so it only needs disposing.
			if ( this.providedEditor != null )
			{
				this.providedEditor.Dispose( );
				this.providedEditor = null;
			}

			// The element is nulled after Dispose so that a later access to ControlUIElement
			// builds a fresh element instead of handing back the disposed one.
			if (this.mainElement != null)
			{
				this.mainElement.Dispose();
				this.mainElement = null;
			}

			base.Dispose( disposing );
		}

		#endregion // Dispose
																								
		#region ControlUIElement

		/// <summary>
		/// Returns or sets the UIElement associated with the OptionSet
		/// </summary>
		protected override ControlUIElementBase ControlUIElement
		{
			get
			{
				// The element is created lazily on first access; every DirtyChildElements call in
				// this class goes through here, so none of them finds the element null.
				if ( this.mainElement == null )
				{
					this.mainElement = new UltraOptionSetUIElement( this );
				}
				return mainElement;
			}
		}

		#endregion ControlUIElement

		#region Reset methods


		/// <summary> Resets ValueList property to its default value. </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetValueList()
		{
			this.ValueList.Reset( );
		}

		/// <summary> Resets BorderStyle property to its default value. </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetBorderStyle()
		{
			// Only the field is reset here, and no property-change notification is raised for it,
			// unlike the BorderStyle setter.
			this.borderStyle = UIElementBorderStyle.Default;
            this.ControlUIElement.DirtyChildElements(); 
		}

		#endregion Reset methods

		#region Should Serialize methods

		#region ShouldSerializeBorderStyle
		/// <summary>
		/// Indicates whether the BorderStyle property should be persisted
		/// </summary>
		/// <returns>True if setting has been changed from its default value</returns>
		/// <seealso cref="BorderStyle"/>
		protected bool ShouldSerializeBorderStyle()
		{
			// Only a non-default value is written, because Default resolves to Inset when the
			// border is drawn.
			return borderStyle != UIElementBorderStyle.Default;
		}

		#endregion ShouldSerializeBorderStyle

		#endregion Should Serialize methods

		#region OptionSetEditor

		internal OptionSetEditor OptionSetEditor
		{
			get
			{
				if ( optionSetEditor == null )
				{
					// The editor is created on first use and is bound to the owner info, which
					// reads the value list and appearances back from this control.
					optionSetEditor		= new OptionSetEditor( this.OwnerInfo );

					// ValueChanged is hooked exactly once, at creation, and Dispose removes the
					// same handler again.
					this.OptionSetEditor.ValueChanged		+= new System.EventHandler(this.OptionEditor_ValueChanged);
				}

				return optionSetEditor;
			}
		}
		#endregion

		#region OptionEditor_ValueChanged

		private void OptionEditor_ValueChanged(object sender, System.EventArgs e)
		{
			// The event is re-raised with this control as the sender, so subscribers never see the
			// inner editor.
			if ( null != ValueChanged )
				ValueChanged( this, e );			
		}
		#endregion

		#region IsDesignMode


		internal bool IsDesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		#endregion IsDesignMode

		#region BorderStyleResolved
		/// <summary>
		/// Returns the resolved borderstyle that should be used
		/// </summary>
		/// <remarks>
		/// BorderStyle of 'default' is resolved to 'Inset'
		/// </remarks>
		/// <seealso cref="BorderStyle"/>
		internal UIElementBorderStyle BorderStyleResolved
		{
			get
			{
				// Default is mapped to Inset here at draw time, while the stored field keeps
				// Default so that it is not serialized.
				if ( borderStyle == UIElementBorderStyle.Default )
					return UIElementBorderStyle.Inset;

				return borderStyle;
			}
		}

		#endregion BorderStyleResolved

		#region ImageTransparentColor
		/// <summary>
		/// Returns or sets the color that will be treated as transparent
		/// </summary>
		/// <remarks>
		/// <p class="body">The ImageTransparentColor will get or set the resolved color that 
		/// should be used when drawing transparent portions of images.</p>
		/// <p class="note"><b>Note:</b> While the default behavior of an editor is
		/// to draw in images in in transparent areas. Transparent portions of
		/// a image must have its color set to 'Transparent' in order for this to work.</p>
		/// </remarks>
		/// <seealso cref="UIElementBorderStyle"/>
		[LocalizedDescription("LD_UltraTextEditor_P_ImageTransparentColor")]
		[LocalizedCategory("LC_Appearance")]		
		public System.Drawing.Color ImageTransparentColor
		{
			get
			{
				return transparentColor;
			}
			set
			{
				// Setting the same colour again is a no-op, with no redraw and no notification.
				if ( value != transparentColor )
				{
					transparentColor	= value;
            		this.ControlUIElement.DirtyChildElements(true);
					this.NotifyPropChange( PropertyID.ImageTransparentColor );
					
				}
			}
		}
		#endregion
		#region Value
		/// <summary>Returns or sets the data value of the selected item in the list.  (Can also be Null.)</summary>
		/// <remarks>
		/// <para class="body">The Value property is commonly used for identifying the exact value the user selected within the control.
		/// SelectedItem is the same as calling: OptionSet.ValueList.Items[OptionSet.SelectedIndex]</para>
		/// </remarks>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedIndex"/>
		/// <seealso cref="CheckedItem"/>
		/// <seealso cref="FocusedIndex"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				// When nothing is checked the Value is null, and this also covers an index that
				// VerifyCheckedIndex has reset to -1.
				ValueListItem valueListItem = this.CheckedItem;
				return valueListItem != null ? valueListItem.DataValue : null;
			}
			set
			{
				// The editor's value is set first, then CheckedIndex is derived from the value
				// list. A value that matches no item should leave checkedIndex at -1 and so clear
				// the check.
				this.OptionSetEditor.Value = value;

				// Update the CheckedIndex as well. For that get the text
				// corresponding to the specified value.
				//
				int checkedIndex = -1;
				// This is a plain cast, so a null ValueList would already have failed at the cast;
				// the null test below only skips the lookup.
				IValueList valueList = this.ValueList as IValueList;
				if ( null != valueList )
					valueList.GetText( value, ref checkedIndex );

                // With duplicate data values, GetText fills in the index of whichever match the
                // list returns, which may not be the item the user meant.
                CheckedIndex = checkedIndex;

				// The element is dirtied even when the index did not change, because the editor's
				// value itself did change.
				this.UIElement.DirtyChildElements(true);
			}
		}
		#endregion

		#region CheckedItem
		/// <summary>Returns or sets the item currently selected in the list.  (Can also be Null.)</summary>
		/// <remarks>
		/// <para class="body">While the ValueListItem is useful for identifying items selected in the control,
		/// it is often more important to identify the underlying data Value for the item selected in the list.</para>
		/// </remarks>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedIndex"/>
		/// <seealso cref="FocusedIndex"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		/// <seealso cref="ValueList"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueListItem CheckedItem
		{
			get
			{
				// A stale SelectedIndex is cleared before it is used, so indexing ValueListItems
				// cannot go out of range.
				VerifyCheckedIndex( );
				return -1 == this.ValueList.SelectedIndex
					? null : this.ValueList.ValueListItems[ this.ValueList.SelectedIndex ];
			}
			set
			{
				// Null with nothing checked falls through to the loop, where Equals never matches,
				// so the selection stays unchanged.
				if ( value == null && this.CheckedIndex != -1 )
				{
					this.ValueList.SelectedIndex = -1;
					return;
				}

				// An item that is not in the list is ignored without an error, and the current
				// selection is kept.
				for (int i = 0; i < this.ValueList.ValueListItems.Count; i++)
				{
					if ( this.ValueList.ValueListItems[i].Equals(value) )
					{
						this.ValueList.SelectedIndex = i;
						return;
					}
				}
			}
		}
		#endregion

		#region CheckedIndex/SelectedIndex

		/// <summary>Returns or sets the index of the item currently selected in the list.  (-1 indicates there is no current selection.)</summary>
		/// <remarks>
		/// <para class="body">The CheckedIndex can be used as the current selection within the list of available items.</para>
		/// </remarks>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedItem"/>
		/// <seealso cref="FocusedIndex"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="UltraComboEditor.SelectedIndex"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CheckedIndex
		{
			get
			{
				// Return the index stored if the inInit flag is true.
				//
				// ----------------------------------------------------------------------------
				if ( this.inInit )
					return this.storedCheckedIndex;
				// ----------------------------------------------------------------------------

				this.VerifyCheckedIndex( );

				// Reading the index may write to the ValueList, because VerifyCheckedIndex can
				// reset an out-of-range selection to -1.
				return this.ValueList.SelectedIndex;
			}

			set
			{
				// For LoadStyles and serialization to work properly, we need to remember the 
				// property that was persisted until the control is sited and has a ValueList
				// created for it.
				//
				// ------------------------------------------------------------------------------
				if ( this.inInit )
				{
					// The index is only stored here; EndInit applies it once the items have been
					// loaded.
					this.storedCheckedIndex = value;

					// Dirty the element.
					//
					if ( null != this.UIElement )
						this.UIElement.DirtyChildElements( true );
					return;
				}
				// ------------------------------------------------------------------------------
				if ( value != this.ValueList.SelectedIndex )
				{
					// Valid values run from -1 to Count - 1. Anything outside that range is
					// ignored without an error; with 3 items, 3 or -2 leave the selection as it
					// is.
					if ( value >= -1 && value < this.ValueList.ValueListItems.Count )
					{				
						this.ValueList.SelectedIndex = value;
					}
				}
			}
		}

		#endregion // CheckedIndex/SelectedIndex

		#region FocusedIndex/FocusedItem/FocusedValue

		/// <summary>
		/// Integer representing the index of the item with input focus.
		/// </summary>
		/// <remarks>
		/// <para class="body">This property can be used to get or set the index of the ValueListItem 
		/// from the Items collection that has the focus.  (In a standalone option editor, the
		/// item has the focus only if one of the buttons in the editor have focus.)
		/// The option that has the focus is denoted by dotted lines surrounding the text
		/// associated with the option.</para>
		/// <p class="body">Unlike the CheckedItem, FocusedItem can be -1 when there is checked item 
		/// (the CheckedItem is null i.e.).  That if there are no items in the option set for instance. 
		/// The FocusedItem would be -1.  FocusedItem can also be different than CheckedItem -- ie. 
		/// the user navigated away from the checked item but hasn't yet checked another item.</p>
		/// </remarks>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedIndex"/>
		/// <seealso cref="CheckedItem"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		/// <seealso cref="UltraComboEditor.SelectedIndex"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FocusedIndex
		{
			get
			{
				return this.OptionSetEditor.FocusedIndex;
			}
			set
			{
				this.OptionSetEditor.FocusedIndex = value;

				// This raises the SelectedIndex property ID even though it is the focus that
				// changed, not the check.
				this.NotifyPropChange( PropertyID.SelectedIndex );
			}
		}

		#endregion

		#region Items

		/// <summary>
		/// Returns or sets the items.		
		/// </summary>
		/// <remarks>
		/// <para class="body">Used to access the <b>ValueListItem</b> objects in the <b>ValueList</b>.  This is the same as calling:</para>
		/// <code>
		/// OptionSet.ValueList.ValueListItems;
		/// </code>
		/// </remarks>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedIndex"/>
		/// <seealso cref="CheckedItem"/>
		/// <seealso cref="FocusedIndex"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_UltraOptionSet_P_Items")]
		public ValueListItemsCollection Items
		{
			get
			{
				return this.ValueList.ValueListItems;
			}
		}
		#endregion Items

		#region ValueList

		/// <summary>
		/// Returns or sets the ValueList from which the OptionSet gets its items from.
		/// </summary>
		/// <remarks>
		/// <p class="body">The ValueList is similar to a collection in that it holds
		/// its data in it <see cref="ValueList.ValueListItems"/> collection. However, the ValueList also has the ability to 
		/// provide the dataItems from an external source. Since both the <see cref="ValueList.ValueListItems"/> and the ExternalValueList
		/// methods can provide methods, the IValueList interface was added, this allows you to create custom value lists that fit your specific need. The 
		/// ValueList returned in this case would be an instance of the internalValueList that implements both  its underlying items collection, and also exposes 
		/// an external value list interface.</p>
		/// <seealso cref="Value"/>
		/// <seealso cref="CheckState"/>
		/// <seealso cref="CheckedIndex"/>
		/// <seealso cref="CheckedItem"/>
		/// <seealso cref="FocusedIndex"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		/// <seealso cref="UltraComboEditor.SelectedIndex"/>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueList ValueList
		{
			get
			{
				// The internal list is created lazily and is activated against the option editor
				// before the handlers are attached.
				if ( internalValueList == null )
				{
					internalValueList = new ValueList( );
					
					IValueList	iValueList	= internalValueList;
					// Activation ties the list to the editor, so the editor draws from this list.
					iValueList.Activate( this.OptionSetEditor );

					// The list events are hooked only on creation; the setter removes these same
					// handlers before swapping the list.
					internalValueList.ListChanged += new ValueListChangedEventHandler(ValueList_ListChanged);					
					internalValueList.SubObjectPropChanged += this.SubObjectPropChangeHandler;


				}
				return internalValueList;
			}
			set
			{
				// The old list's handlers are removed so that changes to a list that has been
				// replaced no longer redraw this control.
				if ( this.internalValueList != null )
				{		
					this.internalValueList.ListChanged -= new ValueListChangedEventHandler(ValueList_ListChanged);
					this.internalValueList.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

				}

				if ( value != null )
				{
					this.internalValueList = value;

					IValueList	iValueList	= internalValueList;
					iValueList.Activate( this.OptionSetEditor );

					this.internalValueList.ListChanged += new ValueListChangedEventHandler(ValueList_ListChanged);
					this.internalValueList.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				else
				{
					// After null is assigned, the next read of ValueList builds a fresh internal
					// list.
					this.internalValueList = value;
				}

				// Clear up any checked item because it may belog 
				// to the old collection.
				//
				this.CheckedItem = null;

				// The redraw comes after the checked item is cleared, so the elements are rebuilt
				// against the new list.
				this.ControlUIElement.DirtyChildElements(true);
			}
		}
		#endregion ValueList

		#region ItemAppearance
		/// <summary>
		/// Sets or gets the default appearance to be applied to all items.		
		/// </summary>
		/// <remarks>
		/// <p class="body">The appearance of individual items can be tweaked by using the
		/// appearance properties for the corresponding ValueListItem.</p>
		/// </remarks>
		/// <seealso cref="ValueListItem.Appearance"/>
		/// <seealso cref="Appearance"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		/// <seealso cref="ValueListItemsCollection"/>
		[LocalizedDescription("LD_UltraOptionSet_P_ItemAppearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("LC_Appearance")]
		public AppearanceBase ItemAppearance
		{
			get	
			{
				return this.ValueList.Appearance; 
			}
			set
			{
				// This compares references, so assigning the same appearance instance again is a
				// no-op.
				if ( value != this.ValueList.Appearance )
				{
					this.ValueList.Appearance = value;
				}
			}
		}
		#endregion ItemAppearance

		#region Appearance
		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Win.AppearanceBase"/> that contains all the formatting properties for the control.
		/// </summary>
		/// <remarks>
		/// <para class="body">You can assign the same appearance to several controls
		/// to apply the same formatting to all the controls.</para>
		/// <p class="body">Once an instance has been assigned you can also have specific property values
		/// be inherited by other appearances by setting a parent appearance and then setting property
		/// values to the special 'Default' value which will cause a specific value to be inherited
		/// from the parent.</p>
		/// </remarks>
		/// <seealso cref="AppearanceData"/>
		/// <seealso cref="AppearanceBase"/>	
		/// <seealso cref="ItemAppearance"/>
		/// <seealso cref="ValueList"/>
		/// <seealso cref="ValueListItem"/>
		[LocalizedDescription("LD_UltraOptionSet_P_Appearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance
		{
			get
			{
                if (this.appearanceHolder == null)
                {
                    // The holder is created on first read so that callers always get an appearance
                    // to modify; its change events feed OnSubObjectPropChanged.
                    appearanceHolder = new AppearanceHolder();
                    appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

				return this.appearanceHolder.Appearance;
			}
			set
			{
                // The HasAppearance test lets an explicit assignment take effect even when it is
                // the same reference the getter lazily created.
                if ( this.appearanceHolder == null || !this.appearanceHolder.HasAppearance || value != this.appearanceHolder.Appearance )
                {
                    if ( this.appearanceHolder == null )
                    {
                        appearanceHolder = new AppearanceHolder( );
                        appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

                    appearanceHolder.Appearance = value;

                    // The notification is raised only when the condition above is met, so
                    // redundant sets stay silent.
                    this.NotifyPropChange( ColorPickerEditorPropertyIds.AppearanceChanged );
                }
			}
		}
		#endregion Appearance

		#region HasAppearance

		/// <summary>
		/// Returns true if this object has had its Appearance property set
		/// </summary>
		/// <seealso cref="Appearance"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool HasAppearance
		{
			get
			{
				// A holder created just by reading Appearance is not counted unless the holder
				// itself reports an appearance.
				return this.appearanceHolder != null
					&& this.appearanceHolder.HasAppearance;
			}
		}
		#endregion HasAppearance

        #region BorderStyle

		/// <summary>
		/// Returns or sets the borderstyled drawn around the control
		/// </summary>
		/// <remarks>
		/// <p class="body">The <b>BorderStyle</b> property lets you control the border that is shown around the control.</p>
		/// <seealso cref="UIElementBorderStyle"/>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraOptionSet_P_BorderStyle")]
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
                    this.ControlUIElement.DirtyChildElements();
					this.NotifyPropChange( PropertyID.BorderStyle );
				}
			}
		}

		#endregion BorderStyle

		#region IsInputKey

		/// <summary>
		/// Returns true if the specified key is an input key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> members.</param>
		/// <returns>True if the specified key is an input key, otherwise false.</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			return this.OptionSetEditor.IsInputKey( keyData );
		}

		#endregion IsInputKey

		#region OnLeaveEditor

		/// <summary>
		/// Called when control leaves the editor.
		/// </summary>
		/// <param name="editor">Editor involved.</param>
		public void OnLeaveEditor( EmbeddableEditorBase editor )
		{
            // Edit mode is tested and exited on the inner OptionSetEditor, not on the separately
            // created provided editor.
            if (this.OptionSetEditor.IsInEditMode) 
			{
				this.OptionSetEditor.ExitEditMode( true, true );
				this.UIElement.DirtyChildElements( );
			}
		}

		#endregion // OnLeaveEditor

		#region OwnerInfo

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal EmbeddableEditorOwnerBase OwnerInfo
		{
			get
			{
				if ( ownerInfo == null )
				{
					// The owner info is created on demand and keeps a back-reference to this
					// control for its whole life.
					ownerInfo = new UltraOptionSetControlOwnerInfo( this );
				}

				return ownerInfo;
			}
		}

		#endregion // OwnerInfo

		#region Editor

		/// <summary>
		/// Returns the editor for this control.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public EmbeddableEditorBase Editor
		{
			get
			{
				// This is a second OptionSetEditor, distinct from the one that drives the control,
				// and it has no ValueChanged handler.
				if ( providedEditor == null )
				{
					providedEditor = new OptionSetEditor( this.OwnerInfo );
				}

				return providedEditor;
			}
		}

		#endregion // Editor

		#region ResolveItemAppearance

		/// <summary>
		/// Copies specified appearance properties to the specified appearance and decrements the flags. Used by derived classes to apply item specific appearances.
		/// </summary>
		/// <param name="appearance">The data to update</param>
		/// <param name="requestedProps">Flags supecifying which properties are being requested</param>
		/// <seealso cref="ResolveAppearance(ref AppearanceData, ref AppearancePropFlags)"/>
		public void ResolveItemAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// Item-level appearance settings are merged first, so the defaults below fill in only
			// properties that are still requested and still unset.
			if (this.ValueList.HasAppearance)
				this.ValueList.Appearance.MergeData( ref appearance, ref requestedProps );   

			// defaults for the state-less properties

			// back color
			//
			if ((requestedProps & AppearancePropFlags.BackColor) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
			{
				// Each default clears its flag, so callers later in the chain do not resolve that
				// property again.
				appearance.BackColor = Color.Transparent;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}                        
			
			// disabled back color
			//
			if ((requestedProps & AppearancePropFlags.BackColorDisabled) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColorDisabled))
			{
				appearance.BackColorDisabled = SystemColors.Window;
				requestedProps &= ~AppearancePropFlags.BackColorDisabled;
			}
			
			// fore color
			//
			if ((requestedProps & AppearancePropFlags.ForeColor) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor))
			{
				appearance.ForeColor = SystemColors.ControlText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
			
			// disabled fore color
			//
			if ((requestedProps & AppearancePropFlags.ForeColorDisabled) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColorDisabled))
			{
				appearance.ForeColorDisabled = SystemColors.InactiveCaptionText;
				requestedProps &= ~AppearancePropFlags.ForeColorDisabled;
			}
			
			
			// border color
			//
			if ((requestedProps & AppearancePropFlags.BorderColor) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.BorderColor))
			{
				appearance.BorderColor = SystemColors.WindowText;
				requestedProps &= ~AppearancePropFlags.BorderColor;
			}
			
			// border alpha
			//
			if ((requestedProps & AppearancePropFlags.BorderAlpha) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.BorderAlpha))
			{
				appearance.BorderAlpha = Alpha.Opaque;
				requestedProps &= ~AppearancePropFlags.BorderAlpha;
			}
                        
			// text alignment
			//
			if ((requestedProps & AppearancePropFlags.TextHAlign) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.TextHAlign))
			{
				appearance.TextHAlign = HAlign.Left;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}
			
			// vertial text alignment
			//
			if ((requestedProps & AppearancePropFlags.TextVAlign) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.TextVAlign))
			{
				appearance.TextVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}
			
			// image horz align
			//
			if ((requestedProps & AppearancePropFlags.ImageHAlign) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.ImageHAlign))
			{
				appearance.ImageHAlign = HAlign.Left;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}
			
			// image vert align
			//
			if ((requestedProps & AppearancePropFlags.ImageVAlign) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.ImageVAlign))
			{
				appearance.ImageVAlign = VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}
		}
		#endregion ResolveItemAppearance

		#region ResolveAppearance

		/// <summary>
		/// Copies specified appearance properties to the specified appearance and decrements the flags.
		/// </summary>
		/// <param name="appearance">The data to update</param>
		/// <param name="requestedProps">Flags supecifying which properties are being requested</param>
		/// <seealso cref="ResolveItemAppearance(ref AppearanceData, ref AppearancePropFlags)"/>
		/// <seealso cref="AppearancePropFlags"/>
		public void ResolveAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// get the appearance for this editor
			//
			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );
		}
		#endregion // ResolveAppearance

		#region SubObjectPropChangeHandler

		/// <summary>
		/// Returns the delegate instance that points to the SubObjectPropChange callback
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if ( null == this.subObjectPropChangeHandler )
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );

				return this.subObjectPropChangeHandler;
			}
		}


		#endregion // SubObjectPropChangeHandler

		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when a sub object invokes its OnSubObjectPropChanged method
		/// </summary>
		/// <param name="propChangeInfo">Object that describes what happened</param>
		/// <remarks>
		/// <para class="body">A control can override this method to get notifications whenever a change
		/// is made to one of its subobjects.</para>
		/// </remarks>
		protected void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			if ( this.Created )
			{
				PropertyID propId = PropertyID.Appearance;

				if(this.HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
				{
					this.ControlUIElement.DirtyChildElements();
				}
				else if (this.ValueList.HasAppearance && 
					propChangeInfo.Source == this.ValueList)
				{
					this.ControlUIElement.DirtyChildElements();
				}

				// pass it on... 
				//
				this.NotifyPropChange( propId, propChangeInfo );
			}
		}

		#endregion // OnSubObjectPropChanged

		#region Reset and Should Serialize Appearance

		/// <summary>
		/// Indicates whether the Appearance property should be persisted
		/// </summary>
		/// <returns>Returns true if the appearance instance should be persisted</returns>
		/// <seealso cref="Appearance"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeAppearance( )
		{
			// The appearance is persisted only when the holder exists and reports something worth
			// serializing.
			return this.HasAppearance &&
				this.appearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Resets Appearance back to its default value (an Appearance that has no properties set)
		/// </summary>
		/// <seealso cref="Appearance"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAppearance()
		{
			// Without an appearance there is nothing to reset, so no notification and no repaint
			// happen.
			if ( this.HasAppearance )
			{
				this.appearanceHolder.Reset( );
				this.NotifyPropChange( ColorPickerEditorPropertyIds.AppearanceChanged );
				this.Invalidate();						
			}
		}

		/// <summary>
		/// Resets ItemAppearance back to its default value (an Appearance that has no properties set)
		/// </summary>
		/// <seealso cref="ItemAppearance"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetItemAppearance()
		{
			if ( this.ValueList.HasAppearance )
			{
                this.ValueList.ResetAppearance( );
				this.NotifyPropChange( ColorPickerEditorPropertyIds.AppearanceChanged );
				this.Invalidate();						
			}
		}
		#endregion Reset and Should Serialize Appearance

		#region GetItemText

		/// <summary>
		/// Gets the display text for a data item.
		/// </summary>
		/// <param name="item">Item index.</param>
		/// <returns>Display text for the item.</returns>
		/// <remarks>
		/// <para class="body">This method is similar to <see cref="ValueList.GetText(object)"/>. However, it also accounts
		/// for duplicate value list items. When there are duplicate value list item with same data values, 
		/// GetItemText can be used to get the text of a particular item. That is you can specify the ValueListItem
		/// instance in the <b>item</b> parameter and it will accurately return the display text for that instance.</para>
		/// </remarks>
		/// <seealso cref="ValueList.GetText(object)"/>
		public string GetItemText( object item )
		{
			return this.ValueList.GetItemText( item );
		}

		#endregion // GetItemText

		#region VerifyCheckedIndex

		// VerifyCheckedIndex
		//
		private void VerifyCheckedIndex( )
		{
			// The selection can point past the end after items are removed; in that case it is
			// reset to -1, with Count 2 and index 2 giving -1.
			if ( this.ValueList.SelectedIndex >= this.ValueList.ValueListItems.Count )
				this.ValueList.SelectedIndex = -1;
		}

		#endregion // VerifyCheckedIndex

		#region ResyncValueListContents

		// ResyncValueListContents
		//
		private void ResyncValueListContents( )
		{
			// Resync is skipped until a list exists, so a list change never forces one to be
			// created here.
			if ( null == this.internalValueList )
				return;

			// The selected item is captured before the resync so that it can be found again
			// afterwards at its new position.
			ValueListItem oldSelItem = this.ValueList.SelectedItem as ValueListItem;

			if ( this.internalValueList != null )
				this.internalValueList.ReSyncContents( );

			for ( int i = 0; i < this.ValueList.ValueListItems.Count; i++ )
			{
				// If the old item is gone after the resync, CheckedIndex is left as it is;
				// VerifyCheckedIndex handles an index that is out of range.
				if ( this.ValueList.ValueListItems[i].Equals( oldSelItem ) )
				{
					this.CheckedIndex = i;
					return;
				}
			}
		}
		#endregion

		#region ValueList_ListChanged

		private void ValueList_ListChanged(object sender, ValueListChangedEventArgs e)
		{
			// List changes are ignored until the element tree exists, because before that there is
			// nothing to redraw.
			if ( null != this.mainElement &&
				null != this.internalValueList	)
			{
				this.ResyncValueListContents();
                this.mainElement.DirtyChildElements(true);
			}
		}
		#endregion

		#region About
		/// <summary>
		/// Returns the about box for the UltraOptionSet control.
		/// </summary>
		/// <returns>An object that will cause the about box to appear.</returns>
		[LocalizedDescription( "LD_UltraOptionSet_P_About" )]
		[LocalizedCategory( "LC_Design" )]
		[DesignOnly( true )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Editor( typeof( AboutDialogEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[ParenthesizePropertyName( true )]
		public object About
		{
			get{return null;}
		}
		#endregion //About
	 
		#region IUltraLicensedComponent.License
		Infragistics.Shared.UltraLicense IUltraLicensedComponent.License
		{
			get
			{
				return this.license;
			}
		}
		#endregion //IUltraLicensedComponent.License

		#region Hide properties

		#region Image
		/// <summary>
		/// This property is hidden in derived classes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Image BackgroundImage
		{
			get{return base.BackgroundImage;}
			set{base.BackgroundImage = value;}
		}
		#endregion Image

		#region Text
		/// <summary>
		/// This property is hidden in derived classes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override string Text
		{
			get{return base.Text;}
			set{base.Text = value;}
		}
		#endregion Text

		#region ForeColor
		/// <summary>
		/// This property is hidden in derived classes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Color ForeColor
		{
			get{return base.ForeColor;}
			set{base.ForeColor = value;}
		}
		#endregion ForeColor

		#region Font
		/// <summary>
		/// This property is hidden in derived classes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Font Font
		{
			get{return base.Font;}
			set{base.Font = value;}
		}
		#endregion Font
		#endregion Hide properties

		#region ItemSpacingHorizontal
		/// <summary>
		/// Specifies the space between items horizontally when displayed horizontally (in pixels).
		/// </summary>
		/// <remarks>
		/// <p class="body">This can be used to change the horizontal spacing between the options displayed in the
		/// control when it is displayed horizontally.</p>
		/// </remarks>
		[LocalizedDescription("LD_UltraOptionSet_P_ItemSpaceHorizontal")]
		[LocalizedCategory("LC_Appearance")]
		public int ItemSpacingHorizontal
		{
			get { return this.OptionSetEditor.HorizontalItemSpacing; }
			
			set
			{
				OptionSetEditor.HorizontalItemSpacing = value;
				ControlUIElement.DirtyChildElements(true);
			}
		}
		#endregion ItemSpacingHorizontal

		#region ItemSpacingVertical
		/// <summary>Specifies the space between items vertically when displayed vertically (in pixels).</summary>
		/// <remarks>
		/// <para class="body">This can be used to change the vertical spacing between the options displayed in the
		/// control when it is displayed vertically.</para>
		/// </remarks>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraOptionSet_P_ItemSpacingVertical")]
		public int ItemSpacingVertical
		{
			get { return this.OptionSetEditor.VerticalItemSpacing; }
			set
			{
				OptionSetEditor.VerticalItemSpacing = value;
				ControlUIElement.DirtyChildElements(true);
			}
		}
		#endregion ItemSpacingVertical

		#region TextIndentation

		/// <summary>Space between option button and an item's text, in pixels.</summary>
		/// <remarks>
		/// <para class="body">This can be used to change the amount of indentation before 
		/// the text.</para>
		/// </remarks>
		[LocalizedDescription("LD_UltraOptionSet_P_TextIndentation")]
		[LocalizedCategory("LC_Appearance")]
		public int TextIndentation
		{
			get
			{
				return this.OptionSetEditor.TextIndentation;
			}
			set
			{
				this.OptionSetEditor.TextIndentation = value;
                this.ControlUIElement.DirtyChildElements(true); 
			}
		}

		#endregion // TextIndentation

		#region ItemOrigin

		/// <summary>
		/// Returns or sets the item origin.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraOptionSet_P_ItemOrigin")]
		public System.Drawing.Point ItemOrigin
		{
			get
			{
				return this.OptionSetEditor.ItemOrigin;
			}
			set
			{
				this.OptionSetEditor.ItemOrigin = value;
                this.ControlUIElement.DirtyChildElements(true); 
			}
		}

		#endregion // ItemOrigin

		#region Reset and Should Serialize methods

		#region EditorBrowsable( EditorBrowsableState.Advanced )

		#region ShouldSerializeImageTransparentColor
		/// <summary>
		/// Indicates whether the ImageTransparentColor property should be persisted
		/// </summary>
		/// <returns>True if setting has been changed from its default value</returns>
		/// <remarks>
		/// <p class="body">The ImageTransparentColor will get or set the resolved color that 
		/// should be used when drawing transparent portions of images.</p>
		/// <p class="note"><b>Note:</b> While the default behavior of an editor is
		/// to draw in images in in transparent areas. Transparent portions of
		/// a image must have its color set to 'Transparent' in order for this to work.</p>
		/// </remarks>
		/// <seealso cref="ImageTransparentColor"/>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return transparentColor != Color.Transparent;
		}

		/// <summary>
		/// Resets ImageTransparentColor to its default value
		/// </summary>
		/// <remarks>
		/// <p class="body">The ImageTransparentColor will get or set the resolved color that 
		/// should be used when drawing transparent portions of images.</p>
		/// <p class="note"><b>Note:</b> While the default behavior of an editor is
		/// to draw in images in in transparent areas. Transparent portions of
		/// a image must have its color set to 'Transparent' in order for this to work.</p>
		/// </remarks>
		/// <seealso cref="ImageTransparentColor"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetImageTransparentColor()
		{
			transparentColor = Color.Transparent;
            this.ControlUIElement.DirtyChildElements(); 
		}

		#endregion ShouldSerializeImageTransparentColor
			
		#region ShouldSerializeItemSpacingHorizontal
		/// <summary>
		/// Indicates whether the ItemSpacingHorizontal property should be persisted.  That is, 
		/// whether the horizontal item spacing was explicitly set on this option set instance
		/// as opposed to just using the default setting.
		/// </summary>
		/// <returns>True if setting has been changed from its default value.</returns>
		/// <seealso cref="OptionSetEditor.ShouldSerializeHorizontalItemSpacing"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeItemSpacingHorizontal()
		{
			return this.OptionSetEditor.ShouldSerializeHorizontalItemSpacing();
		}

		/// <summary>
		/// Resets ItemSpacingHorizontal property to its default value
		/// </summary>
		/// <seealso cref="OptionSetEditor.ResetHorizontalItemSpacing"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetItemSpacingHorizontal()
		{
			this.OptionSetEditor.ResetHorizontalItemSpacing();
		}
		#endregion ShouldSerializeItemSpacingHorizontal

		#region ShouldSerializeItemSpacingVertical
		/// <summary>
		/// Indicates whether the ItemSpacingVertical property should be persisted.  That is, 
		/// whether the vertical item spacing was explicitly set on this option set instance
		/// as opposed to just using the default setting.
		/// </summary>
		/// <returns>True if setting has been changed from its default value.</returns>
		/// <seealso cref="OptionSetEditor.ShouldSerializeVerticalItemSpacing"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeItemSpacingVertical()
		{
			return this.OptionSetEditor.ShouldSerializeVerticalItemSpacing();
		}

		/// <summary>
		/// Resets ItemSpacingVertical property to its default value
		/// </summary>
		/// <seealso cref="OptionSetEditor.ResetVerticalItemSpacing"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetItemSpacingVertical()
		{
			this.OptionSetEditor.ResetVerticalItemSpacing();
		}
		#endregion ShouldSerializeItemSpacingVertical

		#region ShouldSerializeItemOrigin
		/// <summary>
		/// Indicates whether the ItemOrigin property should be persisted.  That is, 
		/// whether the item origin was explicitly set on this option set instance
		/// as opposed to just using the default setting.
		/// </summary>
		/// <returns>True if setting has been changed from its default value.</returns>
		/// <seealso cref="OptionSetEditor.ShouldSerializeItemOrigin"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeItemOrigin()
		{
			return this.OptionSetEditor.ShouldSerializeItemOrigin();
		}

		/// <summary>
		/// Resets ItemOrigin property to its default value
		/// </summary>
		/// <seealso cref="OptionSetEditor.ResetItemOrigin"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetItemOrigin()
		{
			this.OptionSetEditor.ResetItemOrigin();
		}
		#endregion ShouldSerializeItemOrigin

		#region ShouldSerializeTextIndentation
		/// <summary>
		/// Indicates whether the TextIndentation property should be persisted.  That is, 
		/// whether the text indentation was explicitly set on this option set instance
		/// as opposed to just using the default setting.
		/// </summary>
		/// <returns>True if setting has been changed from its default value.</returns>
		/// <seealso cref="OptionSetEditor.ShouldSerializeTextIndentation"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeTextIndentation()
		{
			return this.OptionSetEditor.ShouldSerializeTextIndentation();
		}

		/// <summary>
		/// Resets TextIndentation property to its default value
		/// </summary>
		/// <seealso cref="OptionSetEditor.ResetTextIndentation"/>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetTextIndentation()
		{
			this.OptionSetEditor.ResetTextIndentation();
		}
		#endregion ShouldSerializeTextIndentation

		#region ShouldSerializeCheckedIndex
		/// <summary>
		/// Determines if the CheckedIndex should be serialized.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public bool ShouldSerializeCheckedIndex()
		{
			// This goes through the CheckedIndex getter, so during initialization the stored index
			// decides whether the property is persisted.
			return defaultCheckedIndex != this.CheckedIndex;
		}

		#endregion // ShouldSerializeCheckedIndex

		#region ResetCheckedIndex
		/// <summary>
		/// Resets the CheckedIndex back to the default value of -1.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetCheckedIndex()
		{
			this.CheckedIndex = defaultCheckedIndex;
		}

		#endregion // ResetCheckedIndex

		#endregion EditorBrowsable( EditorBrowsableState.Advanced )

		#endregion Reset and Should Serialize methods

		#region DefaultSize
		/// <summary>
		/// Returns the default size of the control
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 96, 32 );
			}
		}
		#endregion DefaultSize

		#region UIElement
		/// <summary>
		/// Gets the top level user interface element associated with this control.
		/// </summary>
		/// <value>The top level user interface element associated with this control.</value>
		/// <remarks>
		/// <para><see cref="Infragistics.Win.UIElement"/> is base class for all user interface elements.
		/// It encapsulates the logic and state required to display a visual element as well as handle user
		/// interaction with the element. Top level elements provide access to their child elements via the 
		/// <see cref="Infragistics.Win.UIElement.ChildElements"/> property.
		/// </para>
		/// <para>Building on the element tree concept, you can always access elements relative to other elements.
		/// For example, all elements expose their <see cref="Infragistics.Win.UIElement.Parent"/> element and all 
		/// the elements that lie <see cref="Infragistics.Win.UIElement.GetDescendant(System.Type[])">below</see> 
		/// and <see cref="Infragistics.Win.UIElement.GetAncestor(System.Type[])">above</see>.</para>
		/// <para><b>Note:</b> in order to access elements that are lower in the tree then the top level element,
		/// you must ensure that the element has been created by calling any of the methods. For example, if you
		/// want to check whether the mouse is currently over any particular element, and this control needs to 
		/// create a button element to display, you must first call <b>PerformAutoSize</b> which will force this
		/// element tree to be built before you call the <b>ElementFromPoint</b> method on the <b>UIElement</b>. 
		/// You can also call the <see cref="Control.CreateControl"/> method, however, this will 
		/// create the whole element tree immediately which is usually undesirable.</para>
		/// </remarks>
		public UIElement UIElement
		{
			get
			{
				return this.ControlUIElement;
			}
		}
		#endregion UIElement

		#region BeginInit
		/// <summary>Signals the object that initialization is starting.</summary>
		/// <remarks>
		/// <para class="body">When you use more than one complex control on a form or a container, you can use the BeginInit and EndInit
		/// methods to avoid expensive processing in response to property changes. While you are customizing controls and setting
		/// many properties at once, this can cause redundant processing of resizing, rendering, and loading.</para>
		/// <para>You can use <b>BeginInit</b> and <b>EndInit</b> when setting multiple properties
		/// whose logic may cause significant processing and that are not interdependent. For example, if two controls
		/// operate on a common data set then setting many properties on one of the controls may
		/// cause processing in response to the control not being bound to a data source. Therefore, if you
		/// call BeginInit before making the property changes and then call EndInit after all the properties
		/// have been set, the processing will be done only once instead of multiple times.</para>
		/// </remarks>
		/// <seealso cref="EndInit"/>
		public void BeginInit()
		{
			this.inInit = true;
		}

		#endregion // BeginInit

		#region EndInit
		/// <summary>Signals the object that initialization is complete.</summary>
		/// <remarks>
		/// <para class="body">When you use more than one complex control on a form or a container, you can use the BeginInit and EndInit
		/// methods to avoid expensive processing in response to property changes.</para>
		/// <para>You can use <b>BeginInit</b> and <b>EndInit</b> when setting multiple properties
		/// whose logic may cause significant processing and that are not interdependent. For example, if two controls
		/// operate on a common data set then setting many properties on one of the controls may
		/// cause processing in response to the control not being bound to a data source. Therefore, if you
		/// call BeginInit before making the property changes and then call EndInit after all the properties
		/// have been set, the processing will be done only once instead of multiple times.</para>
		/// </remarks>
		/// <seealso cref="BeginInit"/>
		public void EndInit()
		{
			// The flag is cleared first so that the CheckedIndex setter below takes its normal
			// path rather than storing the value again.
			this.inInit = false;
			
			// After EndInit is called, set the CheckedIndex to the previously stored value
			// if it wasn't the default value of -1.  This is because when setting the CheckedIndex
			// in the inInit state, it doesn't do anything.
			//
			if ( this.storedCheckedIndex != defaultCheckedIndex )
				this.CheckedIndex = this.storedCheckedIndex;
		}

		#endregion // EndInit
	}

	#endregion UltraOptionSet Class

	#region UltraOptionSetControlDesigner

	/// <summary>
	/// A custom designer class for the OptionSet control.
	/// </summary>
	public class UltraOptionSetControlDesigner : UltraControlDesigner
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public UltraOptionSetControlDesigner()
		{
		}

		/// <summary>
		/// Called after new control is instantiated to set any design-time defaults.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			// If there are no items in the list then add a default item because otherwise
			// the check will not show up on the control.
			//
			UltraOptionSet optionSet = this.Control as UltraOptionSet;

			// The designer adds a default item only to an empty list, so existing items are never
			// duplicated.
			if ( optionSet.Items.Count == 0 )
				optionSet.Items.Add("Default Item");
		}	
	}

	#endregion
}
