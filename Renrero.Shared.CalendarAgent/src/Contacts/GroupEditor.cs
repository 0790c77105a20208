using System;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Contacts;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	/// <summary>
	/// Edits the name of a contact group; the contacts window writes the name back when it is left.
	/// </summary>
	public class GroupEditor : Editor
	{
		public delegate void OnDisplayNameChanged(object sender, DisplayNameChangedEventArgs e);
		public event OnDisplayNameChanged DisplayNameChanged;

		private Group group;
		private bool changed = false;
		private Label lblName;
		private TextBox tbName;

		public GroupEditor()
		{
			lblName = new Label();
			lblName.Text = "Group Name";
			lblName.SetBounds(8, 8, 160, 16);
			tbName = new TextBox();
			tbName.SetBounds(8, 26, 160, 20);
			tbName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbName.TextChanged += new EventHandler(tbName_TextChanged);
			Controls.Add(lblName);
			Controls.Add(tbName);
			Name = "GroupEditor";
		}

		/// <summary>
		/// Setting the group shows its name and clears the changed flag.
		/// </summary>
		public Group Group
		{
			get {return group;}
			set
			{
				group = value;
				tbName.Text = group == null ? "" : group.Name;
				changed = false;
			}
		}

		public bool Changed
		{
			get {return changed;}
			set {changed = value;}
		}

		public string GroupName
		{
			get {return tbName.Text;}
		}

		private void tbName_TextChanged(object sender, EventArgs e)
		{
			if (group == null || group.Name == tbName.Text)
				return;
			changed = true;
			if (DisplayNameChanged != null)
				DisplayNameChanged(this, new DisplayNameChangedEventArgs(tbName.Text));
		}
	}
}
