/*
 * Builds an invitation dialog for an appointment. The subject and message start from the
 * appointment's subject and start time, and the sender line stays empty until SetFromField is
 * called. Once the form closes, the caller reads the edited text through Subject and Message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;

namespace SynoNor.Properties
{
	/// <summary>
	/// The invitation e-mail sent to an event's invitees: from whom, the subject (the event's, by default)
	/// and a message, edited before Send.
	/// </summary>
	public class Evite : Form
	{
		private Label from;
		private TextBox subject;
		private TextBox message;

		public string Subject
		{
			get { return subject.Text; }
		}

		public string Message
		{
			get { return message.Text; }
		}

		public Evite(Appointment appointment)
		{
			Dialogs.Dialog.Setup(this, "Send Invitation", 360, 250);

			from = new Label();
			from.Bounds = new Rectangle(12, 10, 336, 20);
			subject = new TextBox();
			subject.Name = "subject";
			subject.Bounds = new Rectangle(12, 34, 336, 20);
			subject.Text = appointment.Subject;
			message = new TextBox();
			message.Name = "message";
			message.Multiline = true;
			message.Bounds = new Rectangle(12, 60, 336, 150);
			message.Text = "You are invited to " + appointment.Subject + " on " + appointment.StartDateTime.ToString("f") + ".";

			Controls.AddRange(new Control[] { from, subject, message });
			// The buttons start at 218, just under the message box, which ends at 60 + 150 = 210.
			Dialogs.Dialog.AddButtons(this, 218);
			// With no accept button on the form, Enter typed in the multiline message starts a new
			// line instead of pressing a default button.
			AcceptButton = null;
		}

		public void SetFromField(string address)
		{
			from.Text = "From: " + address;
		}
	}
}
