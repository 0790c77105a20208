using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.Utilities;

namespace SynoNor.Dialogs
{
	/// <summary>
	/// Help ▸ About: the program's name, version and build, its copyright and trademark.
	/// </summary>
	public class AboutWindow : Form
	{
		public AboutWindow()
		{
			Dialog.Setup(this, "About " + Constants.ProgramName, 360, 150);

			Label text = new Label();
			text.Name = "text";
			text.Bounds = new Rectangle(12, 12, 336, 90);
			text.Text = Constants.ProgramName + " " + Constants.Version + " (build " + SynoNorVersion.Number + ")\n\n"
				+ Constants.Copyright + "\n" + Constants.Trademark;

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Bounds = new Rectangle(273, 115, 75, 23);

			Controls.Add(text);
			Controls.Add(ok);
			// OK is also the cancel button, so both Enter and Escape close the dialog with the
			// result OK.
			AcceptButton = CancelButton = ok;
		}
	}
}
