using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans.Reminders;

namespace Renrero.Shared.CalendarAgent.Reminders
{
	/// <summary>
	/// The reminder balloon: lists the appointments whose reminder is due. Choosing one raises
	/// AppointmentSelected; Dismiss and Snooze act on the chosen appointment's reminder and take
	/// it off the list. The window hides when the list is empty.
	/// </summary>
	public class ReminderView : Form
	{
		public delegate void OnAppointmentSelected(object sender, AppointmentSelectedEventArgs e);
		public event OnAppointmentSelected AppointmentSelected;

		/// <summary>Minutes a snoozed reminder waits.</summary>
		private const int SnoozeMinutes = 5;

		private ListView list;
		private Button dismiss;
		private Button snooze;

		public ReminderView()
		{
			Text = "Reminders";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(300, 150);
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(screen.Right - Width, screen.Bottom - Height);

			list = new ListView();
			list.View = View.Details;
			list.FullRowSelect = true;
			list.MultiSelect = false;
			list.HeaderStyle = ColumnHeaderStyle.None;
			list.Columns.Add("", 200, HorizontalAlignment.Left);
			list.Columns.Add("", 90, HorizontalAlignment.Left);
			list.SetBounds(0, 0, 300, 120);
			list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			list.DoubleClick += new EventHandler(list_DoubleClick);

			dismiss = new Button();
			dismiss.Text = "Dismiss";
			dismiss.SetBounds(140, 124, 75, 23);
			dismiss.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			dismiss.Click += new EventHandler(dismiss_Click);

			snooze = new Button();
			snooze.Text = "Snooze";
			snooze.SetBounds(220, 124, 75, 23);
			snooze.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			snooze.Click += new EventHandler(snooze_Click);

			Controls.Add(list);
			Controls.Add(dismiss);
			Controls.Add(snooze);
		}

		/// <summary>
		/// Adds the appointment whose reminder is due, once, and shows the window.
		/// </summary>
		public void Show(Appointment appointment)
		{
			if (Find(appointment) == null)
			{
				ListViewItem row = new ListViewItem(new string[] {"", ""});
				row.Tag = appointment;
				list.Items.Add(row);
				Fill(row);
			}
			Show();
		}

		/// <summary>
		/// Takes the appointment off the list, and the occurrences of a series with it.
		/// </summary>
		public void RemoveAppointment(Appointment appointment)
		{
			for (int i = list.Items.Count - 1; i >= 0; i--)
			{
				Appointment shown = (Appointment)list.Items[i].Tag;
				if (shown == appointment || (shown.IsRecurrence && shown.Recurrence == appointment))
					list.Items.RemoveAt(i);
			}
			if (list.Items.Count == 0)
				Hide();
		}

		/// <summary>
		/// Shows the appointment's changed subject and time; a dismissed one leaves the list.
		/// </summary>
		public void UpdateAppointment(Appointment appointment)
		{
			ListViewItem row = Find(appointment);
			if (row == null)
				return;
			if (appointment.ReminderDismissed)
				RemoveAppointment(appointment);
			else
				Fill(row);
		}

		/// <summary>
		/// A window manager's frame pushes the window placed in the working area's corner right and down,
		/// past the area's edge: it is placed again, higher and further left by as much, to show whole.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			Rectangle area = Screen.GetWorkingArea(this);
			int right = Right - area.Right, below = Bottom - area.Bottom;
			if (right > 0 || below > 0)
				Location = new Point(Math.Min(Left, area.Right - Width - right), Math.Min(Top, area.Bottom - Height - below));
		}

		/// <summary>
		/// Closing the window only hides it; the list is kept.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		private ListViewItem Find(Appointment appointment)
		{
			foreach (ListViewItem row in list.Items)
			{
				if (row.Tag == appointment)
					return row;
			}
			return null;
		}

		private void Fill(ListViewItem row)
		{
			Appointment appointment = (Appointment)row.Tag;
			row.SubItems[0].Text = appointment.Subject;
			row.SubItems[1].Text = appointment.StartDateTime.ToString("g");
			// the time column as wide as its longest time, the subject column the rest
			list.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
			list.Columns[0].Width = list.ClientSize.Width - list.Columns[1].Width;
		}

		private Appointment Chosen
		{
			get {return list.SelectedItems.Count > 0 ? (Appointment)list.SelectedItems[0].Tag : null;}
		}

		private void list_DoubleClick(object sender, EventArgs e)
		{
			if (Chosen != null && AppointmentSelected != null)
				AppointmentSelected(this, new AppointmentSelectedEventArgs(Chosen));
		}

		private void dismiss_Click(object sender, EventArgs e)
		{
			Appointment appointment = Chosen;
			if (appointment == null)
				return;
			RemoveAppointment(appointment);
			appointment.ReminderDismissed = true;
			appointment.NotifyChangedReminder();
		}

		private void snooze_Click(object sender, EventArgs e)
		{
			Appointment appointment = Chosen;
			if (appointment == null)
				return;
			RemoveAppointment(appointment);
			appointment.Reminder.Snooze(ICSnoozeIntervalUnits.Minutes, SnoozeMinutes);
			appointment.NotifyChangedReminder();
		}
	}
}
