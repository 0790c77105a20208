// Stand-in for the component library's combo editor (Infragistics.Win.UltraWinEditors.UltraComboEditor): a
// WinForms ComboBox over ValueListItems; the look settings are accepted and left to WinForms.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public class UltraComboEditor : ComboBox
	{
		private ValueListItemsCollection items;

		public UltraComboEditor()
		{
			items = new ValueListItemsCollection(base.Items);
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public new ValueListItemsCollection Items { get { return items; } }
		public Infragistics.Win.Appearance Appearance { get; set; }
		public bool Nullable { get; set; }

		public new Infragistics.Win.DropDownStyle DropDownStyle
		{
			get { return base.DropDownStyle == ComboBoxStyle.DropDown ? Infragistics.Win.DropDownStyle.DropDown : Infragistics.Win.DropDownStyle.DropDownList; }
			set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
		}

		public new ValueListItem SelectedItem
		{
			get { return (ValueListItem)base.SelectedItem; }
			set { base.SelectedItem = value; }
		}

		/// <summary>The selected item's value.</summary>
		public object Value
		{
			// Read-only in this stub. The library's Value can also be set to select the matching
			// item.
			get { return SelectedItem == null ? null : SelectedItem.DataValue; }
		}

		public event EventHandler SelectionChanged;
		public event EventHandler ValueChanged;

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (SelectionChanged != null)
				SelectionChanged(this, e);
			if (ValueChanged != null)
				ValueChanged(this, e);
		}
	}
}
