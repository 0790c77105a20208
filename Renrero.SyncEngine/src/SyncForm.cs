using System;
using System.Windows.Forms;
using PDDirectLib;

namespace Renrero.SyncEngine
{
	/// <summary>
	/// The conduit's settings dialog, which HotSync's Custom button opens: how the calendar and the handheld are
	/// synchronized, and whether that choice is the default from now on.
	/// </summary>
	public class SyncForm : Form
	{
		private static readonly string[] labels = {"Do nothing", "Synchronize the changes", "Synchronize every record",
			"Handheld overwrites Desktop", "Desktop overwrites handheld"};
		private RadioButton[] choices = new RadioButton[labels.Length];
		private CheckBox chkDefault = new CheckBox();

		public SyncForm()
		{
			Text = "eventSherpa Palm Calendar";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(260, 40 + 24 * labels.Length + 60);
			for (int i = 0; i < labels.Length; i++)
			{
				choices[i] = new RadioButton();
				choices[i].Text = labels[i];
				choices[i].SetBounds(16, 16 + 24 * i, 230, 22);
				Controls.Add(choices[i]);
			}
			chkDefault.Text = "Set as default";
			chkDefault.SetBounds(16, 24 + 24 * labels.Length, 230, 22);
			Controls.Add(chkDefault);
			Button ok = new Button(), cancel = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(88, ClientSize.Height - 34, 75, 24);
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(170, ClientSize.Height - 34, 75, 24);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public ESyncTypes SyncType
		{
			get { return (ESyncTypes)Array.FindIndex(choices, c => c.Checked); }
			set { choices[(int)value].Checked = true; }
		}

		/// <summary>1 when the choice is to stay (the default box is checked), 0 for this sync only.</summary>
		public int SyncPref
		{
			get { return chkDefault.Checked ? 1 : 0; }
		}

		public bool Cancelled
		{
			get { return DialogResult != DialogResult.OK; }
		}

		public CheckBox ChkDefault
		{
			get { return chkDefault; }
		}
	}
}
