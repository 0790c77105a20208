/*
 * Builds the Advanced Search form with Dialog.Setup and Dialog.AddButtons, and turns its fields
 * into a SearchCriteria only when the form closes with OK. Until then, and after Cancel,
 * SearchCriteria stays null. The calendar list holds one text entry followed by every calendar of
 * every group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace SynoNor
{
	/// <summary>
	/// View ▸ Advanced Search: the text to look for and where: one calendar, or all calendars, only the
	/// marked ones, only the subscribed or the published ones. OK makes SearchCriteria.
	/// </summary>
	public class AdvancedSearch : Form
	{
		private TextBox text;
		private ComboBox calendar;
		private CheckBox marked;
		private CheckBox subscribed;
		private CheckBox published;
		private SearchCriteria criteria;

		public SearchCriteria SearchCriteria
		{
			get { return criteria; }
		}

		public AdvancedSearch()
		{
			Dialogs.Dialog.Setup(this, "Advanced Search", 340, 190);

			Label textLabel = new Label();
			textLabel.Bounds = new Rectangle(12, 14, 90, 20);
			textLabel.Text = "Search for:";
			text = new TextBox();
			text.Name = "text";
			text.Bounds = new Rectangle(104, 12, 224, 20);

			Label calendarLabel = new Label();
			calendarLabel.Bounds = new Rectangle(12, 42, 90, 20);
			calendarLabel.Text = "In calendar:";
			calendar = new ComboBox();
			calendar.Name = "calendar";
			calendar.DropDownStyle = ComboBoxStyle.DropDownList;
			calendar.Bounds = new Rectangle(104, 40, 224, 21);
			// This entry is a string, not an ICCalendar, so choosing it leaves
			// SearchCriteria.Calendar null.
			calendar.Items.Add("(all calendars)");
			foreach (ICGroup group in CalendarEngine.Instance.Groups)
				foreach (ICCalendar c in group.Calendars)
					calendar.Items.Add(c);
			// Calendars show their Name; the string entry has no such property and shows its own
			// text.
			calendar.DisplayMember = "Name";
			calendar.SelectedIndex = 0;

			// added first, the text takes the focus (the tab order follows the order added)
			Controls.AddRange(new Control[] { textLabel, text, calendarLabel, calendar });
			// The check boxes are 24 apart, at 70, 94 and 118. The buttons go at 155 in the 190
			// high client area: OK at x 172 and Cancel at x 253 of the 340 width.
			marked = Check("marked", "Only the marked calendars", 70);
			subscribed = Check("subscribed", "Subscribed calendars", 94);
			published = Check("published", "Published calendars", 118);
			Dialogs.Dialog.AddButtons(this, 155);
		}

		private CheckBox Check(string name, string text, int top)
		{
			CheckBox check = new CheckBox();
			check.Name = name;
			check.Text = text;
			check.Bounds = new Rectangle(104, top, 224, 20);
			Controls.Add(check);
			return check;
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				// The SearchCriteria constructor trims the text.
				criteria = new SearchCriteria(text.Text);
				criteria.Calendar = calendar.SelectedItem as ICCalendar;
				criteria.MarkedCalendars = marked.Checked;
				criteria.SubscribedCalendars = subscribed.Checked;
				criteria.PublishedCalendars = published.Checked;
			}
			base.OnClosed(e);
		}
	}
}
