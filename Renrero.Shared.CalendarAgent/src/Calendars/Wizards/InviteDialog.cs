/*
 * Shows an invitation or add-event request as a modal form and collects the user's reply. The
 * constructor loads the editable calendars behind a "None" placeholder. The caller then sets
 * Appointment, which fills the labels, and sets ShowAttendees to true only after Appointment,
 * because the setter reads its invitees. After ShowDialog, the caller reads DialogResult,
 * SelectedCalendar, SelectedUser, SendReply and Message. The placeholders are matched by
 * reference, and the messageCleared flag is shared between the Enter handler and Message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Appointments;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
    /// <summary>
    /// Modal reply form; the caller reads the choice from DialogResult: Abort means accept, Retry
    /// means decline, Ignore means cancel.
    /// </summary>
    public class InviteDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label inviteLabel;
        private Renrero.Shared.ComboBox calendarComboBox;
        private System.Windows.Forms.Label emailLabel;
        private Renrero.Shared.ComboBox attendeeComboBox;
        /// <summary>
        /// Designer text of inviteLabel, captured once so that each SetAppointment call rebuilds
        /// the label from the same suffix.
        /// </summary>
        private string originalText;
        /// <summary>
        /// Chooses between the invitation and add-event wording in SetAppointment; it is fixed by
        /// the constructor argument.
        /// </summary>
        private bool requestEvent;
        private System.Windows.Forms.CheckBox sendReply;
        private System.Windows.Forms.TextBox messageTextBox;
        private GlassButton accept;
        private GlassButton decline;
        private GlassButton cancel;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Becomes true on the first focus of the message box and is never reset; until then
        /// Message reports no text.
        /// </summary>
        private bool messageCleared = false;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label eventDescription;
        private ICAppointment appointment;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Placeholder entry for "no calendar"; it is compared by reference, so it must be this
        /// same instance in the combo box.
        /// </summary>
        private ICCalendar emptyCal = new ICCalendar("None");
        /// <summary>
        /// Placeholder invitee, also compared by reference; it is never added to the attendee list
        /// here.
        /// </summary>
        private Invitee emptyInvitee = new Invitee("Select an email address.","","");

        /// <summary>
        /// Backing value for ShowAttendees; the visible controls are updated only in its setter.
        /// </summary>
        private bool showAttendees = false;
		
		public ICCalendar SelectedCalendar
		{
			get
			{
                // Returns null while the placeholder is selected, so callers get no calendar
                // rather than the "None" entry.
                if (this.calendarComboBox.SelectedItem != emptyCal)
                    return (ICCalendar)this.calendarComboBox.SelectedItem;
                else
                    return null;
			}
		}

        public Invitee SelectedUser
        {
            get 
            {
                // Null until an attendee is picked, because the list starts with nothing selected.
                return (Invitee) this.attendeeComboBox.SelectedItem;
            }
        }

        public bool SendReply
        {
            get 
            {
                // Starts as true because the designer creates the box checked.
                return this.sendReply.Checked;
            }
            set 
            {
                // Changing the value raises CheckedChanged, so the message box is enabled or
                // disabled to match.
                this.sendReply.Checked = value;
            }
        }

        public ICAppointment Appointment
        { 
            get 
            {
                return this.appointment;
            }
            set 
            {
                this.appointment = value;
                // Labels are rebuilt from the new appointment, so it must not be null and
                // requestEvent must already be set.
                this.SetAppointment();
            }
        }

        public bool IsInviteeSelected
        {
            get 
            {
                return !(this.attendeeComboBox.SelectedItem == this.emptyInvitee);
            }
        }

        public bool IsCalSelected
        {
            get 
            {
                // Uses the same reference test against the placeholder as SelectedCalendar.
                return !(this.calendarComboBox.SelectedItem == this.emptyCal);
            }
        }

        public bool ShowAttendees
        {
            get 
            {
                return this.showAttendees;
            }
            set 
            {
                this.showAttendees = value;
                // With attendees shown, Accept stays disabled until an address is picked.
                this.accept.Enabled = showAttendees!=true;
                // Clearing first keeps repeated sets from duplicating invitees; requires
                // Appointment to be set before passing true.
                this.attendeeComboBox.Items.Clear();
                if (value)
                {
                    // add invitees
                    foreach (Invitee i in appointment.Invitees)
                    {
                        this.attendeeComboBox.Items.Add(i);
                    }
                }

                // The email prompt and its combo box are shown or hidden together with the
                // attendee list.
                this.emailLabel.Visible = value;
                this.attendeeComboBox.Visible = value;
            }
        }
		
		public string Message
		{
			get
			{
				// The placeholder hint counts as no message until the box has been entered and
				// cleared.
				if (this.messageCleared)
					return this.messageTextBox.Text;
				else
					return String.Empty;
			}
		}
		
        /// <summary>
        /// Defaults to invitation mode, so SetAppointment uses the "has invited you" wording and
        /// the "Invitation" title.
        /// </summary>
        public InviteDialog() : this (false)
        {}

        public InviteDialog(bool _requestEvent)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // The "None" entry and editable calendars are added here, so SelectedCalendar works
            // before Appointment is set.
            this.LoadCalendars();

            // The designer text is kept so SetAppointment can prefix the organizer each time
            // without stacking names.
            this.originalText = this.inviteLabel.Text;
            // Set after construction, so only labels built later in SetAppointment reflect it.
            this.requestEvent = _requestEvent;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base form also disposes the child controls in its Controls collection, including
            // the buttons inside panel1.
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Each button's DialogResult closes the modal form with Abort, Retry or Ignore without a
        /// click handler. Both combo boxes are Sorted, so items are ordered by their display text,
        /// and the "None" placeholder sorts among the calendar names instead of staying first.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InviteDialog));
            this.inviteLabel = new System.Windows.Forms.Label();
            this.calendarComboBox = new Renrero.Shared.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.attendeeComboBox = new Renrero.Shared.ComboBox();
            this.sendReply = new System.Windows.Forms.CheckBox();
            this.messageTextBox = new System.Windows.Forms.TextBox();
            this.accept = new Renrero.Shared.GlassButton();
            this.decline = new Renrero.Shared.GlassButton();
            this.cancel = new Renrero.Shared.GlassButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.eventDescription = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // inviteLabel
            // 
            this.inviteLabel.Location = new System.Drawing.Point(67, 13);
            this.inviteLabel.Name = "inviteLabel";
            this.inviteLabel.Size = new System.Drawing.Size(258, 32);
            this.inviteLabel.TabIndex = 0;
            this.inviteLabel.Text = "has invited you to the following event:";
            // 
            // calendarComboBox
            // 
            this.calendarComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.calendarComboBox.BackColor = System.Drawing.Color.White;
            this.calendarComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.calendarComboBox.Location = new System.Drawing.Point(4, 153);
            this.calendarComboBox.Name = "calendarComboBox";
            this.calendarComboBox.Size = new System.Drawing.Size(328, 21);
            this.calendarComboBox.Sorted = true;
            this.calendarComboBox.TabIndex = 4;
            this.calendarComboBox.SelectedIndexChanged += new System.EventHandler(this.calendarComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(310, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "If you accept this event, add it to which Calendar?";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // emailLabel
            // 
            this.emailLabel.Location = new System.Drawing.Point(4, 188);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(74, 14);
            this.emailLabel.TabIndex = 8;
            this.emailLabel.Text = "Your email?";
            this.emailLabel.Visible = false;
            this.emailLabel.Click += new System.EventHandler(this.emailLabel_Click);
            // 
            // attendeeComboBox
            // 
            this.attendeeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.attendeeComboBox.BackColor = System.Drawing.Color.White;
            this.attendeeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attendeeComboBox.Location = new System.Drawing.Point(80, 184);
            this.attendeeComboBox.Name = "attendeeComboBox";
            this.attendeeComboBox.Size = new System.Drawing.Size(252, 21);
            this.attendeeComboBox.Sorted = true;
            this.attendeeComboBox.TabIndex = 9;
            this.attendeeComboBox.Visible = false;
            this.attendeeComboBox.SelectedIndexChanged += new System.EventHandler(this.attendeeComboBox_SelectedIndexChanged);
            // 
            // sendReply
            // 
            this.sendReply.Checked = true;
            this.sendReply.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sendReply.Location = new System.Drawing.Point(4, 215);
            this.sendReply.Name = "sendReply";
            this.sendReply.Size = new System.Drawing.Size(96, 16);
            this.sendReply.TabIndex = 10;
            this.sendReply.Text = "Send Reply";
            this.sendReply.CheckedChanged += new System.EventHandler(this.sendReply_CheckedChanged);
            // 
            // messageTextBox
            // 
            this.messageTextBox.AcceptsReturn = true;
            this.messageTextBox.AcceptsTab = true;
            this.messageTextBox.Location = new System.Drawing.Point(4, 233);
            this.messageTextBox.Multiline = true;
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.messageTextBox.Size = new System.Drawing.Size(328, 142);
            this.messageTextBox.TabIndex = 11;
            this.messageTextBox.Text = "<add a comment to your reply>";
            this.messageTextBox.TextChanged += new System.EventHandler(this.messageTextBox_TextChanged);
            this.messageTextBox.Enter += new System.EventHandler(this.messageTextBox_Enter);
            // 
            // accept
            // 
            this.accept.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.accept.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.accept.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.accept.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
            this.accept.Location = new System.Drawing.Point(74, 10);
            this.accept.Name = "accept";
            this.accept.TabIndex = 13;
            this.accept.Text = "Accept";
            // 
            // decline
            // 
            this.decline.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.decline.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.decline.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.decline.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
            this.decline.Location = new System.Drawing.Point(161, 10);
            this.decline.Name = "decline";
            this.decline.TabIndex = 14;
            this.decline.Text = "Decline";
            // 
            // cancel
            // 
            this.cancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.cancel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cancel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
            this.cancel.Location = new System.Drawing.Point(248, 10);
            this.cancel.Name = "cancel";
            this.cancel.TabIndex = 15;
            this.cancel.Text = "Cancel";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.decline);
            this.panel1.Controls.Add(this.cancel);
            this.panel1.Controls.Add(this.accept);
            this.panel1.Location = new System.Drawing.Point(-1, 387);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(345, 64);
            this.panel1.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(7, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 55);
            this.label1.TabIndex = 17;
            // 
            // eventDescription
            // 
            this.eventDescription.Location = new System.Drawing.Point(67, 61);
            this.eventDescription.Name = "eventDescription";
            this.eventDescription.Size = new System.Drawing.Size(258, 64);
            this.eventDescription.TabIndex = 18;
            this.eventDescription.Text = "The event \'{0}\' is planned for {1}.";
            // 
            // InviteDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.ClientSize = new System.Drawing.Size(336, 431);
            this.Controls.Add(this.eventDescription);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.sendReply);
            this.Controls.Add(this.attendeeComboBox);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.calendarComboBox);
            this.Controls.Add(this.inviteLabel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InviteDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Invitation";
            this.Load += new System.EventHandler(this.InviteDialog_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        // load the calendars into the dropdown box
        private void LoadCalendars()
        {
            // Stops repainting while items are added; this must stay paired with the EndUpdate
            // call below.
            this.calendarComboBox.BeginUpdate();
            // The calendar list is fetched when the dialog is constructed, so calendars added
            // later do not appear in an open dialog.
            ICCalendars calendars = CalendarEngine.Instance.GetCalendars();
            
            // The placeholder goes in first so it exists even when no calendar can be modified;
            // the user can then only keep "None".
            this.calendarComboBox.Items.Add(emptyCal);

            foreach (ICCalendar cal in calendars)
            {
                // Read-only calendars are left out because the event could not be added to them.
                if (cal.IsModifyable)
                    this.calendarComboBox.Items.Add(cal);
            }

            // The placeholder is selected by item rather than by index, because sorting can move
            // it away from position 0.
            this.calendarComboBox.SelectedItem = this.emptyCal;
            this.calendarComboBox.EndUpdate();
        }

        /// <summary>
        /// Rewrites the header label and window title for the current mode, then replaces the
        /// description with the appointment's own text. With an organizer shown as A in invitation
        /// mode, the header becomes "A has invited you to the following event:".
        /// </summary>
        private void SetAppointment()
        {
            if (!this.requestEvent)
            {
                this.inviteLabel.Text = this.appointment.Organizer + " " + this.originalText;
                // The title is reassigned in both branches, so setting Appointment again leaves
                // the title matching requestEvent.
                this.Text = "Invitation";
            }
            else 
            {
                this.inviteLabel.Text = this.appointment.Organizer + " has requested that you add an event to your calendar.";

                this.Text = "Add Event Request";
            }

            // The designer's "{0}"/"{1}" format text is replaced wholesale, never formatted, so
            // InviteString must already be complete.
            this.eventDescription.Text = this.appointment.InviteString;
        }

        private void attendeeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Accept is only ever enabled here, never disabled again, once a real address has been
            // chosen.
            if (this.IsInviteeSelected)
                this.accept.Enabled = true;
        }

        private void messageTextBox_Enter(object sender, System.EventArgs e)
        {
            // Clears the hint text only on the first entry, so a typed comment survives later
            // focus changes.
            if (!this.messageCleared)
            {
                this.messageCleared = true;
                this.messageTextBox.Clear();
            }
        }

        /// <summary>
        /// An unchecked reply disables the comment box, but its text stays readable through
        /// Message.
        /// </summary>
        private void sendReply_CheckedChanged(object sender, System.EventArgs e)
        {
            // Determine whether the checkbox is now checked or unchecked.
            if(this.sendReply.Checked == true)
                this.messageTextBox.Enabled = true;
            else
                this.messageTextBox.Enabled = false;
        }

        /// <summary>
        /// This handler and the empty ones below do nothing. Removing any of them also requires
        /// removing its event subscription in InitializeComponent, or the form will not compile.
        /// </summary>
        private void calendarComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void label2_Click(object sender, System.EventArgs e)
        {
        
        }

        private void emailLabel_Click(object sender, System.EventArgs e)
        {
        
        }

        private void messageTextBox_TextChanged(object sender, System.EventArgs e)
        {
        }



        /// <summary>
        /// Nothing runs on Load, so all setup happens in the constructor and the property setters
        /// before the dialog is shown.
        /// </summary>
        private void InviteDialog_Load(object sender, System.EventArgs e)
        {
        
        }

        private void eventDescription_TextChanged(object sender, System.EventArgs e)
        {
        
        }
	}
}
