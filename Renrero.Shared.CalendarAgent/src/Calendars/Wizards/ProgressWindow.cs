using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// The progress of publishing all calendars: a text, a bar and Cancel. The work runs on a
	/// worker thread, which calls in here; each call is carried over to the window's own thread.
	/// </summary>
	public class ProgressWindow : Form, IProgressCallback
	{
		private delegate void RangeDelegate(int minimum, int maximum);
		private delegate void TextDelegate(string text);
		private delegate void IntDelegate(int val);
		private delegate void VoidDelegate();

		private bool cancel = false;
		private Label label;
		private ProgressBar bar;
		private Button cancelButton;

		public ProgressWindow()
		{
			Text = "Publishing";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 95);
			label = new Label();
			label.SetBounds(10, 10, 280, 16);
			bar = new ProgressBar();
			bar.SetBounds(10, 32, 280, 20);
			cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.SetBounds(215, 62, 75, 23);
			cancelButton.Click += new EventHandler(cancelButton_Click);
			Controls.Add(label);
			Controls.Add(bar);
			Controls.Add(cancelButton);
		}

		public void Begin(int minimum, int maximum)
		{
			if (InvokeRequired)
			{
				Invoke(new RangeDelegate(Begin), new object[] {minimum, maximum});
				return;
			}
			bar.Minimum = minimum;
			bar.Maximum = maximum;
			bar.Value = minimum;
		}

		public void SetText(string text)
		{
			if (InvokeRequired)
				Invoke(new TextDelegate(SetText), new object[] {text});
			else
				label.Text = text;
		}

		public void StepTo(int val)
		{
			if (InvokeRequired)
				Invoke(new IntDelegate(StepTo), new object[] {val});
			else
				bar.Value = Math.Min(Math.Max(val, bar.Minimum), bar.Maximum);
		}

		public void Increment(int val)
		{
			if (InvokeRequired)
				Invoke(new IntDelegate(Increment), new object[] {val});
			else
				StepTo(bar.Value + val);
		}

		public void End()
		{
			StepTo(bar.Maximum);
		}

		/// <summary>
		/// True once Cancel was pressed; the worker stops at the next calendar.
		/// </summary>
		public bool Cancel
		{
			get {return cancel;}
		}

		/// <summary>
		/// Closes the window, from any thread.
		/// </summary>
		public new void Close()
		{
			if (InvokeRequired)
				Invoke(new VoidDelegate(Close));
			else
				base.Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			cancel = true;
			cancelButton.Enabled = false;
		}
	}
}
