/*
 * Shows a fixed, top-most dialog asking whether calendar files should open with this program by
 * default. The buttons' DialogResult values return Yes or No to the caller, with Enter mapped to
 * Yes and Escape to No. Either button also records the "don't ask again" choice in the shared
 * preferences before the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;

namespace SynoNor
{
	/// <summary>
	/// Summary description for DefaultCalendarQuestion.
	/// </summary>
	public class DefaultCalendarQuestion : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel;
		private Renrero.Shared.GlassButton btnNo;
		private Renrero.Shared.GlassButton btnYes;
		private System.Windows.Forms.CheckBox cbDontAskAgain;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DefaultCalendarQuestion()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DefaultCalendarQuestion));
			this.label = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel = new System.Windows.Forms.Panel();
			this.btnNo = new Renrero.Shared.GlassButton();
			this.btnYes = new Renrero.Shared.GlassButton();
			this.cbDontAskAgain = new System.Windows.Forms.CheckBox();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label.Location = new System.Drawing.Point(72, 16);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(296, 40);
			this.label.TabIndex = 0;
			this.label.Text = "eventSherpa is not currently the default program for opening calendar files. Woul" +
				"d you like eventSherpa to automatically open calendar files?";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 64);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// panel
			// 
			this.panel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel.Controls.Add(this.btnNo);
			this.panel.Controls.Add(this.btnYes);
			this.panel.Controls.Add(this.cbDontAskAgain);
			this.panel.Location = new System.Drawing.Point(-2, 89);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(418, 56);
			this.panel.TabIndex = 41;
			// 
			// btnNo
			// 
			this.btnNo.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnNo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.btnNo.Location = new System.Drawing.Point(288, 8);
			this.btnNo.Name = "btnNo";
			this.btnNo.TabIndex = 1;
			this.btnNo.Text = "No";
			this.btnNo.Click += new System.EventHandler(this.OnButtonPress);
			// 
			// btnYes
			// 
			this.btnYes.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnYes.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(153)));
			this.btnYes.Location = new System.Drawing.Point(202, 8);
			this.btnYes.Name = "btnYes";
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "Yes";
			this.btnYes.Click += new System.EventHandler(this.OnButtonPress);
			// 
			// cbDontAskAgain
			// 
			this.cbDontAskAgain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.cbDontAskAgain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbDontAskAgain.Location = new System.Drawing.Point(24, 8);
			this.cbDontAskAgain.Name = "cbDontAskAgain";
			this.cbDontAskAgain.Size = new System.Drawing.Size(120, 24);
			this.cbDontAskAgain.TabIndex = 42;
			this.cbDontAskAgain.Text = "Don\'t ask me again";
			// 
			// DefaultCalendarQuestion
			// 
			this.AcceptButton = this.btnYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.CancelButton = this.btnNo;
			this.ClientSize = new System.Drawing.Size(378, 131);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefaultCalendarQuestion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "eventSherpa";
			this.TopMost = true;
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both buttons share this handler, so the preference is saved whichever answer is given.
		/// The caller reads the answer from DialogResult, not from this handler.
		/// </summary>
		private void OnButtonPress(object sender, System.EventArgs e)
		{
			if (cbDontAskAgain.Checked) 
			{
				Preferences.Instance.AskDefault = false;
				Preferences.Instance.Save();
			}
			this.Close();
		}
	}
}
