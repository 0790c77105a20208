/*
 * Shows a selected date range and, when the user asks for a new event, raises DateRangeChanged
 * with that range, the all-day flag and the typed subject. Setting Range or AllDayEvent redraws
 * the label through ShowRange, and setting Range also clears the subject. Pressing Enter in the
 * subject box and clicking Create both go through create_Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SynoNor.Properties
{
	/// <summary>
	/// The tab the properties pane shows for a range selected in a view: the range, and a subject that makes a
	/// new event over it when Enter is pressed or Create is clicked (raised as DateRangeChanged).
	/// </summary>
	public class DateRangeInfo : UserControl
	{
		private ICDateRange range;
		private bool allDayEvent;
		private Label when;
		private TextBox subject;
		private Button create;

		public event Properties.OnDateRangeChanged DateRangeChanged;

		public DateRangeInfo()
		{
			Size = new Size(172, 160);
			Header header = new Header();
			header.Text = "New Event";
			when = new Label();
			when.Name = "when";
			when.Bounds = new Rectangle(8, 56, 156, 36);
			when.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			subject = AppointmentInfo.Field(this, "subject", "Subject:", 96, new TextBox());
			create = new Button();
			create.Name = "create";
			create.Text = "Create";
			create.Bounds = new Rectangle(88, 124, 76, 23);
			create.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Controls.AddRange(new Control[] { header, when, create });
			subject.KeyDown += new KeyEventHandler(subject_KeyDown);
			create.Click += new EventHandler(create_Click);
		}

		public ICDateRange Range
		{
			get { return range; }
			set
			{
				range = value;
				// Clears text typed for the previous range, so a subject is never carried over to
				// a new one.
				subject.Text = "";
				ShowRange();
			}
		}

		public bool AllDayEvent
		{
			get { return allDayEvent; }
			set
			{
				allDayEvent = value;
				ShowRange();
			}
		}

		public void EnableSubject()
		{
			subject.Enabled = create.Enabled = true;
		}

		public void DisableSubject()
		{
			subject.Enabled = create.Enabled = false;
		}

		private void ShowRange()
		{
			// A null range gives an empty label. For an all-day range the label shows one long
			// date, plus a second date after a dash only when the end falls on a later day.
			// Otherwise it shows the start date and time, a dash, then only the end's time.
			if (range == null)
				when.Text = "";
			else if (allDayEvent)
				when.Text = range.StartDate.ToLongDateString() + (range.EndDate.Date > range.StartDate.Date ? " - " + range.EndDate.ToLongDateString() : "");
			else
				when.Text = range.StartDate.ToString("g") + " - " + range.EndDate.ToString("t");
		}

		private void subject_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				create_Click(sender, e);
				e.Handled = true;
			}
		}

		private void create_Click(object sender, EventArgs e)
		{
			// Raised only when there is a range and a listener; an empty subject is still sent.
			if (range != null && DateRangeChanged != null)
				DateRangeChanged(this, new DateRangeChangedEventArgs(range, allDayEvent, subject.Text));
		}
	}
}
