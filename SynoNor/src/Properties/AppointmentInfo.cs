/*
 * Shows one appointment in the fields of the properties pane and writes edits back into it. Show
 * fills the fields while loading is set, so that the change events this raises are ignored.
 * OnEdited puts the fields together into a start and an end and compares them with the
 * appointment. Only when something differs does it raise BeforeAppointmentChanged, write the
 * fields into the appointment that handler leaves, and raise AppointmentChanged. Calendar changes
 * take a separate path through calendar_SelectionChangeCommitted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace SynoNor.Properties
{
	/// <summary>
	/// The event tab of the properties pane: subject, location, calendar, start, end, all day and notes of an
	/// appointment. A change is offered to BeforeAppointmentChanged (which may cancel it or hand another
	/// appointment to change), written into the appointment and raised as AppointmentChanged; choosing another
	/// calendar moves the appointment there (AppointmentMoveCopy).
	/// </summary>
	public class AppointmentInfo : UserControl
	{
		private Appointment appointment;
		/// <summary>
		/// True while code fills the fields, so that OnEdited and calendar_SelectionChangeCommitted
		/// ignore the events the filling raises.
		/// </summary>
		private bool loading;
		private bool readOnly;
		private Header header;
		private TextBox subject;
		private TextBox location;
		private ComboBox calendar;
		private DateTimePicker startDate, startTime, endDate, endTime;
		private CheckBox allDay;
		private TextBox notes;

		public event Properties.OnBeforeAppointmentChanged BeforeAppointmentChanged;
		public event Properties.OnAppointmentChanged AppointmentChanged;
		public event Properties.OnAppointmentMoveCopy AppointmentMoveCopy;
		public event Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged CalendarChanged;

		public AppointmentInfo()
		{
			// laid out for the pane's width, as the other tabs are
			Size = new Size(172, 400);
			header = new Header();
			header.Type = Header.Types.Appointment;
			// The fields are 28 apart; a date's time picker sits 24 below it.
			subject = Field(this, "subject", "Subject:", 56, new TextBox());
			location = Field(this, "location", "Location:", 84, new TextBox());
			calendar = Field(this, "calendar", "Calendar:", 112, new ComboBox());
			calendar.DropDownStyle = ComboBoxStyle.DropDownList;
			calendar.DisplayMember = "Name";
			startDate = Field(this, "startDate", "Start:", 140, Picker(DateTimePickerFormat.Short));
			startTime = Field(this, "startTime", "", 164, Picker(DateTimePickerFormat.Time));
			endDate = Field(this, "endDate", "End:", 192, Picker(DateTimePickerFormat.Short));
			endTime = Field(this, "endTime", "", 216, Picker(DateTimePickerFormat.Time));
			allDay = Field(this, "allDay", "", 244, new CheckBox());
			allDay.Text = "All day event";
			notes = Field(this, "notes", "Notes:", 272, new TextBox());
			notes.Multiline = true;
			notes.Height = 120;
			Controls.Add(header);

			// Text boxes commit when they lose the focus, and the subject also on Enter. The
			// pickers and the check box commit on every change.
			subject.Leave += new EventHandler(OnEdited);
			subject.KeyDown += new KeyEventHandler(subject_KeyDown);
			location.Leave += new EventHandler(OnEdited);
			notes.Leave += new EventHandler(OnEdited);
			startDate.ValueChanged += new EventHandler(OnEdited);
			startTime.ValueChanged += new EventHandler(OnEdited);
			endDate.ValueChanged += new EventHandler(OnEdited);
			endTime.ValueChanged += new EventHandler(OnEdited);
			allDay.CheckedChanged += new EventHandler(OnEdited);
			// This event fires for a choice the user makes, not when code sets SelectedItem.
			calendar.SelectionChangeCommitted += new EventHandler(calendar_SelectionChangeCommitted);
		}

		/// <summary>A labelled field of a pane tab: the label on the left, the control across the rest.</summary>
		internal static T Field<T>(Control owner, string name, string text, int top, T control) where T : Control
		{
			Label label = new Label();
			label.Text = text;
			label.Bounds = new Rectangle(6, top + 2, 60, 20);
			control.Name = name;
			// The control spans x 68 to 164 of the 172 wide pane, and its right anchor lets it
			// grow with the pane.
			control.Bounds = new Rectangle(68, top, 96, 20);
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			owner.Controls.Add(label);
			owner.Controls.Add(control);
			return control;
		}

		private static DateTimePicker Picker(DateTimePickerFormat format)
		{
			DateTimePicker picker = new DateTimePicker();
			picker.Format = format;
			picker.ShowUpDown = format == DateTimePickerFormat.Time;
			return picker;
		}

		public Appointment Appointment
		{
			get { return appointment; }
			set
			{
				appointment = value;
				// With null, Show returns at once, so the fields keep what they showed before.
				Show(value);
			}
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				// Header derives from Label, so it is left enabled along with the labels.
				foreach (Control control in Controls)
					if (!(control is Label))
						control.Enabled = !value;
			}
		}

		/// <summary>Focuses the subject so that what the user types next becomes it.</summary>
		public void FocusAndType()
		{
			subject.Focus();
			subject.SelectAll();
		}

		/// <summary>Fills the calendar list with the calendars an event can be moved to.</summary>
		public void RefreshCalendarList()
		{
			loading = true;
			calendar.Items.Clear();
			foreach (ICGroup group in CalendarEngine.Instance.Groups)
				foreach (ICCalendar c in group.Calendars)
					if (c.IsModifyable)
						calendar.Items.Add(c);
			// The appointment's own calendar is added even when it cannot be modified, so that the
			// list can still show it as selected.
			if (appointment != null && appointment.Calendar != null && !calendar.Items.Contains(appointment.Calendar))
				calendar.Items.Add(appointment.Calendar);
			calendar.SelectedItem = appointment == null ? null : appointment.Calendar;
			loading = false;
		}

		private void Show(Appointment app)
		{
			if (app == null)
				return;
			loading = true;
			header.Type = app.Calendar != null && app.Calendar.Secure ? Header.Types.SecureAppointment : Header.Types.Appointment;
			subject.Text = app.Subject;
			location.Text = app.Location;
			notes.Text = app.Description;
			// Both pickers of a pair get the same value: one shows the date, the other the time.
			// OnEdited combines them again.
			startDate.Value = startTime.Value = app.StartDateTime;
			endDate.Value = endTime.Value = app.ApparentEndDateTime;
			allDay.Checked = app.AllDayEvent;
			startTime.Enabled = endTime.Enabled = !app.AllDayEvent && !readOnly;
			loading = false;
			// RefreshCalendarList sets and clears loading itself.
			RefreshCalendarList();
		}

		private void subject_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				OnEdited(sender, e);
				e.Handled = true;
			}
		}

		private void OnEdited(object sender, EventArgs e)
		{
			if (loading || readOnly || appointment == null)
				return;
			// For example, a start date of 2004-06-04 and a start time of 09:30 give 2004-06-04
			// 09:30.
			DateTime start = startDate.Value.Date + startTime.Value.TimeOfDay;
			DateTime end = endDate.Value.Date + endTime.Value.TimeOfDay;
			// an all-day event covers whole days, from the start date through the (apparent) end date
			if (allDay.Checked)
			{
				start = start.Date;
				end = end.Date;
			}
			// For example, a start at 10:00 and an end at 09:00 on the same day give an end of
			// 10:00.
			if (end < start)
				end = start;
			Appointment app = appointment;
			// For example, leaving the subject without typing changes nothing, so no event is
			// raised.
			if (app.Subject == subject.Text && app.Location == location.Text && app.Description == notes.Text
				&& app.AllDayEvent == allDay.Checked && app.StartDateTime == start && app.ApparentEndDateTime == end)
				return;

			if (BeforeAppointmentChanged != null)
			{
				CancelAppointmentEventArgs before = new CancelAppointmentEventArgs(app);
				BeforeAppointmentChanged(this, before);
				if (before.Cancel)
				{
					// The appointment is still unchanged, so this puts its values back into the
					// fields.
					Show(appointment);
					return;
				}
				// The handler may hand over another appointment. The edits go into that one, while
				// the field keeps the one shown.
				app = before.Appointment;
			}
			app.Subject = subject.Text;
			app.Location = location.Text;
			app.Description = notes.Text;
			app.AllDayEvent = allDay.Checked;
			app.StartDateTime = start;
			app.ApparentEndDateTime = end;
			startTime.Enabled = endTime.Enabled = !allDay.Checked;
			if (AppointmentChanged != null)
				AppointmentChanged(this, new AppointmentChangedEventArgs(app, Properties.Panes.Info));
		}

		private void calendar_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ICCalendar target = calendar.SelectedItem as ICCalendar;
			// Choosing the calendar the appointment already has does nothing.
			if (loading || appointment == null || target == null || target == appointment.Calendar)
				return;
			if (AppointmentMoveCopy != null)
				AppointmentMoveCopy(this, new AppointmentMoveCopyEventArgs(appointment, target, false));
			if (CalendarChanged != null)
				CalendarChanged(this, new CalendarEventArgs(target));
		}
	}
}
