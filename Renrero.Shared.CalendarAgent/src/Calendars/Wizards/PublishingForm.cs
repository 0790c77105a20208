using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.DAO;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// A small window with a running progress bar shown while a calendar or contacts are fetched.
	/// The fetch runs on a worker thread, which calls in here; each call is carried over to the
	/// window's own thread.
	/// </summary>
	public class PublishingForm : Form, IFetchProgress
	{
		private delegate AuthorizeInfo AuthorizeDelegate(string message);
		private delegate void VoidDelegate();

		private bool finished = false;
		private Label label;
		private ProgressBar bar;

		/// <summary>
		/// The two flags are the callers' (cancel, import); the window looks the same for each.
		/// </summary>
		public PublishingForm(string title, string text, bool cancel, bool import)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 70);
			label = new Label();
			label.Text = text;
			label.SetBounds(10, 10, 280, 16);
			bar = new ProgressBar();
			bar.Style = ProgressBarStyle.Marquee;
			bar.SetBounds(10, 34, 280, 20);
			Controls.Add(label);
			Controls.Add(bar);
		}

		public void Start()
		{
			if (InvokeRequired)
				Invoke(new VoidDelegate(Start));
			else if (!Visible)
				Show();
		}

		/// <summary>
		/// Ends the progress and closes the window.
		/// </summary>
		public void Finish()
		{
			finished = true;
			if (InvokeRequired)
				Invoke(new VoidDelegate(Close));
			else
				Close();
		}

		public bool Finished
		{
			get {return finished;}
		}

		/// <summary>
		/// Asks for a user name and password for the address in the message.
		/// </summary>
		public AuthorizeInfo Authorize(string message)
		{
			if (InvokeRequired)
				return (AuthorizeInfo)Invoke(new AuthorizeDelegate(Authorize), new object[] {message});
			return WebAuthentication.Open(this, "", message);
		}

		public void InvokeIt(Delegate del, object[] args)
		{
			if (InvokeRequired)
				Invoke(del, args);
			else
				del.DynamicInvoke(args);
		}
	}
}
