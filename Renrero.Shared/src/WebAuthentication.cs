/*
 * A modal dialog that asks for a user name and password and returns them as an AuthorizeInfo. The
 * Open overloads build the dialog, show it modally, owned by parentForm when one is given, and
 * return the typed credentials when the result is OK. Any other result yields an AuthorizeInfo
 * with Cancel set and empty strings. The two-argument constructor sizes the calendar label to fit
 * the given text and grows the form to match.
 */
using System;
using Renrero.Shared;

namespace Renrero.Shared
{
	/// <summary>
	/// Summary description for WebAuthentication.
	/// </summary>
	public class WebAuthentication : System.Windows.Forms.Form
	{
		private bool cancelled = false;
		public static AuthorizeInfo Open()
		{
			// With no parent, the dialog is shown unowned, with an empty user name and calendar
			// name.
			return Open(null);
		}
		public static AuthorizeInfo Open(System.Windows.Forms.Control parentForm)
		{
			return Open(parentForm, "", "");
		}
		public static AuthorizeInfo Open(System.Windows.Forms.Control parentForm, string username, string calendarName)
		{
			WebAuthentication dialog=new WebAuthentication(username, calendarName);
			if(parentForm != null)
			{
				// OK is produced by the ok button's DialogResult; the Cancel button and the
				// window's close box both give other results.
				if(dialog.ShowDialog(parentForm) == System.Windows.Forms.DialogResult.OK)
					return new AuthorizeInfo(dialog.Username, dialog.Password);
			}
			else
			{
				if(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					return new AuthorizeInfo(dialog.Username, dialog.Password);
			}
			// Reached for every result other than OK.
			return new AuthorizeInfo(true);
		}
		
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private TextBox user;
		private TextBox pass;
		private GlassButton ok;
		private GlassButton cancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label calName;
		private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WebAuthentication()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public WebAuthentication(string username, string calendarName) : this()
		{
			user.Text = username;
			calName.Text = calendarName;

			// Calculate the required height
			System.Drawing.Font fnt = calName.Font;
			// The width is fixed at the label's width and the height is allowed up to 5000, so the
			// measurement wraps text onto as many lines as it needs.
			System.Drawing.SizeF size = new System.Drawing.SizeF(calName.Width, 5000);
			// The measuring surface comes from the label's own window handle and is disposed as
			// soon as the measurement is done.
			System.Drawing.Graphics gph = System.Drawing.Graphics.FromHwnd(calName.Handle);
			System.Drawing.SizeF req = gph.MeasureString(calendarName, fnt, size);
			gph.Dispose();

			calName.Height = (int)req.Height;
			// The fields, their labels and the button panel are anchored to the bottom, so growing
			// the form moves them down below the label. For example, a measured height of 28 with
			// the label at Y 24 gives a height of 24 + 28 + 160 = 212.
			this.Height = (calName.Location.Y + calName.Height + 160);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebAuthentication));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.user = new Renrero.Shared.TextBox();
			this.pass = new Renrero.Shared.TextBox();
			this.ok = new Renrero.Shared.GlassButton();
			this.cancel = new Renrero.Shared.GlassButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.calName = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(80, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(266, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Authentication is required ";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(101, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "User name:";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(101, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Password:";
			// 
			// user
			// 
			this.user.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.user.BackColor = System.Drawing.Color.White;
			this.user.Location = new System.Drawing.Point(189, 72);
			this.user.Name = "user";
			this.user.Size = new System.Drawing.Size(136, 20);
			this.user.TabIndex = 0;
			this.user.Text = "";
			// 
			// pass
			// 
			this.pass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pass.BackColor = System.Drawing.Color.White;
			this.pass.Location = new System.Drawing.Point(189, 104);
			this.pass.Name = "pass";
			this.pass.PasswordChar = '*';
			this.pass.Size = new System.Drawing.Size(136, 20);
			this.pass.TabIndex = 1;
			this.pass.Text = "";
			// 
			// ok
			// 
			this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ok.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.ok.Location = new System.Drawing.Point(200, 8);
			this.ok.Name = "ok";
			this.ok.TabIndex = 2;
			this.ok.Text = "OK";
			// 
			// cancel
			// 
			this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cancel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.cancel.Location = new System.Drawing.Point(288, 8);
			this.cancel.Name = "cancel";
			this.cancel.TabIndex = 3;
			this.cancel.Text = "Cancel";
			this.cancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.cancel,
																				 this.ok});
			this.panel1.Location = new System.Drawing.Point(-8, 144);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 48);
			this.panel1.TabIndex = 4;
			// 
			// calName
			// 
			this.calName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.calName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.calName.Location = new System.Drawing.Point(96, 24);
			this.calName.Name = "calName";
			this.calName.Size = new System.Drawing.Size(256, 40);
			this.calName.TabIndex = 5;
			this.calName.Text = "Calendar: http://calendar.example/attach.php?file=calendar.ics";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 59);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// WebAuthentication
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.ClientSize = new System.Drawing.Size(362, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox1,
																		  this.calName,
																		  this.panel1,
																		  this.pass,
																		  this.user,
																		  this.label3,
																		  this.label2,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WebAuthentication";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Authentication Required";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnCancel(object sender, System.EventArgs e)
		{
			cancelled = true;
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		public string Username
		{
			// Read straight from the text box, so the value is whatever was typed when the dialog
			// closed.
			get { return user.Text; }
		}
		public string Password
		{
			get { return pass.Text; }
		}
	}

	///<summary>
	/// Allows the exchange of authentication information with WebAuthentication.
	///</summary>
	public class AuthorizeInfo
	{
		/// <summary>
		/// These credentials are returned by WebAuthentication.Open; Cancel tells the caller
		/// whether the dialog ended without OK.
		/// </summary>
		private string userid;
		private string password;
		private bool cancel;

		public string Userid
		{
			get
			{
				return(userid);
			}
			set
			{
				userid = value;
			}
		}

		public string Password
		{
			get
			{
				return(password);
			}
			set
			{
				password = value;
			}
		}

		public bool Cancel
		{
			get
			{
				return(cancel);
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Empty credentials with Cancel false.
		/// </summary>
		public AuthorizeInfo()
			: this(String.Empty, String.Empty)
		{
		}

		/// <summary>
		/// Empty credentials, with Cancel taken from the argument; Open passes true.
		/// </summary>
		public AuthorizeInfo (bool _cancel)
			: this(String.Empty, String.Empty)
		{
			cancel = _cancel;
		}

		public AuthorizeInfo(string _userid, string _password)
		{
			userid = _userid;
			password = _password;
			// Any instance built from credentials counts as not cancelled.
			cancel = false;
		}

	}
}
