// Stand-in for the component library's value list items and editor enums (Infragistics.Win): the values the
// editors below are set up with.
using System.Collections;

namespace Infragistics.Win
{
	public enum DropDownStyle { Default, DropDown, DropDownList }
	public enum ButtonDisplayStyle { Always, Never, OnMouseEnter, OnMouseEnterOrFocus }

	/// <summary>One item of a value list: the value kept and the text shown.</summary>
	public class ValueListItem
	{
		public object DataValue;
		public string DisplayText;

		public ValueListItem()
		{
		}

		public ValueListItem(object dataValue, string displayText)
		{
			DataValue = dataValue;
			DisplayText = displayText;
		}

		public override string ToString()
		{
			return DisplayText != null ? DisplayText : (DataValue == null ? "" : DataValue.ToString());
		}
	}

	/// <summary>The items of a combo editor, kept in its WinForms list.</summary>
	public class ValueListItemsCollection : IEnumerable
	{
		private IList list;

		internal ValueListItemsCollection(IList list)
		{
			this.list = list;
		}

		public ValueListItem this[int index] { get { return (ValueListItem)list[index]; } }
		public int Count { get { return list.Count; } }
		public void Add(ValueListItem item) { list.Add(item); }
		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			list.Add(item);
			return item;
		}
		public void AddRange(ValueListItem[] items) { foreach (ValueListItem item in items) list.Add(item); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}
}
