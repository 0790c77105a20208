using System;
using System.Drawing;
using System.Windows.Forms;

namespace SynoNor.Dialogs
{
	/// <summary>
	/// The look the program's dialogs share, and their OK and Cancel buttons.
	/// </summary>
	internal class Dialog
	{
		public static void Setup(Form form, string title, int width, int height)
		{
			form.Text = title;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = form.MinimizeBox = form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ClientSize = new Size(width, height);
		}

		/// <summary>OK and Cancel at the bottom right, from top.</summary>
		public static void AddButtons(Form form, int top)
		{
			Button ok = new Button();
			ok.Name = "ok";
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Bounds = new Rectangle(form.ClientSize.Width - 168, top, 75, 23);

			Button cancel = new Button();
			cancel.Name = "cancel";
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Bounds = new Rectangle(form.ClientSize.Width - 87, top, 75, 23);

			form.Controls.Add(ok);
			form.Controls.Add(cancel);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
		}
	}
}
