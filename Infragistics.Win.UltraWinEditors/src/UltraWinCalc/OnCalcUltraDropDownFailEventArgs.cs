namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	using System;

    #region Other Delegate Definitions Only

    /// <summary>
    /// Delegate definition for the UltraCalculator.  
    /// Fires before the default handling of a failed calculation.
    /// </summary> 
    /// <param name="sender">
    ///     The instance of the <see cref="UltraCalculator"/> <see cref="System.Windows.Forms.Control"/>or derived class which raised the event
    /// </param> 
    /// <param name="e">
    ///     Instance of a <see cref="OnDefaultCalculationFailEventArgs"/>
    /// </param> 
    public delegate void BeforeDefaultCalculationFailEventHandler(object sender, OnDefaultCalculationFailEventArgs e);

    #endregion end Define Other Delegates
}
