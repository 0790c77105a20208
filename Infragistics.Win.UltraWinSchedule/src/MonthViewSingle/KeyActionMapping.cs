using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// A KeyActionMapping contains all the info which describes user input
	/// and what action it should initiate on the UltraMonthViewSingle.
	/// </summary>
	/// <remarks>
	/// <p class="body">A key action mapping is declarative -- i.e. in order for a key action
	/// mapping to be invoked, preconditions such as SpecialKeys or Required UltraMonthViewSingleState
	/// must be met at the time of key down.</p>
	/// <p class="body">You can add a KeyActionMapping in the designer, or programatically, using the following syntax<p>
	/// <p class="body">VB:<p>
	/// <code>UltraMonthViewSingle1.KeyActionMappings.Add(Keys.Y, UltraMonthViewSingleAction.NextDay, UltraMonthViewSingleState.[Any], UltraMonthViewSingleState.[None], SpecialKeys.Control, SpecialKeys.[None])</code>
	/// <p class="body">CS:<p>
	/// <code>UltraMonthViewSingle1.KeyActionMappings.Add(Keys.Y, UltraMonthViewSingleAction.NextDay, UltraMonthViewSingleState.[Any], UltraMonthViewSingleState.[None], SpecialKeys.Control, SpecialKeys.[None]);</code>
	/// <p class="body">This sets a key action mapping to handle Ctrl-Y down - if no date is selected and the control has focus, use the keyboard manager to navigate to the next day.<p>
	/// <p class="body">Typically, a developer is going to:<br>
	/// <ul>
	///		<li>create given a key (and perhaps modifier key) press, or mouse down,</li>
	///		<li>perform an action on the month view, and</li>
	///		<li>conditioned on the state of an UltraMonthViewSingle (or no state at all, or perhaps a conduction state one level deeper, i.e. DateSelected).</li>
	///	</ul></p> 
	/// </remarks>
    public class KeyActionMapping : KeyActionMappingBase
    {
		#region Constructors

		/// <summary>
		/// Constructs a key action mapping based on key code, action code to use, and 
		/// any prerequisite conditions required to invoke the action.
		/// </summary>
		/// <param name="keyCode">Key that invokes the action mapped.</param>
		/// <param name="actionCode">Action to execute.</param>
		/// <param name="stateDisallowed"><c>UltraMonthViewSingleState</c> that cannot be in effect to allow this action to execute.  pass <c>UltraMonthViewSingleState.None</c> if there are no restrictions.</param>
		/// <param name="stateRequired"><c>UltraMonthViewSingleState</c> that must be in effect to allow this action to execute.  pass <c>UltraMonthViewSingleState.None</c> if there are no conditions.</param>
		/// <param name="specialKeysDisallowed"><c>SpecialKeys</c> that cannot be in effect to allow this action to execute - i.e. would Shift-Down be an action mapping preventing Down, then pass SpecialKeys.Shift</param>
		/// <param name="specialKeysRequired"><c>SpecialKeys</c> that must be in effect for this action to execute.</param>
        public KeyActionMapping( System.Windows.Forms.Keys keyCode, UltraMonthViewSingleAction actionCode, UltraMonthViewSingleState stateDisallowed, UltraMonthViewSingleState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
            : base((System.Windows.Forms.Keys)keyCode, (Enum)actionCode, (int)stateDisallowed, (int)stateRequired, (SpecialKeys)specialKeysDisallowed, (SpecialKeys)specialKeysRequired) {}

		#endregion Constructors

		#region Properties
        
		#region ActionCode
        
		/// <summary>
        /// Gets or sets the action code that indicates which action is associated with this
        /// mapping. When the specified key is pressed, the associated action will be performed.
        /// </summary>
        /// <remarks>
        /// <p>ActionCode specifies which operation should be performed when a keypress takes place.</p>
		/// </remarks>
        public new UltraMonthViewSingleAction ActionCode
        {
            get { return (UltraMonthViewSingleAction)base.ActionCode; }
            set
            {
                // Only defined action values are accepted; any undefined cast value throws an
                // ArgumentException.
                if (!System.Enum.IsDefined(typeof(UltraMonthViewSingleAction), value))
                    throw new System.ArgumentException(Shared.SR.GetString("LE_ArgumentException_98"));

                base.ActionCode = value;
            }
        }
        
		#endregion ActionCode

		#region StateDisallowed
        
		/// <summary>
        /// Gets or sets the state which cannot be in effect at the time the specified key is pressed. If this
        /// state is in effect, then the specified action will not be performed.
        /// </summary>
        /// <remarks>
        /// <p class="body">Specify the state which should prevent the given ActionCode from being performed. This property is often used in conjunction with StateRequired so that your control can behave differently depending on its state to respond to the same key being pressed. For example, the UltraWinGrid uses F2 to place cells into edit-mode. However, if the cell is already in edit-mode and the user presses it again, then we want to commit the current cell. Thus we can .Add(Keys.F2, DoAction=EditCell, StateRequired=None, StateDisallowed=EditMode).Add(Keys.F2, DoAction=PerformAction, PerformAction=CommitRow, StateRequired=EditMode). Now, our desired behavior is created because F2 will no longer have a simple action, but instead the action performed depends on the current state in the grid at the time F2 is pressed.</p>
        /// </remarks>
        public new UltraMonthViewSingleState StateDisallowed
        {
            get { return (UltraMonthViewSingleState)base.StateDisallowed; }
            // The state is stored as an int in the base mapping; the getter casts it back, so
            // values outside the enum round-trip without a check.
            set { base.StateDisallowed = (int)value; }
        }
        
		#endregion StateDisallowed

		#region StateRequired
        
		/// <summary>
        /// Gets or sets the state which is required to be in effect at the time of the keypress in order
        /// for the specified ActionCode to be performed.
        /// </summary>
        /// <remarks>
        /// <p class="body">Specify the State which is a pre-requisite to the action mapping being implemented. This property is often used in conjunction with StateDisallowed so that the control can behave differently depending on it's UltraMonthViewSingleState to react differently to the same key or mouse action. For example, the UltraWinGrid uses F2 to place cells into edit-mode. However, if the cell is already in edit-mode and the user presses it again, then we want to commit the current cell. Thus we can .Add(Keys.F2, DoAction=EditCell, StateRequired=None, StateDisallowed=EditMode).Add(Keys.F2, DoAction=PerformAction, PerformAction=CommitRow, StateRequired=EditMode). Now, our desired behavior is created because F2 will no longer have a simple action, but instead the action performed depends on the current state in the grid at the time F2 is pressed.</p>
        /// </remarks>
        public new UltraMonthViewSingleState StateRequired
        {
            get { return (UltraMonthViewSingleState)base.StateRequired; }
            // Stored as an int like StateDisallowed, with no validation on set.
            set { base.StateRequired = (int)value; }
        }
        
		#endregion StateRequired

		#endregion Properties
    }
}
