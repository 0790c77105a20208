/*
 * Lists an appointment's attachments and lets the user add them by file dialog or by dropping
 * files or text, or remove them. Setting Appointment picks the header style and fills the list.
 * Every add or remove edits appointment at once, raises AppointmentChanged for the Attachments
 * pane and then rebuilds the list from appointment.Attachments. Each row keeps its Attachment in
 * Tag, which the remove and double-click handlers read back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Resources;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Infragistics.Win.UltraWinSchedule;

namespace SynoNor.Properties
{
	/// <summary>
	/// Summary description for AppointmentAttachments.
	/// </summary>
	public class AppointmentAttachments : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinSchedule.Appointment appointment = null;
		private System.Collections.ArrayList items = new ArrayList();

		[Browsable(false)]
		public Infragistics.Win.UltraWinSchedule.Appointment Appointment
		{
			get {return appointment;}
			set 
			{
				appointment = value;
				SetAppointment();		
			}
		}

		private Properties.OnAppointmentChanged AppointmentChangedStorage;
		public event Properties.OnAppointmentChanged AppointmentChanged 
		{
			add    { AppointmentChangedStorage += value; }
			remove { AppointmentChangedStorage -= value; }
		}
		private System.Windows.Forms.ImageList imageList1;
		private Renrero.Shared.GlassButton btnAdd;
		private Renrero.Shared.GlassButton btnRemove;
		private System.Windows.Forms.ListView lstAttachments;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnStatus;
		private Header header1;
		private System.ComponentModel.IContainer components;


		public AppointmentAttachments()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppointmentAttachments));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnAdd = new Renrero.Shared.GlassButton();
			this.btnRemove = new Renrero.Shared.GlassButton();
			this.lstAttachments = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnStatus = new System.Windows.Forms.ColumnHeader();
			this.header1 = new SynoNor.Header();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAdd.ForeColor = System.Drawing.Color.FromArgb( (0),  (51),  (153));
			this.btnAdd.Location = new System.Drawing.Point(4, 460);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRemove.ForeColor = System.Drawing.Color.FromArgb( (0),  (51),  (153));
			this.btnRemove.Location = new System.Drawing.Point(90, 460);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 1;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lstAttachments
			// 
			this.lstAttachments.AllowDrop = true;
			this.lstAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnName,
																							 this.columnStatus});
			this.lstAttachments.FullRowSelect = true;
			this.lstAttachments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstAttachments.HideSelection = false;
			this.lstAttachments.LargeImageList = this.imageList1;
			this.lstAttachments.Location = new System.Drawing.Point(4, 54);
			this.lstAttachments.Name = "lstAttachments";
			this.lstAttachments.Size = new System.Drawing.Size(164, 402);
			this.lstAttachments.SmallImageList = this.imageList1;
			this.lstAttachments.TabIndex = 0;
			this.lstAttachments.View = System.Windows.Forms.View.Details;
			this.lstAttachments.Resize += new System.EventHandler(this.lstAttachments_Resize);
			this.lstAttachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstAttachments_DragDrop);
			this.lstAttachments.SelectedIndexChanged += new System.EventHandler(this.lstAttachments_SelectedIndexChanged);
			this.lstAttachments.DoubleClick += new System.EventHandler(this.lstAttachments_DoubleClick);
			this.lstAttachments.DragOver += new System.Windows.Forms.DragEventHandler(this.lstAttachments_DragOver);
			// 
			// columnName
			// 
			this.columnName.Text = "Attachment";
			this.columnName.Width = 117;
			// 
			// columnStatus
			// 
			this.columnStatus.Text = "St.";
			this.columnStatus.Width = 31;
			// 
			// header1
			// 
			this.header1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.header1.BackColor = System.Drawing.Color.FromArgb( (232),  (232),  (232));
			this.header1.Location = new System.Drawing.Point(0, 0);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(172, 48);
			this.header1.TabIndex = 6;
			this.header1.Type = SynoNor.Header.Types.Appointment;
			// 
			// AppointmentAttachments
			// 
			this.BackColor = System.Drawing.Color.FromArgb( (232),  (232),  (232));
			this.Controls.Add(this.header1);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.lstAttachments);
			this.Controls.Add(this.btnAdd);
			this.Name = "AppointmentAttachments";
			this.Size = new System.Drawing.Size(172, 488);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Files are accepted as copies, and text allows move, copy or link. Other formats leave
		/// the effect unchanged.
		/// </summary>
		private void lstAttachments_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if(e.Data.GetDataPresent(DataFormats.Text))
			{
				e.Effect = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link;
			}
		}

		/// <summary>
		/// The file and text branches are separate checks, so a drop offering both formats appends
		/// both and raises the event twice.
		/// </summary>
		private void lstAttachments_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);

				foreach(string name in filenames)
				{
					// Internet shortcut files, matched case-insensitively, attach the URL stored
					// under the InternetShortcut section rather than the shortcut file itself.
					if(name.ToLower().EndsWith(".url"))
					{
						DigeratiTech.Utilities.IniFile iniFile = new DigeratiTech.Utilities.IniFile(name);
						appointment.AppendAttachment(iniFile.IniReadValue( "InternetShortcut", "URL" ));
					}
					else
					{
						appointment.AppendAttachment(new Uri(name).AbsoluteUri);
					}
				}

				if (AppointmentChangedStorage != null)
					AppointmentChangedStorage(this, new AppointmentChangedEventArgs(appointment, Properties.Panes.Attachments));

				ShowAttachments();
			}
			if(e.Data.GetDataPresent(DataFormats.Text))
			{
				string name = (string)e.Data.GetData(DataFormats.Text);

				if(!name.ToLower().StartsWith("http://") && !name.ToLower().StartsWith("https://"))
					name = "http://" + name;

				appointment.AppendAttachment(name);

				if (AppointmentChangedStorage != null)
					AppointmentChangedStorage(this, new AppointmentChangedEventArgs(appointment, Properties.Panes.Attachments));


				ShowAttachments();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Multiselect = true;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				// Converts every chosen path to its absolute URI, as for a dropped file, and
				// appends them all in one call.
				string[] names = new string[dlg.FileNames.Length];

				int i = 0;

				foreach(string name in dlg.FileNames)
				{
					names[i] = new Uri(name).AbsoluteUri;
					i++;
				}

				appointment.AppendAttachments(names);

				if (AppointmentChangedStorage != null)
					AppointmentChangedStorage(this, new AppointmentChangedEventArgs(appointment, Properties.Panes.Attachments));


				ShowAttachments();
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// Removes each selected row's Attachment from the collection. The event is raised and
			// the list rebuilt even when nothing was selected.
			foreach(ListViewItem item in lstAttachments.SelectedItems)
			{
				appointment.Attachments.Remove((Attachment)item.Tag);
			}

			if (AppointmentChangedStorage != null)
				AppointmentChangedStorage(this, new AppointmentChangedEventArgs(appointment, Properties.Panes.Attachments));

			ShowAttachments();
		}

		private void lstAttachments_Resize(object sender, System.EventArgs e)
		{
			// Keeps the name column filling the list beside the 31-pixel status column. A
			// 164-pixel list gives a 130-pixel name column.
			this.columnName.Width = this.lstAttachments.Width - 34;
		}

		private void lstAttachments_DoubleClick(object sender, System.EventArgs e)
		{
			foreach(ListViewItem item in lstAttachments.SelectedItems)
			{
				try
				{
					// Opens the attachment's File value through the shell. Failures are swallowed
					// so one bad entry does not stop the remaining selected ones.
					Process.Start(((Attachment)item.Tag).File.ToString());
				}
				catch {}
			}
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

			// ShowAttachments reads appointment.Attachments, so with no appointment the list is
			// left as it was.
			if (appointment == null)
				return;

			ShowAttachments();		
		}

		private void ShowAttachments()
		{
			// Rebuilds the list from scratch so the rows mirror the collection. The status column
			// always shows "...", and the icon is image 0 for files and 1 otherwise.
			lstAttachments.Items.Clear();

			foreach(Attachment attach in appointment.Attachments)
			{
				ListViewItem item = new ListViewItem(new string[] {attach.FileName, "..."});
				item.Tag = attach;

				if (attach.File.IsFile) item.ImageIndex = 0; else	item.ImageIndex = 1;
				
				lstAttachments.Items.Add(item);
			}
		}

		private void lstAttachments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
	}
}
