namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Property ID list.
	/// </summary>
	public enum PropertyID
	{ 
        /// <summary>
        /// Button. 
        /// </summary>
		Button							= 0,

        /// <summary>
        /// Buttons.
        /// </summary>
		Buttons							= 1,

		/// <summary>
        /// DisplayStyle.
        /// </summary>
		DisplayStyle					= 2,

        /// <summary>
        /// AcceptsReturn.
        /// </summary>
		AcceptsReturn					= 3,

        /// <summary>
        /// AcceptsTab.
        /// </summary>
		AcceptsTab						= 4,

        /// <summary>
        /// AutoSize.
        /// </summary>
		AutoSize						= 5,

        /// <summary>
        /// BorderStyle.
        /// </summary>
		BorderStyle						= 6,

        /// <summary>
        /// CharacterCasing.
        /// </summary>
		CharacterCasing					= 7,

        /// <summary>
        /// HideSelection.
        /// </summary>
		HideSelection					= 8,

        /// <summary>
        /// Lines.
        /// </summary>
		Lines							= 9,

        /// <summary>
        /// MaxLength.
        /// </summary>
		MaxLength						= 10,

        /// <summary>
        /// Modified.
        /// </summary>
		Modified						= 11,

        /// <summary>
        /// Multiline.
        /// </summary>
		Multiline						= 12,
			
        /// <summary>
        /// PasswordChar.
        /// </summary>
		PasswordChar					= 13,

        /// <summary>
        /// ReadOnly.
        /// </summary>
		ReadOnly						= 14,

        /// <summary>
        /// Scrollbars.
        /// </summary>
		Scrollbars						= 15,

        /// <summary>
        /// SelectedText.
        /// </summary>
		SelectedText					= 16,

        /// <summary>
        /// SelectionStart.
        /// </summary>
		SelectionStart					= 17,

        /// <summary>
        /// SelectionLength.
        /// </summary>
		SelectionLength					= 18,

        /// <summary>
        /// Text.
        /// </summary>
		Text							= 19,

        /// <summary>
        /// WordWrap.
        /// </summary>
		WordWrap						= 20,

        /// <summary>
        /// NullText.
        /// </summary>
		NullText						= 21,

        /// <summary>
        /// ContextMenu.
        /// </summary>
		ContextMenu						= 22,

        /// <summary>
        /// SelectedItem.
        /// </summary>
		SelectedItem					= 23,

        /// <summary>
        /// SelectedIndex.
        /// </summary>
		SelectedIndex					= 24,

        /// <summary>
        /// ButtonAlignment.
        /// </summary>
		ButtonAlignment					= 25,

        /// <summary>
        /// ButtonStyle.
        /// </summary>
		ButtonStyle						= 26,

        /// <summary>
        /// ButtonWidth.
        /// </summary>
		ButtonWidth						= 27,

        /// <summary>
        /// DropDownListAlignment.
        /// </summary>
		DropDownListAlignment			= 28,

        /// <summary>
        /// DropDownWidth.
        /// </summary>
		DropDownListWidth				= 29,

        /// <summary>
        /// DropDownStyle.
        /// </summary>
		DropDownStyle					= 30,

        /// <summary>
        /// HasMRUList.
        /// </summary>
		HasMRUList						= 31,

        /// <summary>
        /// MaxDropDownLines.
        /// </summary>
		MaxDropDownLines				= 32,

        /// <summary>
        /// MaxDropDownItems.
        /// </summary>
		MaxDropDownItems				= 33,

        /// <summary>
        /// MaxMRUItems.
        /// </summary>
		MaxMRUItems						= 34,

        /// <summary>
        /// SortStyle.
        /// </summary>
		SortStyle						= 35,

        /// <summary>
        /// MRUList.
        /// </summary>
		MRUList							= 36,

        /// <summary>
        /// ShowFontTypeIndicator.
        /// </summary>
		ShowFontTypeIndicator			= 37,

        /// <summary>
        /// ShowFontNamesInFont.
        /// </summary>
		ShowFontNamesInFont				= 38,

        /// <summary>
        /// FontSizeInPoints.
        /// </summary>
		FontSizeInPoints				= 39,

        /// <summary>
        /// MinDate.
        /// </summary>
		MinDate							= 40,

        /// <summary>
        /// MaxDate.
        /// </summary>
		MaxDate							= 41,

        /// <summary>
        /// DateTime.
        /// </summary>
		DateTime						= 42,

        /// <summary>
        /// MaskInput.
        /// </summary>
		MaskInput						= 43,

        /// <summary>
        /// DataMode.
        /// </summary>
		DataMode						= 44,

        /// <summary>
        /// DisplayMode.
        /// </summary>
		DisplayMode						= 45,

        /// <summary>
        /// ClipMode.
        /// </summary>
		ClipMode						= 46,

        /// <summary>
        /// FormatProvider.
        /// </summary>
		FormatProvider					= 47,

        /// <summary>
        /// FormatString.
        /// </summary>
		FormatString					= 48,

        /// <summary>
        /// DropDownCalendarAlignment.
        /// </summary>
		DropDownCalendarAlignment		= 49,

        /// <summary>
        /// DropDownButtonAlignment.
        /// </summary>
		DropDownButtonAlignment			= 50,

        /// <summary>
        /// SpinButtonAlignment.
        /// </summary>
		SpinButtonAlignment				= 51,

        /// <summary>
        /// DropDownButtonDisplayStyle.
        /// </summary>
		DropDownButtonDisplayStyle		= 52,

        /// <summary>
        /// SpinButtonDisplayStyle.
        /// </summary>
		SpinButtonDisplayStyle			= 53,

        /// <summary>
        /// Value.
        /// </summary>
		Value							= 54,

        /// <summary>
        /// MinValue.
        /// </summary>
		MinValue						= 55,

        /// <summary>
        /// MaxValue.
        /// </summary>
		MaxValue						= 56,

        /// <summary>
        /// NumericType.
        /// </summary>
		NumericType						= 57,
        
        /// <summary>
        /// Appearance.
        /// </summary>
        Appearance						= 58,

        /// <summary>
        /// ImageList.
        /// </summary>
        ImageList						= 59,

        /// <summary>
        /// AlwaysInEditMode.
        /// </summary>
        AlwaysInEditMode				= 60,

        /// <summary>
        /// ImageTransparentColor.
        /// </summary>
        ImageTransparentColor			= 61,

        /// <summary>
        /// AutoComplete.
        /// </summary>
		AutoComplete					= 62,

        /// <summary>
        /// Nullable.
        /// </summary>
		Nullable	= 63,

        /// <summary>
        /// PromptChar.
        /// </summary>
		PromptChar = 64,

        /// <summary>
        /// CalculatorStyle.
        /// </summary>
		CalculatorStyle = 65,

        /// <summary>
        /// Format. Note this entry is for css legacy reasons. The calculator has had this property previously.
        /// </summary>
		Format = 66,

        /// <summary>
        /// ShowMemoryButtons.
        /// </summary>
		ShowMemoryButtons = 67,

        /// <summary>
        /// Visible.
        /// </summary>
        Visible = 68,


        /// <summary>
        /// ShowCustomButtons.
        /// </summary>
		ShowCustomButtons = 69,

        /// <summary>
        /// KeyCode
        /// </summary>
        KeyCode = 70,

        /// <summary>
        /// KeyCodeAlternate
        /// </summary>
        KeyCodeAlternate = 71
	}
}
