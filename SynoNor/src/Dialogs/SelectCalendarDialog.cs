/*
 * Lets the user pick one calendar from a list of every editable calendar in every group, leaving
 * out ones already published when publishing. The choice is read back, or preset, through
 * Calendar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace SynoNor.Dialogs
{
	/// <summary>
	/// Chooses the calendar a job works on when none is selected: the calendars that can be edited, or
	/// those that can be published (publishing).
	/// </summary>
	public class SelectCalendarDialog : Form
	{
		private ComboBox calendars;

		public ICCalendar Calendar
		{
			get { return (ICCalendar)calendars.SelectedItem; }
			set { calendars.SelectedItem = value; }
		}

		public SelectCalendarDialog(bool publishing)
		{
			Dialog.Setup(this, publishing ? "Publish Calendar" : "Select Calendar", 320, 100);

			Label label = new Label();
			label.Bounds = new Rectangle(12, 10, 296, 20);
			label.Text = publishing ? "Choose the calendar to publish:" : "Choose the calendar for the new event:";

			calendars = new ComboBox();
			calendars.Name = "calendars";
			calendars.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items stay calendar objects, so the Calendar getter can cast them back, while
			// each row shows the calendar's Name.
			calendars.DisplayMember = "Name";
			calendars.Bounds = new Rectangle(12, 32, 296, 21);
			foreach (ICGroup group in CalendarEngine.Instance.Groups)
				foreach (ICCalendar calendar in group.Calendars)
					if (calendar.IsModifyable && !(publishing && calendar.Published))
						calendars.Items.Add(calendar);

			Controls.Add(label);
			Controls.Add(calendars);
			Dialog.AddButtons(this, 65);
		}
	}
}
