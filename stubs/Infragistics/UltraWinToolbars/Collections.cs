// Stand-in for the component library's toolbar collections (Infragistics.Win.UltraWinToolbars: the tools of the
// manager, a toolbar or a popup menu; the manager's toolbars and option sets).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>Tools, found by Key. Enumerates a copy, so that a loop may remove what it finds.</summary>
	public class ToolsCollection : IEnumerable
	{
		private List<ToolBase> tools = new List<ToolBase>();
		private object owner;

		internal ToolsCollection(object owner) { this.owner = owner; }

		internal UltraToolbarsManager Manager
		{
			get
			{
				if (owner is UltraToolbarsManager)
					return (UltraToolbarsManager)owner;
				if (owner is UltraToolbar)
					return ((UltraToolbar)owner).manager;
				return ((ToolBase)owner).Manager;
			}
		}

		public ToolBase this[string key]
		{
			get
			{
				ToolBase tool = Find(key);
				if (tool == null)
					throw new KeyNotFoundException("No tool has the key " + key);
				return tool;
			}
		}

		/// <summary>
		/// No Key is checked here, so a second tool of the same Key is added and Find returns the
		/// first one, unlike the component library, whose keyed collections reject a duplicate key.
		/// </summary>
		public void AddRange(ToolBase[] range)
		{
			foreach (ToolBase tool in range)
			{
				tool.container = this;
				tools.Add(tool);
			}
			Rebuild();
		}

		public void Remove(ToolBase tool)
		{
			tools.Remove(tool);
			Rebuild();
		}

		public IEnumerator GetEnumerator()
		{
			return tools.ToArray().GetEnumerator();
		}

		internal ToolBase Find(string key)
		{
			return tools.Find(t => t.Key == key);
		}

		private void Rebuild()
		{
			UltraToolbarsManager manager = Manager;
			if (manager != null)
				manager.Rebuild();
		}
	}

	public class ToolbarsCollection
	{
		private UltraToolbarsManager manager;
		internal List<UltraToolbar> toolbars = new List<UltraToolbar>();

		internal ToolbarsCollection(UltraToolbarsManager manager) { this.manager = manager; }

		public void AddRange(UltraToolbar[] range)
		{
			foreach (UltraToolbar toolbar in range)
			{
				toolbar.manager = manager;
				toolbars.Add(toolbar);
			}
			manager.Rebuild();
		}
	}

	public class OptionSetsCollection
	{
		private UltraToolbarsManager manager;
		private List<OptionSet> sets = new List<OptionSet>();

		internal OptionSetsCollection(UltraToolbarsManager manager) { this.manager = manager; }

		public OptionSet this[string key]
		{
			get
			{
				OptionSet set = Find(key);
				if (set == null)
					throw new KeyNotFoundException("No option set has the key " + key);
				return set;
			}
		}

		public void Add(OptionSet set)
		{
			set.manager = manager;
			sets.Add(set);
		}

		public void AddRange(OptionSet[] range)
		{
			foreach (OptionSet set in range)
				Add(set);
		}

		internal OptionSet Find(string key)
		{
			return sets.Find(s => s.key == key);
		}
	}
}
