using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// A class which implements a non-default embedable editor owner for the UltraDateTimeEditor.
	/// </summary>
	public class DateTimeEditorOwner : EmbeddableEditorOwnerBase
	{
		#region Member Variables


		/// <summary>
		/// The control this owner answers for; every override reads its state live, so changes on
		/// the control show up without notifying the owner.
		/// </summary>
		private UltraDateTimeEditor		control = null;
		/// <summary>
		/// Cached at construction from the control; the overrides below read control.DateTimeEditor
		/// directly rather than this field.
		/// </summary>
		private DateTimeEditor			embeddableEditor = null;

		#endregion // Member Variables	
  
		#region Constructor

		/// <summary>
		/// Constructor for the DateTimeEmbeddedEditor owner object.  
		/// </summary>
		/// <param name="control">The parent UltraDateTimeEditor</param>
		public DateTimeEditorOwner( UltraDateTimeEditor control )
		{
			// A null control is rejected up front, so every other member can dereference
			// this.control without a check.
			if ( control == null )
				throw new ArgumentException( Shared.SR.GetString("LE_V2_Exception_3") );

			this.control = control;
			// Read after the control is stored, so the control must already have created its
			// DateTimeEditor when this owner is built.
			this.embeddableEditor = control.DateTimeEditor;
		}

		#endregion Constructor

		#region Base class overrides

		#region GetControl
		/// <summary>
		/// Returns the parent owner control.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>Returns the parent control.</returns>
		public override Control GetControl( object ownerContext )
		{
			// The owner context is ignored throughout this class, because one owner serves exactly
			// one control.
			return this.control;
		}
		#endregion // GetControl

		#region GetDataType
		/// <summary>
		/// Returns the data type for the editor, which in this situation is always a DateTime.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>Returns the data type.</returns>
		public override Type GetDataType(object ownerContext)
		{
			// The data type is fixed regardless of the control's Value, which may also be null
			// when the control is nullable.
			return typeof( System.DateTime );
		}
		#endregion // GetDataType

		#region GetFormatInfo
		/// <summary>
		/// Returns information about the current format.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <param name="format">The format that be be used in formatting the value</param>
		/// <param name="provider">An IFormatProvider to assist in the formatting</param>
		public override void GetFormatInfo(object ownerContext,
			out string format, out System.IFormatProvider provider)
		{
			// Both values come from the control on each call, so changing FormatString or
			// FormatProvider takes effect on the next format.
			format = this.control.FormatString;
			provider = this.control.FormatProvider;
		}
		#endregion // GetFormatInfo

		#region GetValue
		/// <summary>
		/// Returns the value of the parent control.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>The current value.</returns>
		public override object GetValue(object ownerContext)
		{
			return this.control.Value;
		}
		#endregion // GetValue

		#region IsEnabled
		/// <summary>
		/// Returns whether or not the editor is enabled.  It is considered to be not enabled if the parent
		/// control has been disabled.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>True if enabled; otherwise false.</returns>
		public override bool IsEnabled( object ownerContext )
		{
			return this.control.Enabled;
		}
		#endregion // IsEnabled

		#region ResolveAppearance
		/// <summary>
		/// Resolves the specified embedded editor's appearance.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <param name="appearance">The appearance whose properties need to be resolved.</param>
		/// <param name="requestedProps">Flags indicating which properties need to be resolved.</param>
		/// <param name="area">Indicates which part of the editor needs to be resolved.</param>
		/// <param name="hotTracking">Indicates whether the area is hottracked.</param>
		/// <param name="customArea">Indicates a custom area, applicable when the provider is dealing with multiple custom editing areas.</param>
		/// <returns><b>True</b> if the appearance was resolved; otherwise <b>false</b>.</returns>
		/// <remarks>
		/// <para class="body">Based on the area paramter, the implementor should resolve the specified appearance associated with that given EmbeddableUIElementArea, hot-tracking, and custom area.</para>
		/// </remarks>
		public override bool ResolveAppearance( object ownerContext,
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps, 
			EmbeddableEditorArea area, 
			bool hotTracking,
			string customArea )
		{
			bool result = false;

			// Only the edit button and the element background are resolved here; every other area
			// returns false so the editor falls back to its own defaults.
			if ( EmbeddableEditorArea.EditButton == area )
			{
				// Resolve the appearance of the button.
				//
				this.control.ResolveButtonAppearance( ref appearance, ref requestedProps );

				// Done.
				result = true;
			}
				// Resolve the overall look of the control.
			else if ( EmbeddableEditorArea.ElementBackground == area )
			{
				this.control.ResolveAppearance(	ref appearance, 
					ref	requestedProps );
				result = true;
			}

			// False tells the caller nothing was resolved for this area, not that resolution
			// failed.
			return result;
		}
		#endregion // ResolveAppearance

		#region ShouldDrawFocus
		/// <summary>
		/// Returns a boolean flag if focus should be drawn on the control.  This implementation will return false
		/// since the UltraDateTimeEditor will do the drawing for you.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>Always false.</returns>
		public override bool ShouldDrawFocus( object ownerContext )
		{
			// The control draws its own focus, so returning true here would draw a second focus
			// cue.
			return false;
		}
		#endregion // ShouldDrawFocus

		#region GetMaxValue

		/// <summary>
		/// Obtains the max value supported by the owner, if any.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>If no specific max value is provided, the owner will return Max.  Otherwise, the owner will return the specific max value.</returns>
		public override object GetMaxValue(object ownerContext)
		{
			// The control's MaxDate and MinDate bound the values the editor accepts.
			return control.MaxDate;
		}
		#endregion GetMaxValue

		#region GetMinValue

		/// <summary>
		/// Obtains the min value supported by the owner, if any.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>If no specific min value is provided, the owner will return Min.  Otherwise, the owner will return the specific min value.</returns>
		public override object GetMinValue(object ownerContext)
		{
			return control.MinDate;
		}
		#endregion GetMinValue

		#region IsMultiLine
		/// <summary>
		/// Indicates the owning extender requires multi-line text.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>For the DateTimeEditor, the underlying editor is not multi-line so return false.</returns>
		public override bool IsMultiLine(object ownerContext)
		{
			return false;
		}
		#endregion IsMultiLine

		#region IsReadOnly
		/// <summary>
		/// Returns whether or not the editor is readonly.  It is considered to be readonly if the parent
		/// control is readonly.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>True if readonly; otherwise false.</returns>
		public override bool IsReadOnly( object ownerContext )
		{
			return this.control.ReadOnly;
		}
		#endregion IsReadOnly

		#region DesignMode
		/// <summary>
		/// Returns the current mode of the Control.
		/// </summary>
		public override bool DesignMode
		{
			get
			{
				return this.control.IsDesignMode;
			}
		}
		#endregion DesignMode

		#region GetDropDownListOffset
		/// <summary>
		/// Returns the offset of the drop down list relative to the edit field.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>Size object indicating the offset.</returns>
		public override Size GetDropDownListOffset(object ownerContext)
		{
			// Only the standard display style draws the control's border around the drop-down, so
			// other styles need no shift.
			if (this.control.DisplayStyle != EmbeddableElementDisplayStyle.Standard)
				return Size.Empty;

			// For example, a 2-pixel border on each side gives an offset of (-2, 2), moving the
			// list left to the outer edge and down below the bottom border.
			UIElementBorderWidths widths = DrawUtility.CalculateBorderWidths(this.control.BorderStyleResolved, Border3DSide.All, this.control.UIElement );
			// windows draws drop down list relatively to the top left corner, while editors want to draw it relatively to the bottom left corner
			// of the edit field, so we need to specify the offset
			return new Size( widths.Left * (-1), widths.Bottom );
		}
		#endregion GetDropDownListOffset

		#region GetDisplayStyle
		/// <summary>
		/// Returns the embedded editor's display style.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>An <see cref="EmbeddableElementDisplayStyle"/> enum.</returns>
		/// <remarks>
		/// <para class="body">Obtains the display style for either the edit mode or display mode.  The implementor decides how this value is set since it'll typically be dependent on ExitEditOnLeave property.</para>
		/// </remarks>
		public override EmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
		{
			return this.control.DisplayStyle;
		}
		#endregion GetDisplayStyle

		#region GetButtonStyle
		/// <summary>
		/// Returns the embedded editor's button style.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <param name="buttonStyle">Returns an <see cref="UIElementButtonStyle"/> enum.</param>
		/// <remarks><para class="body">Attempts to obtain the <see cref="UIElementButtonStyle"/> to use when displaying the embeddable editor component.</para></remarks>
		/// <returns><b>True</b> if the button style was resolved; otherwise <b>false</b>.</returns>
		public override bool GetButtonStyle(object ownerContext, out UIElementButtonStyle buttonStyle)
		{
			buttonStyle = this.control.ButtonStyleResolved;
			return true;
		}
		#endregion GetButtonStyle

		#region GetBorderStyle
		/// <summary>
		/// Returns the embedded editor's border style.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <param name="borderStyle">Returns an <see cref="UIElementBorderStyle"/> enum.</param>
		/// <remarks><para class="body">Attempts to obtain the <see cref="UIElementBorderStyle"/> to use when displaying the embeddable editor component.</para></remarks>
		/// <returns><b>True</b> if the border style was resolved; otherwise <b>false</b>.</returns>
		public override bool GetBorderStyle(object ownerContext, out UIElementBorderStyle borderStyle)
		{
			borderStyle = this.control.BorderStyleResolved;
			return true;
		}
		#endregion GetBorderStyle

		#region DrawAsActive
		/// <summary>
		/// Implementors should return whether the drawing of the edit area should appear as active or not. 
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>An enum of DefaultableBoolean denoting whether the control should be drawn as active.</returns>
		/// <remarks>
		/// <para class="body">There are several situations where this should return Default.  Why would this function return Default?</para>
		/// <para class="body">There are several things to check before returning at the top level owner.  For example, is the developer a list editor?  In that case, you would return if the editor's list was dropped down.  If it was dropped down, that should be an indication that the editor is active.</para>
		/// <para class="body">There are other scenarios where we need to consult the parent.  For example, the editor may already be in edit mode but the parent's DisplayMode may not be invoked.  Therefore, there are several checks we must do before overriding the extender's decision to draw as inactive.  We should ensure that the parent is really doing the embedded editing, which we can find out due to the IsInEditMode property.  We should also ensure that the InEditMode is really supported by the parent.  
		/// We may be in the Display Style but the parent also may support an "AlwaysInEditMode" style, where the parent is in edit mode but the display style is active.  Therefor we should only check edit mode if the parent's AlwaysInEditMode property returns false.</para>
		/// <para class="body">If the parent appears as active even if all these options are false, then we should return DefaultableBoolean.False.  We then would rely on the normal embedded editing logic, such as ElementIsEnabled, etc.</para>
		/// </remarks>
		public override DefaultableBoolean DrawAsActive(object ownerContext)
		{
			// If it's in design mode, just bail.
			if (this.DesignMode)
				return DefaultableBoolean.True;

			// If the control is dropped down, then return that it should be drawn as active.
			if (this.control.DateTimeEditor.IsDroppedDown)
				return DefaultableBoolean.True;

			// Only perform the following checks if AlwaysInEditMode has been specified and the display style isn't standard.
			if (this.control.AlwaysInEditMode && this.control.DisplayStyle != EmbeddableElementDisplayStyle.Standard)
			{
				// If the associated control contains focus, then that should be an indication that the control is active.
				if (this.control.ContainsFocus)
					return DefaultableBoolean.True;

				// When AlwaysInEditMode is set but the element does not exist yet, the checks fall
				// through to the form and edit-mode tests below.
				UltraDateTimeEditorUIElement parentElement = this.control.UIElement;

				// If the mouse is over the element then the control should be drawn as active.
				if (parentElement != null)
				{
					// With AlwaysInEditMode and a non-standard style, hover alone decides; the
					// active-form and edit-mode checks below are skipped.
					if (parentElement.IsMouseOverElement)
						return DefaultableBoolean.True;

					// Otherwise the control isn't drawn as active.
					else
						return DefaultableBoolean.False;
				}
			}

			// Only check whether the form is active if the display style isn't standard.
			Form parentForm = TextEditorControlBase.GetParentForm(this.control);

			// Standard style is always drawn the same whether or not the form is active, so only
			// other styles are drawn inactive on an inactive form.
			if ( this.control.DisplayStyle != Infragistics.Win.EmbeddableElementDisplayStyle.Standard &&
				!TextEditorControlBase.IsActiveForm(parentForm))
			{
				return DefaultableBoolean.False;
			}

			// Check if the parent control is in edit mode.  If it is, return true.
			if (this.control.DateTimeEditor.IsInEditMode)
				return DefaultableBoolean.True;

			// Default it.
			return DefaultableBoolean.Default;
		}

		#endregion // DrawAsActive

		#region GetMaskInfo
		/// <summary>
		/// Returns the mask settings for the date/time editor.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the <see cref="EmbeddableEditorOwnerBase"/> will return a reference to an object of <see cref="Infragistics.Win.UltraWinEditors.EmbedderLink"/> type.</param>
		/// <param name="mask"><see cref="UltraDateTimeEditor"/> uses masked string format, so this value will be a mask string.</param>
		/// <param name="dataMode">Either the default <see cref="UltraDateTimeEditor"/> values or the settings associated with the <see cref="UltraDateTimeEditor.MaskInput"/>.</param>
		/// <param name="displayMode">Either the default <see cref="UltraDateTimeEditor"/> values or the settings associated with the <see cref="UltraDateTimeEditor.MaskInput"/>.</param>
		/// <param name="clipMode">Either the default <see cref="UltraDateTimeEditor"/> values or the settings associated with the <see cref="UltraDateTimeEditor.MaskInput"/>.</param>
		/// <returns><b>True</b> if mask support was resolved for this editor; otherwise <b>false</b>.</returns>
		/// <seealso cref="EmbeddableEditorOwnerBase.GetMaskInfo(Object, out String, out Infragistics.Win.UltraWinMaskedEdit.MaskMode, out Infragistics.Win.UltraWinMaskedEdit.MaskMode, out Infragistics.Win.UltraWinMaskedEdit.MaskMode)"/>
		/// <seealso cref="EmbeddableEditorOwnerBase.GetPromptChar"/>
		public override bool GetMaskInfo(	object ownerContext,
											out String mask, 
											out Infragistics.Win.UltraWinMaskedEdit.MaskMode dataMode, 
											out Infragistics.Win.UltraWinMaskedEdit.MaskMode displayMode,
											out Infragistics.Win.UltraWinMaskedEdit.MaskMode clipMode )
		{
			// Always returns true, so the control's mask settings always override the editor
			// defaults, even when MaskInput is empty.
			mask		= this.control.MaskInput;
			dataMode	= this.control.MaskDataMode;
			displayMode	= this.control.MaskDisplayMode;
			clipMode	= this.control.MaskClipMode;
			return true;
		}
		#endregion // GetMaskInfo
		#region OnEnter
		/// <summary>
		/// Informs the owner that the specified editor has been actively entered.
		/// </summary>
		/// <param name="editor">The <see cref="EmbeddableEditorBase"/> object that caused the notification.</param>
		public override void OnEnterEditor(EmbeddableEditorBase editor)
		{
			// If the embedded editor isn't already in edit mode, then do so
			if (!this.control.DateTimeEditor.IsInEditMode)
			{
				// The child element may not exist yet, for example before the first layout; edit
				// mode is then left alone but the children are still dirtied.
				DateTimeEditorUIElement element = this.control.UIElement.GetDescendant(typeof(DateTimeEditorUIElement)) as DateTimeEditorUIElement;

				if (element != null)
				{
					this.control.DateTimeEditor.EnterEditMode(element);
				}

				// Dirtying the children lets the element re-evaluate which buttons to show now
				// that the editor may be in edit mode.
				this.control.UIElement.DirtyChildElements(true);
			}
		}
		#endregion OnEnter
		#region OnLeave
		/// <summary>
		/// Notifies owner that the editor has been exited.
		/// </summary>
		/// <param name="editor">The EmbeddableEditorBase that is causing the event notification</param>
		public override void OnLeaveEditor(EmbeddableEditorBase editor)
		{
			// If the control is in always in edit mode, don't actually exit
			if (this.control.DateTimeEditor.IsInEditMode && this.control.AlwaysInEditMode == false)
			{
				// Skipped under AlwaysInEditMode so the editor stays in edit mode after focus
				// leaves.
				this.control.DateTimeEditor.ExitEditMode(true, true);

				this.control.UIElement.DirtyChildElements(true);
			}
		}
		#endregion

        #region IsKeyMapped

        /// <summary>
        /// Returns a boolean flag indicating if the specified key is mapped to the editor.
        /// </summary>
        /// <param name="keyData">A Keys object that specifies the keys to map</param>
        /// <param name="element">The editor's element.</param>
        /// <returns>True if the key is mapped; otherwise false.</returns>
        public override bool IsKeyMapped(Keys keyData, EmbeddableUIElementBase element)
        {
            // Key mapping is delegated to the control, so the same keys count as input whether the
            // control or the editor is asked.
            return this.control.InternalIsInputKey(keyData);
        }

        #endregion // IsKeyMapped

		#region GetEditor
		/// <summary>
		/// Returns the embedded editor.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>The embedded editor.</returns>
		public override EmbeddableEditorBase GetEditor(object ownerContext)
		{
			return this.control.DateTimeEditor;
		}
		#endregion GetEditor

		#region GetImageList
		/// <summary>
		/// Returns the image list for the owner.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>The ImageList from the date time editor control.</returns>
		public override ImageList GetImageList(object ownerContext)
		{
			return this.control.ImageList;
		}
		#endregion GetImageList

		#region GetImageTransparentColor
		/// <summary>
		/// Obtains the transparent color associated with the owner, if applicable.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the EmbeddableEditorOwnerBase will return a reference to an object of EmbedderLink type.</param>
		/// <returns>Returns an <see cref="Color"/> value containing the transparent color.</returns>
		public override Color GetImageTransparentColor(object ownerContext)
		{
			return this.control.ImageTransparentColor;
		}
		#endregion GetImageTransparentColor

		#region IsNullable

		/// <summary>
		/// Returns a boolean indicating whether the parent control is capable of handling null values.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the <see cref="EmbeddableEditorOwnerBase"/> will return a reference to an object of <see cref="Infragistics.Win.UltraWinEditors.EmbedderLink"/> type.</param>
		/// <returns>True of it's nullable, false otherwise.</returns>
		public override bool IsNullable(object ownerContext)
		{
			// The local copy guards against a null field and defers to the base default in that
			// case.
			UltraDateTimeEditor control = this.control;
			if (control == null)
				return base.IsNullable(ownerContext);

			return control.Nullable;
	
		}

		#endregion IsNullable

		#region GetNullText

		/// <summary>
		/// Returns the nulltext used by this embedded editor.
		/// </summary>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the <see cref="EmbeddableEditorOwnerBase"/> will return a reference to an object of <see cref="EmbedderLink"/> type.</param>
		/// <param name="nullText">Returns a string value</param>
		/// <returns>True if the nulltext was successfully obtained; otherwise false.</returns>
		public override bool GetNullText(object ownerContext, out string nullText)
		{
			UltraDateTimeEditor control = this.control;
			if (control == null)
				return base.GetNullText(ownerContext, out nullText);

			// The control's NullText is returned even when it is empty, since this method always
			// reports success once the control is present.
			nullText = control.NullText;
			return true;
		}

		#endregion GetNullText

		#region GetPromptChar
		/// <summary>
		/// Returns the prompting character used to visually indicate the indvidual text elements.
		/// </summary>
		/// <remarks>
		/// <para class="body">For example, for a DateTimeEditor, if the PromptChar = 'X', then M/M/yyyy, would be visually represented as "X/X/XXXX".</para>
		/// </remarks>
		/// <param name="ownerContext">The owner context object that's used to get the right owner control, in a multicontrol environment.  This object is owner specific, but all default implementations of the <see cref="EmbeddableEditorOwnerBase"/> will return a reference to an object of <see cref="EmbedderLink"/> type.</param>
		/// <param name="promptChar">Returns the prompting character.  The implementor may return null to bypass visual indication, but for UltraMaskedEdit, the prompt char is needed.</param>
		/// <returns><b>True</b> if the implementor supports a prompt character and successfully returned it via the <i>promptChar</i> output parameter; otherwise <b>false</b>.</returns>
		/// <seealso cref="EmbeddableEditorOwnerBase.GetMaskInfo(Object, out string, out UltraMaskedEdit.MaskMode, out UltraMaskedEdit.MaskMode, out UltraMaskedEdit.MaskMode)"/>
		public override bool GetPromptChar(	object		ownerContext, 
											out char	promptChar )
		{
			// Always reports success, so the control's PromptChar always replaces the editor's
			// default.
			promptChar = this.control.PromptChar;
			return true;
		}
		#endregion // GetPromptChar


		#endregion // Base Class Overrides
	}
}
