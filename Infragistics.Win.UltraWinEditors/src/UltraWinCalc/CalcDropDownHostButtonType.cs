namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    #region CalcDropDownHostButtonProperties
    /// <summary>
    /// Enumeration to identify the button type that functions are performed on.
    /// </summary>
    public enum CalcDropDownHostButtonType 
    {
        /// <summary>
        /// Constant indicates the ok button is being used.
        /// </summary>
        OK = 0,

        /// <summary>
        /// Constant indicates the cancel button is being used.
        /// </summary>
        Cancel = 1
    }

    #endregion CalcDropDownHostButtonProperties

}
