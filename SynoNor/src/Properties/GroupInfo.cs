/*
 * Shows the title and calendar count of one group and lets the user rename it. Leaving the title
 * box or pressing Enter in it runs OnEdited, which writes a non-blank, changed title into the
 * group and then raises GroupChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Groups;

namespace SynoNor.Properties
{
	/// <summary>
	/// The group tab of the properties pane: the group's title (a change is written into the group and raised
	/// as GroupChanged) and its number of calendars.
	/// </summary>
	public class GroupInfo : UserControl
	{
		private ICGroup group;
		private TextBox title;
		private Label count;

		public event Properties.OnGroupChanged GroupChanged;

		public GroupInfo()
		{
			Size = new Size(172, 120);
			Header header = new Header();
			header.Text = "Group";
			title = AppointmentInfo.Field(this, "title", "Name:", 56, new TextBox());
			count = new Label();
			count.Bounds = new Rectangle(68, 84, 96, 20);
			count.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { header, count });
			title.Leave += new EventHandler(OnEdited);
			title.KeyDown += new KeyEventHandler(title_KeyDown);
		}

		public ICGroup Group
		{
			get { return group; }
			set
			{
				group = value;
				// A null group is stored, but the title and count of the previous group stay on
				// screen.
				if (value != null)
				{
					title.Text = value.Title;
					count.Text = value.Calendars.Count + " calendars";
				}
			}
		}

		public void SetFocus()
		{
			title.Focus();
		}

		private void title_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				OnEdited(sender, e);
		}

		private void OnEdited(object sender, EventArgs e)
		{
			// Blank or unchanged titles are ignored, so leaving the box after pressing Enter does
			// not raise the event a second time.
			if (group == null || title.Text.Trim().Length == 0 || group.Title == title.Text)
				return;
			group.Title = title.Text;
			if (GroupChanged != null)
				GroupChanged(this, new GroupChangedEventArgs(group));
		}
	}
}
