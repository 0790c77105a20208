/*
 * Edits one appointment's reminder. Setting Appointment loads its enabled flag, interval (0–999)
 * and unit into the editors and shows when the reminder next fires. Edits only set alarmChanged;
 * nothing is written back until focus leaves the control. OnLeave lets BeforeAppointmentChanged
 * subscribers cancel or swap the target, then writes the values, clears the dismissed state and
 * raises AppointmentChanged for the Alarms pane.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

namespace SynoNor.Properties
{
	/// <summary>
	/// Summary description for AppointmentAlarms.
	/// </summary>
	public class AppointmentAlarms : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinSchedule.Appointment appointment = null;

		/// <summary>
		/// Set by the three editor handlers when a control differs from the stored reminder, and
		/// OnLeave writes back only while it is true. It stays set once raised: changing the
		/// interval from 15 to 20 and back to 15 still leaves it true.
		/// </summary>
		bool alarmChanged;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAlarmEnabled;
		private Properties.OnAppointmentChanged AppointmentChangedStorage;
		private Properties.OnBeforeAppointmentChanged BeforeAppointmentChangedStorage;

		[Browsable(false)]
		public Infragistics.Win.UltraWinSchedule.Appointment Appointment
		{
			get {return appointment;}
			set 
			{
				appointment = value;

				// When the appointment has a reminder, each assignment reloads the controls and
				// SetAppointment clears alarmChanged, so any edits not yet written are dropped.
				SetAppointment();		
			}
		}
		public event Properties.OnAppointmentChanged AppointmentChanged 
		{
			add    { AppointmentChangedStorage += value; }
			remove { AppointmentChangedStorage -= value; }
		}
		public event Properties.OnBeforeAppointmentChanged BeforeAppointmentChanged 
		{
			add    { BeforeAppointmentChangedStorage += value; }
			remove { BeforeAppointmentChangedStorage -= value; }
		}
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor lstAlarmTime;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor lstAlarmDuration;
		private Header header1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label nextReminderLabel;
		private System.Windows.Forms.Label nextReminderHilight;
		private System.Windows.Forms.Label nextReminderValue;
		private System.Windows.Forms.Label nextReminderTime;
		private System.Windows.Forms.Panel panel1;


	private System.ComponentModel.Container components = null;

		/// <summary>
		/// Create a new AppointmentAlarms control
		/// </summary>
		public AppointmentAlarms()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			alarmChanged = false;
			CreateLists();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			this.chkAlarmEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.lstAlarmTime = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.lstAlarmDuration = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.header1 = new SynoNor.Header();
			this.label1 = new System.Windows.Forms.Label();
			this.nextReminderLabel = new System.Windows.Forms.Label();
			this.nextReminderHilight = new System.Windows.Forms.Label();
			this.nextReminderValue = new System.Windows.Forms.Label();
			this.nextReminderTime = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// chkAlarmEnabled
			// 
			this.chkAlarmEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			appearance1.FontData.Name = "Verdana";
			appearance1.FontData.SizeInPoints = 8.25F;
			this.chkAlarmEnabled.Appearance = appearance1;
			this.chkAlarmEnabled.BackColor = System.Drawing.Color.FromArgb( (200),  (200),  (200));
			this.chkAlarmEnabled.Location = new System.Drawing.Point(8, 52);
			this.chkAlarmEnabled.Name = "chkAlarmEnabled";
			this.chkAlarmEnabled.Size = new System.Drawing.Size(172, 16);
			this.chkAlarmEnabled.TabIndex = 24;
			this.chkAlarmEnabled.Text = "Display Message";
			this.chkAlarmEnabled.CheckedChanged += new System.EventHandler(this.chkAlarmEnabled_CheckedChanged);
			// 
			// lstAlarmTime
			// 
			this.lstAlarmTime.AlwaysInEditMode = true;
			this.lstAlarmTime.Location = new System.Drawing.Point(4, 72);
			this.lstAlarmTime.MaskInput = "nnn";
			this.lstAlarmTime.MaxValue = 999;
			this.lstAlarmTime.MinValue = 0;
			this.lstAlarmTime.Name = "lstAlarmTime";
			this.lstAlarmTime.PromptChar = ' ';
			this.lstAlarmTime.Size = new System.Drawing.Size(44, 21);
			this.lstAlarmTime.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.lstAlarmTime.TabIndex = 0;
			this.lstAlarmTime.Value = ((object)(10));
			this.lstAlarmTime.ValueChanged += new System.EventHandler(this.lstAlarmTime_ValueChanged);
			// 
			// lstAlarmDuration
			// 
			this.lstAlarmDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance2.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
			appearance2.FontData.Name = "Verdana";
			appearance2.FontData.SizeInPoints = 8F;
			this.lstAlarmDuration.Appearance = appearance2;
			this.lstAlarmDuration.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem1.DataValue = "ValueListItem1";
			valueListItem1.DisplayText = "Minutes";
			valueListItem2.DataValue = "ValueListItem2";
			valueListItem2.DisplayText = "Hours";
			valueListItem3.DataValue = "ValueListItem3";
			valueListItem3.DisplayText = "Days";
			this.lstAlarmDuration.Items.AddRange(new Infragistics.Win.ValueListItem[] {
																						  valueListItem1,
																						  valueListItem2,
																						  valueListItem3});
			this.lstAlarmDuration.Location = new System.Drawing.Point(50, 72);
			this.lstAlarmDuration.Name = "lstAlarmDuration";
			this.lstAlarmDuration.Size = new System.Drawing.Size(86, 22);
			this.lstAlarmDuration.TabIndex = 1;
			this.lstAlarmDuration.Text = null;
			this.lstAlarmDuration.ValueChanged += new System.EventHandler(this.lstAlarmDuration_ValueChanged);
			// 
			// header1
			// 
			this.header1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.header1.BackColor = System.Drawing.Color.FromArgb( (232),  (232),  (232));
			this.header1.Location = new System.Drawing.Point(0, 0);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(172, 48);
			this.header1.TabIndex = 28;
			this.header1.Type = SynoNor.Header.Types.Calendar;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(136, 78);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "before";
			// 
			// nextReminderLabel
			// 
			this.nextReminderLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nextReminderLabel.BackColor = System.Drawing.Color.FromArgb( (200),  (200),  (200));
			this.nextReminderLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nextReminderLabel.Location = new System.Drawing.Point(0, 122);
			this.nextReminderLabel.Name = "nextReminderLabel";
			this.nextReminderLabel.Size = new System.Drawing.Size(172, 16);
			this.nextReminderLabel.TabIndex = 32;
			this.nextReminderLabel.Text = " Next Reminder";
			// 
			// nextReminderHilight
			// 
			this.nextReminderHilight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nextReminderHilight.BackColor = System.Drawing.Color.FromArgb( (100),  (100),  (100));
			this.nextReminderHilight.Location = new System.Drawing.Point(0, 144);
			this.nextReminderHilight.Name = "nextReminderHilight";
			this.nextReminderHilight.Size = new System.Drawing.Size(172, 1);
			this.nextReminderHilight.TabIndex = 33;
			// 
			// nextReminderValue
			// 
			this.nextReminderValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nextReminderValue.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nextReminderValue.Location = new System.Drawing.Point(2, 150);
			this.nextReminderValue.Name = "nextReminderValue";
			this.nextReminderValue.Size = new System.Drawing.Size(164, 16);
			this.nextReminderValue.TabIndex = 4;
			this.nextReminderValue.Text = "(none)";
			// 
			// nextReminderTime
			// 
			this.nextReminderTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nextReminderTime.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nextReminderTime.Location = new System.Drawing.Point(6, 168);
			this.nextReminderTime.Name = "nextReminderTime";
			this.nextReminderTime.Size = new System.Drawing.Size(164, 16);
			this.nextReminderTime.TabIndex = 5;
			this.nextReminderTime.Text = "-------";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb( (200),  (200),  (200));
			this.panel1.Location = new System.Drawing.Point(-1, 47);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(174, 21);
			this.panel1.TabIndex = 52;
			// 
			// AppointmentAlarms
			// 
			this.BackColor = System.Drawing.Color.FromArgb( (232),  (232),  (232));
			this.Controls.Add(this.nextReminderTime);
			this.Controls.Add(this.nextReminderValue);
			this.Controls.Add(this.nextReminderHilight);
			this.Controls.Add(this.nextReminderLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.header1);
			this.Controls.Add(this.chkAlarmEnabled);
			this.Controls.Add(this.lstAlarmTime);
			this.Controls.Add(this.lstAlarmDuration);
			this.Controls.Add(this.panel1);
			this.Name = "AppointmentAlarms";
			this.Size = new System.Drawing.Size(172, 488);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Enables the interval editors only while the box is checked, and marks the pane dirty
		/// when the box disagrees with Reminder.Enabled. It reads appointment.Reminder, so an
		/// appointment must already be set.
		/// </summary>
		private void chkAlarmEnabled_CheckedChanged(object sender, EventArgs e)
		{
			lstAlarmTime.Enabled		= chkAlarmEnabled.Checked;
			lstAlarmDuration.Enabled	= chkAlarmEnabled.Checked;
			if(appointment.Reminder.Enabled != chkAlarmEnabled.Checked)
				alarmChanged = true;
		}


		/// <summary>
		/// Marks the pane dirty only when the typed interval differs from DisplayInterval. A
		/// cleared box (null value) or a missing reminder leaves the flag alone.
		/// </summary>
		private void lstAlarmTime_ValueChanged(object sender, EventArgs e)
		{
			if (lstAlarmTime.Value != null &&
				appointment != null &&
				appointment.Reminder != null &&
				appointment.Reminder.DisplayInterval != (int)lstAlarmTime.Value)
				alarmChanged = true;
		}

		/// <summary>
		/// SelectedIndex is cast to ICDisplayIntervalUnits, so position 1 is compared with the enum
		/// value 1. No selection (-1) is ignored.
		/// </summary>
		private void lstAlarmDuration_ValueChanged(object sender, EventArgs e)
		{
			if (lstAlarmDuration.SelectedIndex != -1 &&
				appointment != null &&
				appointment.Reminder != null &&
				appointment.Reminder.DisplayIntervalUnits != (Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits)lstAlarmDuration.SelectedIndex)
				alarmChanged = true;
		}

		private void SetAppointment()
		{
			// A null appointment, or a Standard, Outlook or Palm calendar, gets the plain header.
			// Any other calendar type gets the secure header.
			if (appointment == null ||
				appointment.Calendar.Type == Renrero.Shared.CalendarBeans.Calendars.ICCalendar.Types.Standard ||
				appointment.Calendar.Type == Renrero.Shared.CalendarBeans.Calendars.ICCalendar.Types.Outlook ||
				appointment.Calendar.Type == Renrero.Shared.CalendarBeans.Calendars.ICCalendar.Types.Palm)
				header1.Type = Header.Types.Appointment;
			else
				header1.Type = Header.Types.SecureAppointment;


			if (appointment == null || appointment.Reminder == null)
				return;

			Renrero.Shared.CalendarBeans.Reminders.ICReminder reminder = appointment.Reminder;

			chkAlarmEnabled.Checked		= reminder.Enabled;
			lstAlarmTime.Value			= reminder.DisplayInterval;
			lstAlarmDuration.SelectedIndex = (int)reminder.DisplayIntervalUnits;
			// Assigning the three controls above fires their change handlers, so the flag is
			// cleared only after all of them are loaded.
			alarmChanged = false;
			// Called directly because CheckedChanged is not raised when Checked already held the
			// loaded value, and the editors' Enabled state must still follow it.
			chkAlarmEnabled_CheckedChanged(this, new EventArgs());

			ResetNextReminderValue(appointment);
		}

		/// <summary>
		/// populate the alarm duration list.
		/// </summary>
		void CreateLists()
		{
			// add duration to dropdown
			lstAlarmDuration.Items.Clear();
			// The add order sets the mapping. SelectedIndex is cast to and from
			// ICDisplayIntervalUnits, so reordering these lines changes which unit is loaded and
			// saved.
			lstAlarmDuration.Items.Add(Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Minutes, Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Minutes.ToString());
			lstAlarmDuration.Items.Add(Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Hours, Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Hours.ToString());
			lstAlarmDuration.Items.Add(Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Days, Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Days.ToString());
			lstAlarmDuration.Items.Add(Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Weeks, Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits.Weeks.ToString());
		}

		/// <summary>
		/// Shows the reminder date and time computed for the appointment's model, or "-- now --"
		/// once that moment is at or before the current time. An unchecked box, no reminder or a
		/// dismissed reminder all show "(dismissed)".
		/// </summary>
		private void ResetNextReminderValue(Infragistics.Win.UltraWinSchedule.Appointment app)
		{
			// Show / Hide next reminder value
			if (this.chkAlarmEnabled.Checked && 
				(app.HasReminder) &&
				(!app.ReminderDismissed))
			{
				// Check if reminder date has past

				if (app.Reminder.GetReminderDateFor((Renrero.Shared.CalendarBeans.Appointments.ICAppointmentBean)app.Model) <= System.DateTime.Now)
				{
					this.nextReminderValue.Text = "-- now --";
					this.nextReminderTime.Text  = "";
				}
				else
				{
					this.nextReminderValue.Text = app.Reminder.GetReminderDateFor((Renrero.Shared.CalendarBeans.Appointments.ICAppointmentBean)app.Model).ToShortDateString();
					this.nextReminderTime.Text  = app.Reminder.GetReminderDateFor((Renrero.Shared.CalendarBeans.Appointments.ICAppointmentBean)app.Model).ToShortTimeString();
				}
			}
			else
			{
				this.nextReminderValue.Text = "(dismissed)";
				this.nextReminderTime.Text  = "";
			}
		}
		/// <summary>
		/// If a BeforeAppointmentChanged handler cancels, the method returns before base.OnLeave
		/// with alarmChanged still set, so the write is tried again on the next leave. Otherwise
		/// the handler may replace the appointment that receives the values.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if(alarmChanged)
			{
				Infragistics.Win.UltraWinSchedule.Appointment oldAppointment = this.appointment;
				
				if (BeforeAppointmentChangedStorage != null)
				{
					CancelAppointmentEventArgs eSend = new CancelAppointmentEventArgs(this.appointment);
					BeforeAppointmentChangedStorage(this, eSend);

					if (!eSend.Cancel)
						oldAppointment = eSend.Appointment;
					else
						return;
				}
				oldAppointment.Reminder.Enabled				= chkAlarmEnabled.Checked;
				oldAppointment.ReminderDismissed			= false;
				oldAppointment.Reminder.DisplayInterval		= (int)lstAlarmTime.Value;
				oldAppointment.Reminder.DisplayIntervalUnits= (Renrero.Shared.CalendarBeans.Reminders.ICDisplayIntervalUnits)lstAlarmDuration.SelectedIndex;
				ResetNextReminderValue(oldAppointment);

				// The notification goes to the bound appointment, while the values and the
				// AppointmentChanged event use the possibly substituted one.
				this.appointment.NotifyChangedReminder();
					
				if (AppointmentChangedStorage != null)
					AppointmentChangedStorage(this, new AppointmentChangedEventArgs(oldAppointment, Properties.Panes.Alarms));

				alarmChanged = false;
			}

			base.OnLeave (e);
		}

		/// <summary>
		/// Refreshes on entry, so a reminder time that has passed since the last display now reads
		/// "-- now --".
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);

			ResetNextReminderValue(this.appointment);
		}
	}
}
