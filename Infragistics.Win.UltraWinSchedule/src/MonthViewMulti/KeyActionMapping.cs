// CLR namespaces
using System.Windows.Forms;

// Infragistics namespaces
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>
	/// Represents an object used to map a particular keyboard action to a MonthViewMultiAction enumerator
	/// </summary>
	/// <seealso cref="KeyActionMappingBase"/>
	public class KeyActionMapping : KeyActionMappingBase
	{
		// Summary:
		//     Initializes a new instance of the KeyActionMapping class that maps the specified
		//     keyboard action to the specified action.
		//
		// Parameters:
		//   keyCode:
		//     The key code for the key action that is being remapped.
		//
		//   actionCode:
		//     The MonthViewMultiAction that will associated with the keyCode.
		//
		//   stateDisallowed:
		//     A MonthViewMultiState to determine the object state(s) that will cause this action
		//     to be ignored.
		//
		//   stateRequired:
		//     A MonthViewMultiState to determine the object state(s) required to invoke this
		//     action.
		//
		//   specialKeysDisallowed:
		//     Special keys that will inavlidate the given keystroke.
		//
		//   specialKeysRequired:
		//     Special keys that must be pressed in addition to the given key for the action
		//     to be performed.
		public KeyActionMapping( Keys keyCode, MonthViewMultiAction actionCode, MonthViewMultiState stateDisallowed, MonthViewMultiState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
			: base( 
						keyCode, 
						actionCode,
						(long)(MonthViewMultiState)stateDisallowed, 
						(long)(MonthViewMultiState)stateRequired,
						specialKeysDisallowed,
						specialKeysRequired )
		{
		}

		/// <summary>
		/// Returns or sets the action associated with the keystroke
		/// </summary>
		public new MonthViewMultiAction ActionCode
		{
			// The new properties hide the base ones to expose typed values; the stored values are
			// the same.
			get { return (MonthViewMultiAction)base.ActionCode; }
			set	{ base.ActionCode = value; }
		}
		
		/// <summary>
		/// Returns or sets the MonthViewMultiState value indicating the state(s) that will cause this action to be ignored.
		/// </summary>
		public new MonthViewMultiState StateDisallowed
		{
			get { return (MonthViewMultiState)base.StateDisallowed; }
			set	{ base.StateDisallowed = (long)value;	}
		}
		
		/// <summary>
		/// Returns or sets the state(s) that must be true to invoke this action
		/// </summary>
		public new MonthViewMultiState StateRequired
		{
			get { return (MonthViewMultiState) base.StateRequired;	}
			set { base.StateRequired = (long)value; }
		}
	}

}
