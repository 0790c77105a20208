namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	using System;

    #region Other Delegate Definitions Only

    /// <summary>
    /// Delegate definition for the UltraCalculator.  
    /// Fires when a button has been clicked but BEFORE 
    /// it has been processed.  This allows certain button
    /// presses to be cancelled.
    /// </summary> 
    /// <param name="sender">
    ///     The instance of the <see cref="UltraCalculator"/> <see cref="System.Windows.Forms.Control"/>or derived class which raised the event
    /// </param> 
    /// <param name="e">
    ///     Instance of a <see cref="OnBeforeButtonClickedEventArgs"/>
    /// </param> 
    public delegate void BeforeButtonClickedEventHandler(object sender, OnBeforeButtonClickedEventArgs e);

    #endregion end Define Other Delegates
}
