/*
 * Shows a borderless, topmost popup that lists an appointment's attachments, one 18-pixel row
 * each, and closes as soon as it loses focus. The constructor builds the rows after
 * InitializeComponent. Paint then widens the form to fit the recorded widest text. Clicking a row
 * passes its text to Process.Start and closes the popup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Appointments;

namespace Renrero.Shared.CalendarAgent.Appointments
{
	public class AttachmentList : System.Windows.Forms.Form
	{
		private Renrero.Shared.CalendarBeans.Appointments.Attachments attachments;
		private System.ComponentModel.Container components = null;
		private string maxString;  
		private int maxLength=0;

		public AttachmentList(Renrero.Shared.CalendarBeans.Appointments.Attachments _attachments)
		{
			InitializeComponent();

			attachments = _attachments;
			CreateList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(160, 56);
			this.DockPadding.All = 3;
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "AttachmentList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "AttachmentList";
			this.TopMost = true;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.AttachmentList_Paint);
			this.Leave += new System.EventHandler(this.AttachmentList_Leave);
			this.Deactivate += new System.EventHandler(this.AttachmentList_Deactivate);

		}

		/// <summary>
		/// Losing focus by either Leave or Deactivate dismisses the popup, so it behaves like a
		/// dropdown.
		/// </summary>
		private void AttachmentList_Leave(object sender, EventArgs e)
		{
			this.Close();
		}
	
		private void AttachmentList_Deactivate(object sender, EventArgs e)
		{
			this.Close();
		}

		private void OnFileClick(object sender,EventArgs e)
		{
			try
			{
				// Any failure to open the target is swallowed, and the popup closes either way.
				System.Diagnostics.Process.Start(((Label)sender).Text);
			}
			catch
			{

			}
	
			this.Close();

		}

		private void OnLinkClick(object sender,LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
			}
			catch
			{

			}
	
			this.Close();
		}

		private void OnMouseEnter(object sender,EventArgs e)
		{
			((Control)sender).BackColor = SystemColors.Highlight;
		}
	
		private void OnMouseLeave(object sender,EventArgs e)
		{
			((Control)sender).BackColor = this.BackColor;
		}


		private void AttachmentList_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// maxLength stays 0 for an empty list, which keeps the 160-pixel designer width; the
			// border is drawn inset by one pixel.
			if(maxLength > 0)
				this.Width = (int)e.Graphics.MeasureString(maxString,this.Font).Width;	

			e.Graphics.DrawRectangle(Pens.Black,1,1,this.Width-2,this.Height-2);
		}
				

		private void CreateList()
		{
			// Each row is 18 pixels, so 5 attachments give 90, while 12 would give 216 and are
			// capped at 192; AutoScroll lets the remaining rows scroll into view.
			this.Height = ((attachments.Count*18) > 192) ? (192) : (attachments.Count*18);
			Control aControl = null;
	
			foreach(Attachment anAttachment in attachments)
			{
				// File entries become plain Labels handled through Click; other entries become
				// LinkLabels handled through LinkClicked.
				if(anAttachment.File.IsFile)
				{
					aControl = new Label();
					aControl.Click +=new EventHandler(this.OnFileClick);
					((Label)aControl).TextAlign = ContentAlignment.MiddleLeft;
					((Label)aControl).AutoSize = true;

					// maxString is the text Paint measures to set the form width.
					if(anAttachment.FileName.Length > maxLength)
					{
						maxLength = anAttachment.File.AbsolutePath.Length;
						maxString = anAttachment.File.AbsolutePath;
					}
				}
				else
				{
					aControl = new LinkLabel();
					((LinkLabel)aControl).LinkClicked +=new LinkLabelLinkClickedEventHandler(this.OnLinkClick);
					((LinkLabel)aControl).TextAlign = ContentAlignment.MiddleLeft;
					((LinkLabel)aControl).AutoSize = true;

					string linkText = anAttachment.File.ToString();
					if(linkText.Length > maxLength)
					{
						maxLength = linkText.Length;
						maxString = linkText;
					}

				}
			

				// The visible text is also what the click handlers pass to Process.Start, so it
				// has to be something the shell can open.
				aControl.Text = anAttachment.File.ToString();
				// Width is still the designer's 160 here because Paint has not run yet; top
				// docking stretches each row across the form.
				aControl.Size = new Size(this.Width,18);
				aControl.Dock = DockStyle.Top;
				aControl.MouseEnter += new EventHandler(this.OnMouseEnter);
				aControl.MouseLeave += new EventHandler(this.OnMouseLeave);

				ToolTip aToolTip = new ToolTip();
				aToolTip.SetToolTip(aControl,anAttachment.File.ToString());
				this.Controls.Add(aControl);
			}
		}
	}
}
