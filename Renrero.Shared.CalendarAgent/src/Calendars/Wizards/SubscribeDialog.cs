/*
 * A dialog that collects a calendar address, a group from the calendar engine's groups, and a
 * share flag; the caller reads them through the properties after OK. OK is enabled only while the
 * trimmed address is non-empty and a group is selected. This is rechecked on each address or group
 * change. The group list is filled once, when the dialog is built, and the first group is
 * preselected. With no groups, OK stays disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Groups;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// Asks the address of a calendar to subscribe to, the group it goes in, and whether the
	/// subscription is shared with the subscription list on the server.
	/// </summary>
	public class SubscribeDialog : Form
	{
		private TextBox tbURL;
		private System.Windows.Forms.ComboBox cbGroup;
		private CheckBox cbShare;
		private Button ok;

		public SubscribeDialog()
		{
			Text = "Subscribe to Calendar";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 150);

			Label lblURL = new Label();
			lblURL.Text = "Calendar address:";
			lblURL.SetBounds(10, 10, 300, 16);
			tbURL = new TextBox();
			tbURL.SetBounds(10, 28, 300, 20);
			tbURL.TextChanged += new EventHandler(Changed);
			Label lblGroup = new Label();
			lblGroup.Text = "Add to group:";
			lblGroup.SetBounds(10, 56, 300, 16);
			cbGroup = new System.Windows.Forms.ComboBox();
			cbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			cbGroup.SetBounds(10, 74, 300, 21);
			// The groups are read once here; groups added later do not appear in the list.
			foreach (ICGroup group in CalendarEngine.Instance.Groups)
				cbGroup.Items.Add(group);
			if (cbGroup.Items.Count > 0)
				cbGroup.SelectedIndex = 0;
			cbGroup.SelectedIndexChanged += new EventHandler(Changed);
			cbShare = new CheckBox();
			cbShare.Text = "Share this subscription";
			cbShare.SetBounds(10, 100, 300, 18);
			ok = new Button();
			ok.Text = "OK";
			// OK closes the dialog through its DialogResult with no click handler, so its enabled
			// state is the only check on the input.
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(154, 122, 75, 23);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(235, 122, 75, 23);
			Controls.AddRange(new Control[] {lblURL, tbURL, lblGroup, cbGroup, cbShare, ok, cancel});
			AcceptButton = ok;
			CancelButton = cancel;
			// Sets OK's initial state; it starts disabled because the address is empty.
			Changed(null, null);
		}

		public string CalendarURL
		{
			// The text is trimmed, so an address of only spaces counts as empty.
			get {return tbURL.Text.Trim();}
			// Setting the text raises TextChanged, which rechecks OK.
			set {tbURL.Text = value;}
		}

		public ICGroup SelectedGroup
		{
			// This is null when nothing is selected, which keeps OK disabled.
			get {return cbGroup.SelectedItem as ICGroup;}
		}

		public bool ShareSubscribed
		{
			get {return cbShare.Checked;}
		}

		/// <summary>
		/// OK needs an address and a group.
		/// </summary>
		private void Changed(object sender, EventArgs e)
		{
			ok.Enabled = CalendarURL != "" && SelectedGroup != null;
		}
	}
}
