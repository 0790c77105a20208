using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Text;
using Infragistics.Win;
using Infragistics.Shared;
using System.ComponentModel.Design;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// The control associated with the FontName Editor.
	/// </summary>
	/// <remarks>
	/// <p class="body">The FontName Editor is derived from the UltraComboEditor that is unbound, but embeddable allowing users to select a fontname from a dropdown list of installed fonts.</p>
	/// </remarks>
	[LicenseProvider(typeof(Infragistics.Shared.UltraLicenseProvider))]
	[ToolboxBitmap(typeof (UltraFontNameEditor))]
	[DefaultProperty("Text")]
	[DefaultEvent("BeforeDropDown")]
	[UltraLicense("UltraFontNameEditor")]
	[Designer(typeof(UltraComboEditorDesigner), typeof(IDesigner))]
	public class UltraFontNameEditor : UltraComboEditor, IProvidesEmbeddableEditor, IUltraLicensedComponent
	{
		/// <summary>
		/// These defaults must match the ShouldSerialize and Reset methods below, or designer
		/// persistence will write or skip the wrong values.
		/// </summary>
		private const bool defaultShowFontTypeIndicator = true;
		private const bool defaultShowFontNamesInFont = true;

		private Infragistics.Shared.UltraLicense license = null;
		private bool showFontTypeIndicator = defaultShowFontTypeIndicator;
		private bool showFontNamesInFont = defaultShowFontNamesInFont;

		#region Constructor

		///<summary>
		/// Initialize an instance of the FontName Editor
		///</summary>
		public UltraFontNameEditor() : base()
		{
			try 
			{
				// A missing license file leaves the license null instead of failing construction.
				this.license = LicenseManager.Validate(typeof( UltraFontNameEditor ), this ) as Infragistics.Shared.UltraLicense;
			}
			catch ( System.IO.FileNotFoundException ) 
			{
			}
		}

		#endregion Constructor

		#region Base class overrides

		/// <summary>
		/// Returns the owned <see cref="FontNameEditor"/>.
		/// </summary>
		protected internal virtual UltraWinEditors.FontNameEditor FontNameEditor
		{
			get
			{
    			// Null if the editor created is not a FontNameEditor; members below dereference it
    			// without a check.
    			return this.EditorWithCombo as UltraWinEditors.FontNameEditor;
			}
		}

		/// <summary>
		/// Returns the internal value list of the font name editor.
		/// </summary>
		protected internal override ValueList ValueList
		{
			get
			{
    			return this.FontNameEditor.InternalValueList;
			}
		}

		/// <summary>
		/// Returns the font name editor for do not dispose embedable owner.
		/// </summary>
		internal UltraWinEditors.FontNameEditor FontNameEditorCopy
		{
			get
			{
				return this.ProvidedEditor as UltraWinEditors.FontNameEditor;
			}
		}

		/// <summary>
		/// Returns ValueListItemsCollection object containing the font names of all installed fonts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override ValueListItemsCollection Items
		{
			get
			{
    			return base.Items;
			}
		}

		/// <summary>
		/// Returns or sets a whether the FontName editor displays an Indicator icon to indicate the type of font: OpenType, TrueType etc.  The default value is true.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraFontNameEditor_P_ShowFontTypeIndicator")]
		public bool ShowFontTypeIndicator
		{
			get
			{
				return this.showFontTypeIndicator;
			}
			set
			{
				if (value != this.showFontTypeIndicator)
				{
					this.showFontTypeIndicator = value;

					// Both the owned editor and the provided copy are updated so embedded uses
					// show the same setting as the control.
					this.FontNameEditor.ShowFontTypeIndicator = this.showFontTypeIndicator;
					this.FontNameEditorCopy.ShowFontTypeIndicator = this.showFontTypeIndicator;

					this.NotifyPropChange(PropertyID.ShowFontTypeIndicator);
				}
			}
		}

		/// <summary>
		/// Returns or sets a whether the text is rendered in its own font for list items displayed in the editor's dropdown list.  The default value is true.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraFontNameEditor_P_ShowFontNamesInFont")]
		public bool ShowFontNamesInFont
		{
			get
			{
				return this.showFontNamesInFont;
			}
			set
			{
				if (value != this.showFontNamesInFont)
				{
					this.showFontNamesInFont = value;

					this.FontNameEditor.ShowFontNamesInFont = this.showFontNamesInFont;
					this.FontNameEditorCopy.ShowFontNamesInFont = this.showFontNamesInFont;

					this.NotifyPropChange(PropertyID.ShowFontNamesInFont);
				}
			}
		}

		/// <summary>
		/// Overridden. Raises the Enter event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			
			// Select all the text whenever the control gets focus while always in edit mode.
			//
			if ( this.AlwaysInEditMode )
                ((EditorWithText)this.EditorWithCombo).TextBox.SelectAll( );
		}

        /// <summary>
        /// Internal used for property initialization.
        /// </summary>
        protected internal override int DefaultDropDownListWidth
        {
            get
            {
                // Returns -1 as the default drop-down list width.
                return -1;
            }
        }

		/// <summary>
		/// Returns the default value of the HasMRUList property for the FontName Editor.
		/// </summary>
		/// <remarks>
		/// <p class="body">For the FontName editor, the MRU list is enabled by default.</p></remarks>
		protected internal override bool DefaultHasMRUList
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the default value of the MaxMRUItems property for the FontName Editor.
		/// </summary>
		/// <remarks>
		/// <p class="body">For the FontName editor, the default value is 10.</p></remarks>
		protected internal override int DefaultMaxMRUItems
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Returns the default value of the MaxDropDownItems property for the FontName Editor.
		/// </summary>
		/// <remarks>
		/// <p class="body">For the FontName editor, the default value is 12.</p></remarks>
		protected internal override int DefaultMaxDropDownItems
		{
			get
			{
				return 12;
			}
		}
		#endregion Base class overrides

		#region Reset Methods

		/// <summary>
		/// Resets the ShowFontTypeIndicator object to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetShowFontTypeIndicator()
		{
			// Only the field is reset; the editors are not updated and no change is notified,
			// unlike the property setter.
			this.showFontTypeIndicator = defaultShowFontTypeIndicator;
		}

		/// <summary>
		/// Resets the ShowFontNamesInFont value to the default.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetShowFontNamesInFont()
		{
			this.showFontNamesInFont = defaultShowFontNamesInFont;
		}

		/// <summary>
		/// Resets the Items collection to its default values.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void ResetItems()
		{
			// Resetting the items rebuilds the list from the installed fonts, since the items are
			// never persisted.
			UltraWinEditors.FontNameEditor fontNameEditor = this.ControlEditor as UltraWinEditors.FontNameEditor;
			if ( null != fontNameEditor )
				fontNameEditor.RefreshList( );
		}

		#endregion Reset Methods

		#region ShouldSerialize Methods

		/// <summary>
		/// Indicates whether the ShowFontTypeIndicator should be serialized (persisted).
		/// </summary>
		/// <returns>Returns true if the property should be serialized (persisted).</returns>
		protected bool ShouldSerializeShowFontTypeIndicator()
		{
			bool defaultValue = defaultShowFontTypeIndicator;
			return ( this.showFontTypeIndicator != defaultValue );
		}
		/// <summary>
		/// Indicates whether the ShowFontNamesInFont should be serialized (persisted).
		/// </summary>
		/// <returns>Returns true if the property should be serialized (persisted).</returns>
		protected bool ShouldSerializeShowFontNamesInFont()
		{
			bool defaultValue = defaultShowFontNamesInFont;
			return ( this.showFontNamesInFont != defaultValue );
		}

		/// <summary>
		/// Indicates whether items should be serialize at design time.
		/// </summary>
		/// <returns>Always false.</returns>
		protected override bool ShouldSerializeItems()
		{
			// The items are the installed fonts, enumerated at run time, so saving them would
			// freeze one machine's font list into the form.
			return false;
		}

		#endregion ShouldSerialize Methods

		#region BR26121

		EmbeddableEditorBase IProvidesEmbeddableEditor.Editor
		{
			get
			{
				// The test always holds, so this always returns the provided copy rather than the
				// owned editor.
				return ((IProvidesEmbeddableEditor)this) is IProvidesEmbeddableEditor
					? this.FontNameEditorCopy : null;
			}
		}

		#endregion // BR26121

        #region SynchronizeEditorProperties

        /// <summary>
        /// Copies the editor's properties to the ProvidedEditor.
        /// </summary>
        protected internal override void SynchronizeEditorProperties()
        {
            UltraWinEditors.FontNameEditor fne = this.EditorWithCombo as UltraWinEditors.FontNameEditor;
            UltraWinEditors.FontNameEditor fneCopy = this.EditorWithComboCopy as UltraWinEditors.FontNameEditor;

            // The copy is synced before the base call so the base sync runs with the font settings
            // already matching.
            fneCopy.ShowFontNamesInFont = fne.ShowFontNamesInFont;
            fneCopy.ShowFontTypeIndicator = fne.ShowFontTypeIndicator;

            base.SynchronizeEditorProperties();
        }

        #endregion // SynchronizeEditorProperties

		Infragistics.Shared.UltraLicense IUltraLicensedComponent.License
		{
   			get { return this.license; }
		}

        #region IsSymbolFont

        /// <summary>
        /// Returns whether the specified font is a symbol font.
        /// </summary>
        /// <param name="fontName">Name of the font you want to evaluate.</param>
        /// <returns>True if the font is a symbol font; otherwise false.</returns>
        public bool IsSymbolFont(string fontName)
        {
            return this.FontNameEditor.IsSymbolFont(fontName);
        }

        /// <summary>
        /// Returns whether the specified font is a symbol font.
        /// </summary>
        /// <param name="font">Font you want to evaluate.</param>
        /// <returns>True if the font is a symbol font; otherwise false.</returns>
        public bool IsSymbolFont(Font font)
        {
            if (null == font)
                return false;

            return this.FontNameEditor.IsSymbolFont(font.Name);
        }

        #endregion

        #region RefreshList

        /// <summary>
        /// Refreshes the list and re-populates the items collection with installed fonts.
        /// </summary>
        public void RefreshList()
        {
			this.FontNameEditor.RefreshList( );
        }

        #endregion

        #region FindString

        /// <summary>
        /// Finds the first item in the combo box's DropDown List that starts with the specified string.
        /// </summary>
        /// <param name="s">String containing the text that you want the combobox to try and fnid.</param>
        /// <returns>The index of the first item in the combo box's DropDown List that starts with the specified string.  If no item starts with the specified string, returns -1.</returns>
        public override int FindString(string s)
        {
            // An empty list is filled from installed fonts first, so a search before the first
            // drop-down still finds matches.
            if (this.FontNameEditor.InternalValueList.ValueListItems.Count == 0)
                this.RefreshList();

            // Starting at -1 searches from the first item.
            int index = -1;
            ((EditorWithCombo)this.FontNameEditor).ValueList.GetValue(s, ref index);
            return index;
        }

        /// <summary>
        /// Finds the first item in the combo box's DropDown List that starts with the specified string.
        /// </summary>
        /// <param name="s">String containing the text that you want the combobox to try and fnid.</param>
        /// <param name="startIndex">The index before the first item to be searched. The search begins at the first item after this index.</param>
        /// <returns>The index of the first item in the combo box's DropDown List that starts with the specified string.  If no item starts with the specified string, returns -1.</returns>
        public override int FindString(string s, int startIndex)
        {
            if (this.FontNameEditor.InternalValueList.ValueListItems.Count == 0)
                this.RefreshList();

            int resultIndex = startIndex;
            ((EditorWithCombo)this.FontNameEditor).ValueList.GetValue(s, ref resultIndex);
            return resultIndex;
        }

        #endregion

        #region FindStringExact

        /// <summary>
        /// Finds the first item in the combo box's DropDown List that exactly matches the specified string. 
        /// </summary>
        /// <param name="s">String containing the text that you want the combobox to try and fnid.</param>
        /// <returns>The index of the first item in the combo box's DropDown List that exactly matches the specified string. If no item matches the specified string, returns -1.</returns>
        public override int FindStringExact(string s)
        {
            if (this.FontNameEditor.InternalValueList.ValueListItems.Count == 0)
                this.RefreshList();

            int index = -1;
            object value = null;
            value = ((EditorWithCombo)this.FontNameEditor).ValueList.GetValue(s, ref index);
            // A null value or -1 means no prefix match, so there can be no exact match.
            if (null == value || index == -1)
                return -1;

            // The match from GetValue is checked again against the display text with an ordinal,
            // case-sensitive compare, so a prefix or case-only match returns -1.
            if (s.Equals(this.FontNameEditor.InternalValueList.ValueListItems[index].DisplayText))
                return index;

            return -1;
        }

        /// <summary>
        /// Finds the first item in the combo box's DropDown List that exactly matches the specified string. 
        /// </summary>
        /// <param name="s">String containing the text that you want the combobox to try and fnid.</param>
        /// <param name="startIndex">The index before the first item to be searched. The search begins at the first item after this index.</param>
        /// <returns>The index of the first item in the combo box's DropDown List that exactly matches the specified string. If no item matches the specified string, returns -1.</returns>
        public override int FindStringExact(string s, int startIndex)
        {
            if (this.FontNameEditor.InternalValueList.ValueListItems.Count == 0)
                this.RefreshList();

            int resultIndex = startIndex;
            object value = null;
            value = ((EditorWithCombo)this.FontNameEditor).ValueList.GetValue(s, ref resultIndex);
            if (null == value || resultIndex == -1)
                return -1;

            if (s.Equals(this.FontNameEditor.InternalValueList.ValueListItems[resultIndex].DisplayText))
                return resultIndex;

            return -1;
        }

        #endregion

        #region OnSubObjectPropChanged

        /// <summary>
        /// Called when a property of a sub object has changed.
        /// </summary>
        /// <param name="propChangeInfo">Information about the property change.</param>
        protected override void OnSubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChangeInfo)
        {
            // A font change on the value list triggers a rebuild so items drawn in their own font
            // pick up the new base font.
            if (propChangeInfo.Source is ValueList &&
                null != propChangeInfo.Trigger &&
                (AppearancePropIds)propChangeInfo.Trigger.PropId == AppearancePropIds.FontData)
                this.FontNameEditor.RefreshList();

            // The base handler still runs, so other listeners see the change after the list is
            // rebuilt.
            base.OnSubObjectPropChanged(propChangeInfo);
        }

        #endregion // OnSubObjectPropChanged

		#region CreateEditorWithText

		/// <summary>
		/// Creates a new text editor object.
		/// </summary>
		/// <returns>A new FontNameEditor.</returns>
		protected override EditorWithText CreateEditorWithText()
		{
			return new FontNameEditor();
		}

		/// <summary>
		/// Creates a new text editor object.
		/// </summary>
		/// <returns>A new FontNameEditor for the specified owner.</returns>
		protected override EditorWithText CreateEditorWithText(EmbeddableEditorOwnerBase owner)
		{
			return new FontNameEditor(owner);
		}

		#endregion
	}

    /// <summary>
    /// License attribute identifying the products the component is licensed with.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    internal sealed class UltraLicenseAttribute : Infragistics.Shared.UltraLicenseBaseAttribute
    {

        /// <summary>
        /// The products this component is licensed with, returned as-is to the license provider.
        /// </summary>
        private static Infragistics.Shared.UltraProductInfoBase[] products = new UltraProductInfoBase[] {
                                                        new Infragistics.Shared.UltraProductInfo("UltraWinSuite",
                                                            "Infragistics.UltraWinSuite.NET", "8102",
                                                            new System.Guid("{45D15D75-8828-4224-B4BB-15C6F3144D34}"), true, 2, 0),
                                                        new Infragistics.Shared.UltraProductInfo("NetAdvantage Suite",
                                                            "Infragistics.NET.Advantage", "8403",
                                                            new System.Guid("{2353EDA0-6995-4113-807F-9EB2D7E31649}"), true, 2, 0)
                                                    };

        internal UltraLicenseAttribute(string componentName) : base(componentName)
        {
        }

        /// <summary>
        /// Overridden method
        /// </summary>
        public override UltraProductInfoBase[] GetLicensedWithProducts()
        {
            return products;
        }
    }
}
