using System;
using System.Drawing;
using System.Windows.Forms;

namespace SynoNor.Dialogs
{
	/// <summary>
	/// Asked before an occurrence of a repeating event is changed or deleted ("modify" or "delete"): this
	/// occurrence only, or the whole series (IsAllChecked).
	/// </summary>
	public class ModRecurrenceDialog : Form
	{
		private RadioButton rbThis;
		private RadioButton rbAll;

		public bool IsAllChecked
		{
			get { return rbAll.Checked; }
		}

		public ModRecurrenceDialog(string action)
		{
			Dialog.Setup(this, "Repeating Event", 320, 130);

			Label question = new Label();
			question.Bounds = new Rectangle(12, 10, 296, 30);
			question.Text = "This is one occurrence of a repeating event. Do you want to " + action + ":";

			rbThis = new RadioButton();
			rbThis.Name = "rbThis";
			rbThis.Text = "This occurrence only";
			rbThis.Bounds = new Rectangle(24, 42, 280, 20);
			rbThis.Checked = true;

			rbAll = new RadioButton();
			rbAll.Name = "rbAll";
			rbAll.Text = "All occurrences of the event";
			rbAll.Bounds = new Rectangle(24, 64, 280, 20);

			Controls.AddRange(new Control[] { question, rbThis, rbAll });
			Dialog.AddButtons(this, 95);
		}
	}

	/// <summary>
	/// Asked before the first event of a series is changed or deleted ("modify" or "delete"): OK goes on
	/// for the whole series.
	/// </summary>
	public class ModRootRecurrenceDialog : Form
	{
		public ModRootRecurrenceDialog(string action)
		{
			Dialog.Setup(this, "Repeating Event", 320, 100);

			Label question = new Label();
			question.Bounds = new Rectangle(12, 10, 296, 50);
			question.Text = "This event repeats. Do you want to " + action + " all occurrences of the event?";
			Controls.Add(question);
			Dialog.AddButtons(this, 65);
		}
	}
}
