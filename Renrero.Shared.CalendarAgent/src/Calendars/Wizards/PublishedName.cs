/*
 * A dialog that asks for the name a calendar is published under and writes it to the calendar only
 * when OK is pressed. The box starts with the current published name, or with the calendar's name
 * when that is null or empty. OK stays disabled while the trimmed text is empty. Cancel closes the
 * dialog and leaves the calendar unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// Asks the name a calendar is published under; OK sets it on the calendar.
	/// </summary>
	public class PublishedName : Form
	{
		private ICCalendar calendar;
		private TextBox tbName;
		private Button ok;

		public PublishedName(ICCalendar _calendar)
		{
			calendar = _calendar;
			Text = "Publish Calendar";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 90);

			Label label = new Label();
			label.Text = "Publish the calendar under the name:";
			label.SetBounds(10, 10, 280, 16);
			tbName = new TextBox();
			tbName.SetBounds(10, 30, 280, 20);
			tbName.Text = calendar.PublishedName != null && calendar.PublishedName != "" ? calendar.PublishedName : calendar.Name;
			tbName.TextChanged += new EventHandler(tbName_TextChanged);
			ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(134, 60, 75, 23);
			ok.Click += new EventHandler(ok_Click);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(215, 60, 75, 23);
			Controls.AddRange(new Control[] {label, tbName, ok, cancel});
			AcceptButton = ok;
			CancelButton = cancel;
			// Run once here so OK starts enabled or disabled to match the initial text.
			tbName_TextChanged(null, null);
		}

		private void tbName_TextChanged(object sender, EventArgs e)
		{
			ok.Enabled = tbName.Text.Trim() != "";
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// The name is stored trimmed. Setting DialogResult closes the modal dialog with OK.
			calendar.PublishedName = tbName.Text.Trim();
			DialogResult = DialogResult.OK;
		}
	}
}
