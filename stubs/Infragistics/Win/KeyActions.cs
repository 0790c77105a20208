// Stand-in for the component library's keyboard mappings (Infragistics.Win): a key with the modifier keys
// it requires or refuses and the control states it requires or refuses maps to an action; the action-state
// mappings say in which states an action is allowed.
using System;
using System.Collections;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public abstract class KeyActionMappingBase
	{
		protected KeyActionMappingBase(Keys keyCode, Enum actionCode, long stateDisallowed, long stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
		{
			KeyCode = keyCode; ActionCode = actionCode; StateDisallowed = stateDisallowed; StateRequired = stateRequired;
			SpecialKeysDisallowed = specialKeysDisallowed; SpecialKeysRequired = specialKeysRequired;
		}

		public Keys KeyCode { get; set; }
		public Enum ActionCode { get; set; }
		public long StateDisallowed { get; set; }
		public long StateRequired { get; set; }
		public SpecialKeys SpecialKeysDisallowed { get; set; }
		public SpecialKeys SpecialKeysRequired { get; set; }

		internal bool Matches(Keys keyData, long state)
		{
			if ((keyData & Keys.KeyCode) != KeyCode) return false;
			SpecialKeys sk = 0;
			if ((keyData & Keys.Shift) != 0) sk |= SpecialKeys.Shift;
			if ((keyData & Keys.Control) != 0) sk |= SpecialKeys.Ctrl;
			if ((keyData & Keys.Alt) != 0) sk |= SpecialKeys.Alt;
			return (sk & SpecialKeysDisallowed) == 0 && (sk & SpecialKeysRequired) == SpecialKeysRequired
				&& (state & StateDisallowed) == 0 && (state & StateRequired) == StateRequired;
		}
	}

	/// <summary>The states in which an action is allowed.</summary>
	public class ActionStateMapping
	{
		public ActionStateMapping(Enum actionCode, long stateDisallowed, long stateRequired)
		{
			ActionCode = actionCode; StateDisallowed = stateDisallowed; StateRequired = stateRequired;
		}

		public Enum ActionCode { get; private set; }
		public long StateDisallowed { get; private set; }
		public long StateRequired { get; private set; }
	}

	public class ActionStateMappingsCollection : CollectionBase
	{
		public ActionStateMappingsCollection(ActionStateMapping[] mappings) { foreach (ActionStateMapping m in mappings) List.Add(m); }
		public ActionStateMapping this[int index] { get { return (ActionStateMapping)List[index]; } }
	}

	/// <summary>A control's key mappings, loaded with its defaults when first used.</summary>
	public abstract class KeyActionMappingsBase : SubObjectsCollectionBase
	{
		readonly int capacity;
		bool loaded;
		ActionStateMappingsCollection actionStates;

		protected KeyActionMappingsBase(int capacity) { this.capacity = capacity; }

		protected override int InitialCapacity { get { return capacity; } }
		public override bool IsReadOnly { get { return false; } }
		public override int Count { get { VerifyMappingsAreLoaded(); return base.Count; } }

		public abstract void LoadDefaultMappings();
		protected abstract ActionStateMappingsCollection CreateActionStateMappingsCollection();

		protected void VerifyMappingsAreLoaded()
		{
			if (loaded) return;
			loaded = true;
			LoadDefaultMappings();
		}

		public int Add(KeyActionMappingBase mapping) { return InternalAdd(mapping); }

		internal System.Collections.Generic.IEnumerable<KeyActionMappingBase> Matching(Keys keyData, long state)
		{
			VerifyMappingsAreLoaded();
			foreach (KeyActionMappingBase m in List.ToArray())
				if (m.Matches(keyData, state)) yield return m;
		}

		/// <summary>Whether some mapping of the key applies in the state.</summary>
		public bool IsKeyMapped(Keys keyData, long currentState)
		{
			foreach (KeyActionMappingBase m in Matching(keyData, currentState)) return true;
			return false;
		}

		/// <summary>Whether the action is allowed in the state: every action-state mapping of it must agree.</summary>
		public bool IsActionAllowed(Enum actionCode, long currentState)
		{
			if (actionStates == null) actionStates = CreateActionStateMappingsCollection();
			foreach (ActionStateMapping m in actionStates)
				if (m.ActionCode.Equals(actionCode) && ((currentState & m.StateDisallowed) != 0 || (currentState & m.StateRequired) != m.StateRequired))
					return false;
			return true;
		}
	}
}
