namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    /// <summary>
    /// Enumeration to drive selection in an <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculatorDropDown"/> control.
    /// </summary>
    public enum CaclulatorDropDownStyle
    {
        /// <summary>
        /// Constant indicates that the value should reset to 0 everytime the drop down is clicked to show and value is selected from the drop down.
        /// </summary>
        ResetToZero = 0,
        /// <summary>
        /// Constant indicates that the current value of the calculator should be used to initialize the calculator.
        /// </summary>
        KeepCurrentValue = 1
    }
}
