namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	using System;

    #region Other Delegate Definitions Only

    /// <summary>
    /// Delegate definition for the UltraCalculator.  
    /// Fires when an expression has been evaluated and is immediately available.
    /// </summary>
    /// <param name="sender">
    /// The instance of the <see cref="UltraCalculator"/> <see cref="System.Windows.Forms.Control"/>or derived class which raised the event
    /// </param>
    /// <param name="e">
    /// Instance of a <see cref="OnCalculateImmediateEventArgs"/>
    /// </param>
    public delegate void BeforeCalculateImmediateEventHandler(object sender, OnCalculateImmediateEventArgs e);

    /// <summary>
    /// Delegate definition for the UltraCalculator.  
    /// Fires when an expression has been set.  For example, if the user clicks the '1' PendingOperator
    /// (Plus) button then the current value (123) is set as the LHS value of a pending calculation.
    /// </summary>
    /// <param name="sender">
    /// The instance of the <see cref="UltraCalculator"/>  <see cref="System.Windows.Forms.Control"/>or derived class which raised the event
    /// </param>
    /// <param name="e">
    /// Instance of a <see cref="OnCalculatePendingEventArgs"/>
    /// </param>
    public delegate void BeforeCalculatePendingEventHandler(object sender, OnCalculatePendingEventArgs e);

    #endregion end Define Other Delegates
}
