/*
 * A user control that shows one contact's first name, last name and displayed email in three text
 * boxes, filled from the ContactGroupItem assigned to it. Assigning ContactGroupItem calls
 * ShowContact, which loads the boxes, makes them read-only with a grey background for an
 * ImportedContact, and clears the Changed flag. While a contact is loaded, any edit that differs
 * from the stored contact sets Changed and raises DisplayNameChanged with the recomputed name.
 * Leaving the email box checks the address and whether another undeleted contact already uses it,
 * then raises ContactEditorEmailLeave with BadEmail or ExistingEmail.
 */
namespace Renrero.Shared.CalendarAgent.Contacts
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Renrero.Shared.Controls;
	using Renrero.Shared.CalendarBeans;
	using Renrero.Shared.Diagnostics;
	using Renrero.Shared.CalendarBeans.Contacts;

	/// <summary>
	/// Summary description for ContactEditor.
	/// </summary>
	public class ContactEditor : Editor
	{
		private ContactGroupItem contactGroupItem;
		private bool changed = false;
		public event OnDisplayNameChanged DisplayNameChanged;
		private Label lblFName;
		private Label lblLName;
		private TextBox tbFName;
		private TextBox tbLName;
		private TextBox tbEmailAddress;
		private Label lblEmail;
		public event OnContactEditorEmailLeave ContactEditorEmailLeave;
		/// <summary>
		/// Joins first and last name with a space when either is non-empty, so "Ann" and "" give
		/// "Ann " with a trailing space; when both are empty it falls back to the email text.
		/// </summary>
		private string DisplayName
		{		
			get
			{				
				if (FirstName != "" || LastName != "")
					return FirstName + " " + LastName;
				else
					return Email;			
			}
		}
	
		public ContactGroupItem ContactGroupItem
		{
			set
			{
				// Assigning null clears all three boxes and leaves them editable.
				contactGroupItem = value; 
				ShowContact();
			}
			get
			{
				return contactGroupItem;
			}
		}

		public bool Changed
		{
			set{changed = value;}
			get{return changed;}
		}
		public string FirstName
		{
			get
			{
				return tbFName.Text;
			}
		}
		public string LastName
		{
			get
			{
				return tbLName.Text;
			}
		}
		public string Email
		{
			get
			{
				return tbEmailAddress.Text;
			}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ContactEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void ShowContact()
		{
			if(contactGroupItem==null)
			{
				tbFName.Text="";
				tbLName.Text="";
				tbEmailAddress.Text="";
				FieldsEditable();
			}
			else
			{
				// Setting Text fires the TextChanged handlers, but contactGroupItem is already
				// assigned, so each handler compares equal values and raises nothing.
				tbFName.Text=contactGroupItem.Contact.FirstName;
				tbLName.Text=contactGroupItem.Contact.LastName;
				tbEmailAddress.Text=contactGroupItem.Contact.DisplayedEmail;
				if (contactGroupItem.Contact is ImportedContact)
					FieldsUneditable();
				else
					FieldsEditable();
			}
			// Reset after the Text assignments so that loading a contact never leaves the editor
			// marked as changed.
			changed = false;
		}

		private void FieldsUneditable()
		{
			tbFName.ReadOnly=true; 
			tbLName.ReadOnly=true;
			tbEmailAddress.ReadOnly=true;
			// This grey is the same as the control's own background set in InitializeComponent, so
			// locked boxes blend in; editable boxes use 250,250,250.
			tbEmailAddress.BackColor=Color.FromArgb(232,232,232);
			tbFName.BackColor=Color.FromArgb(232,232,232);
			tbLName.BackColor=Color.FromArgb(232,232,232);
		}

		private void FieldsEditable()
		{
			tbFName.ReadOnly=false; 
			tbLName.ReadOnly=false;
			tbEmailAddress.ReadOnly=false;
			tbEmailAddress.BackColor=Color.FromArgb(250,250,250);
			tbFName.BackColor=Color.FromArgb(250,250,250);
			tbLName.BackColor=Color.FromArgb(250,250,250);
		}

		private void ContactStateChanged(object sender, ContactEditedEventArgs e)
		{
			Log.WriteLine(LogLevel.Debug, "Entered ContactStateChanged");
		}


		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.lblLName = new System.Windows.Forms.Label();
			this.tbLName = new System.Windows.Forms.TextBox();
			this.tbFName = new System.Windows.Forms.TextBox();
			this.lblFName = new System.Windows.Forms.Label();
			this.tbEmailAddress = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblLName
			// 
			this.lblLName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLName.Location = new System.Drawing.Point(8, 120);
			this.lblLName.Name = "lblLName";
			this.lblLName.Size = new System.Drawing.Size(72, 20);
			this.lblLName.TabIndex = 4;
			this.lblLName.Text = "Last Name:";
			// 
			// tbLName
			// 
			this.tbLName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbLName.Location = new System.Drawing.Point(8, 144);
			this.tbLName.Name = "tbLName";
			this.tbLName.Size = new System.Drawing.Size(175, 20);
			this.tbLName.TabIndex = 3;
			this.tbLName.Text = "";
			this.tbLName.TextChanged += new System.EventHandler(this.tbLName_TextChanged);
			// 
			// tbFName
			// 
			this.tbFName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbFName.Location = new System.Drawing.Point(8, 88);
			this.tbFName.Name = "tbFName";
			this.tbFName.Size = new System.Drawing.Size(175, 20);
			this.tbFName.TabIndex = 2;
			this.tbFName.Text = "";
			this.tbFName.TextChanged += new System.EventHandler(this.tbFName_TextChanged);
			// 
			// lblFName
			// 
			this.lblFName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFName.Location = new System.Drawing.Point(8, 64);
			this.lblFName.Name = "lblFName";
			this.lblFName.Size = new System.Drawing.Size(72, 20);
			this.lblFName.TabIndex = 1;
			this.lblFName.Text = "First Name:";
			// 
			// tbEmailAddress
			// 
			this.tbEmailAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbEmailAddress.Location = new System.Drawing.Point(8, 32);
			this.tbEmailAddress.Name = "tbEmailAddress";
			this.tbEmailAddress.Size = new System.Drawing.Size(175, 20);
			this.tbEmailAddress.TabIndex = 1;
			this.tbEmailAddress.Text = "";
			this.tbEmailAddress.TextChanged += new System.EventHandler(this.tbEmailAddress_TextChanged);
			this.tbEmailAddress.Leave += new System.EventHandler(this.tbEmailAddress_Leave);
			// 
			// lblEmail
			// 
			this.lblEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEmail.Location = new System.Drawing.Point(8, 8);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(40, 16);
			this.lblEmail.TabIndex = 2;
			this.lblEmail.Text = "Email:";
			// 
			// ContactEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Controls.Add(this.tbEmailAddress);
			this.Controls.Add(this.tbFName);
			this.Controls.Add(this.tbLName);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblFName);
			this.Controls.Add(this.lblLName);
			this.Name = "ContactEditor";
			this.Size = new System.Drawing.Size(191, 176);
			this.ResumeLayout(false);

		}
		#endregion

		private void tbFName_TextChanged(object sender, System.EventArgs e)
		{
			if(contactGroupItem==null)
				return;

			// The comparison is against the stored contact, not the previous text, so typing the
			// original value back does not clear changed; only ShowContact or an email leave
			// resets it.
			if(!contactGroupItem.Contact.FirstName.Equals(tbFName.Text))
			{
				changed=true;
				if(this.DisplayNameChanged!=null)
					DisplayNameChanged(this, new DisplayNameChangedEventArgs(DisplayName));
			}
		}

		private void tbLName_TextChanged(object sender, System.EventArgs e)
		{
			if(contactGroupItem==null)
				return;

			if(!contactGroupItem.Contact.LastName.Equals(tbLName.Text))
			{
				changed=true;
				if(this.DisplayNameChanged!=null)
					DisplayNameChanged(this, new DisplayNameChangedEventArgs(DisplayName));
			}
		}

		private void tbEmailAddress_TextChanged(object sender, System.EventArgs e)
		{
			if (contactGroupItem==null)
				return;

			// Email edits also raise DisplayNameChanged because DisplayName falls back to the
			// email when both names are empty.
			if(contactGroupItem.Contact.DisplayedEmail!=tbEmailAddress.Text)
			{
				changed=true;
				if(DisplayNameChanged!=null)
					DisplayNameChanged(this, new DisplayNameChangedEventArgs(DisplayName));
			}							
		}

		public enum BadItemState {BadEmail, ExistingEmail, None};

		private void tbEmailAddress_Leave(object sender, System.EventArgs e)
		{
			// Empty, whitespace-only or ContactEngine-rejected text counts as a bad email; the
			// event and the reset of changed happen only when a listener is attached and a contact
			// is loaded.
			if (tbEmailAddress.Text==null || tbEmailAddress.Text.Trim() =="" || !ContactEngine.ValidEmail(tbEmailAddress.Text))
			{
				if(ContactEditorEmailLeave!=null && ContactGroupItem!=null)
				{
					changed=false;
					ContactEditorEmailLeave(this, new ContactEditorEmailLeaveEventArgs(contactGroupItem, BadItemState.BadEmail));
				}
			}
			else
			{
				// Non-null here means the address belongs to another contact; that contact's text
				// travels in the event so a listener can pass it to ShowExistingContactMessage.
				String existing=OtherContactWithEmail();
				if (existing!=null)
				{
					changed=false;
					if(ContactEditorEmailLeave!=null)
						ContactEditorEmailLeave(this, new ContactEditorEmailLeaveEventArgs(contactGroupItem, BadItemState.ExistingEmail, existing));
				}
			}
		}

		public string OtherContactWithEmail()
		{
			Contact matched=ContactEngine.Instance.LookupContact(tbEmailAddress.Text);
			// A match whose displayed email equals the loaded contact's own is treated as the same
			// contact, so an unchanged address is not reported as a conflict; deleted matches are
			// ignored too.
			if (matched != null && this.ContactGroupItem!=null && this.ContactGroupItem.Contact!=null &&  !matched.Deleted && matched.DisplayedEmail!=this.ContactGroupItem.Contact.DisplayedEmail)
				return matched.ToString();
			return null;
		}

		public void ShowExistingContactMessage(String contactString)
		{
			SMessageBox.Show("The email address " + tbEmailAddress.Text + " already belongs to " + contactString + " and cannot be added to this contact ");			
		}

		/// <summary>
		/// Nested in ContactEditor, so outside code refers to these as
		/// ContactEditor.OnDisplayNameChanged and ContactEditor.OnContactEditorEmailLeave.
		/// </summary>
		public delegate void OnDisplayNameChanged(object sender, DisplayNameChangedEventArgs e);
		public delegate void OnContactEditorEmailLeave(object sender, ContactEditorEmailLeaveEventArgs e);

	}
}
