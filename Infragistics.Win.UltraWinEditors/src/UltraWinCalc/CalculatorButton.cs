namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    using System;
    
    #region <<Enum | CalculatorButtonType>>

    /// <summary>
    /// Defines the types of button used by the <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculator"/> control. 
    /// </summary>
    /// <remarks>
    /// <para class="note">
    /// Default value is <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButtonType.Numeric"/>.
    /// </para>
    /// </remarks>
    /// <seealso cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>
    public enum CalculatorButtonType
    {
        /// <summary>
        /// This type of button has a number or decimal seperator for a caption, it has no persistent 
        /// state or affect of the expression and is always configered as an input button, see <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>.
        /// </summary>
        /// <seealso cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>
        Numeric = 0,

        /// <summary>
        /// This type of button is used to carry out some action on the existing value.  The action can include 
        /// operations performed on the current value, for example a negate or the percent operation also 
        /// action that effect how the value is entered and saved such as backspace and Clear Entry, see 
        /// <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>.
        /// </summary>
        /// <seealso cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>
        ActionButton = 1,

        /// <summary>
        /// This type of button operators on two numbers, either entered into the calculator or predefined, 
        /// see <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>.
        /// </summary>
        /// <seealso cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>
        Operator = 2,

        /// <summary>
        /// This is a combination button being the operator and the immediate action.  For example the '=' button and is the 
        /// <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/> that the equals operator sue. See <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>.
        /// </summary>
        /// <seealso cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.CalculatorButton.ButtonType"/>
        OperatorImmediateAction = 3,

        /// <summary>
        /// Operator button performs the pending operator calculation operation (as you can determine from its 
        /// name :) and sets it as the LHS calculation operand (something it does for other operator buttons as well).
        /// </summary>
        OperatorPerformImmediateThenPendingCalculations = 4,

        /// <summary>
        /// Operator button performs the pending operator calculation operation (as you can determine from its 
        /// name :).
        /// </summary>
        OperatorPerformPendingCalculations = 5
    }

    /// <summary>
    /// Defines the button styles of the <see cref="Infragistics.Win.UltraWinEditors.UltraWinCalc.UltraCalculator"/> control.
    /// </summary>
    public enum CalculatorStyle
    {
        /// <summary>
        /// Buttons are Close to Windows Calc button style.
        /// </summary>
        Basic = 0
    }

    #endregion
}
