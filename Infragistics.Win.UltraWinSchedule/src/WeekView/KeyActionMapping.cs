using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.WeekView
{
	#region KeyActionMapping

	/// <summary>
	/// Defines the behavior of a keyboard mapping to an UltraWeekViewActions, specifically, which
	/// modifier keys can be depressed, which modifier keys need to be depressed, in what states the
	/// mapping is not applicable, and in what states the mapping is applicable.
	/// </summary>
	public class KeyActionMapping : KeyActionMappingBase
	{
		/// <summary>
		/// Initializes a new KeyActionMapping instance.
		/// </summary>
		/// <param name="keyCode">Keycode for this KeyActionMapping mapping</param>
		/// <param name="actionCode"><see cref="UltraWeekViewAction"/> performed for this KeyActionMapping mapping</param>
		/// <param name="specialKeysDisallowed">Modifier keys (ctrl, alt, shift) which are not allowed</param>
		/// <param name="specialKeysRequired">Modifier keys (ctrl, alt, shift) which are required</param>
		/// <param name="stateRequired">In what states this KeyActionMapping mapping is applicable</param>
		/// <param name="stateDisallowed">In what states this KeyActionMapping mapping is not applicable</param>
		public KeyActionMapping(Keys keyCode, UltraWeekViewAction actionCode, UltraWeekViewState stateDisallowed, UltraWeekViewState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired) : base(keyCode, actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired)
		{	 
		}			

		/// <summary>
		/// UltraWeekViewAction performed for this KeyActionMapping mapping
		/// </summary>
		public new UltraWeekViewAction ActionCode
		{
			get { return (UltraWeekViewAction)base.ActionCode; }
			set 
			{ 
				// Only named UltraWeekViewAction values are accepted; an undefined numeric value
				// throws before the base setter runs.
				if( !Enum.IsDefined( typeof( UltraWeekViewAction ), value ) )
					throw new ArgumentException( SR.GetString("LE_ArgumentException_109"));

				base.ActionCode = value; 
			}
		}

		/// <summary>
		/// In what states this KeyActionMapping mapping is not applicable
		/// </summary>
		public new UltraWeekViewState StateDisallowed
		{
			get { return (UltraWeekViewState)base.StateDisallowed; }
			// The states are stored as long in the base, so these properties cast back and forth
			// around that storage.
			set { base.StateDisallowed = (long)value; }
		}

		/// <summary>
		/// In what states this KeyActionMapping mapping is applicable
		/// </summary>
		public new UltraWeekViewState StateRequired
		{
			get { return (UltraWeekViewState)base.StateRequired; }
			set { base.StateRequired = (long)value; }
		}
	}
    #endregion
}
