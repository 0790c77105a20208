/*
 * Provides a date field that pairs a spin-style DateTimePicker with a calendar image that opens a
 * DatePickerDropdown window. Clicking the image copies the current value into the dropdown, places
 * it next to the control and shows it. The dropdown's ValueChanged and Deactivate events copy its
 * SelectedDate back into the inner picker. Every change to the inner picker, whether typed or
 * coming from the dropdown, is re-raised as this control's ValueChanged with the control as
 * sender. ReadOnly disables the inner picker and keeps the dropdown from opening.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrero.Shared.TimePicker
{
	/// <summary>
	/// A date field with a calendar button that opens a date selector.
	/// </summary>
	public class DatePicker : System.Windows.Forms.UserControl
	{
		private DatePickerDropdown dateSelector;
		private bool readOnly;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.PictureBox calendar;

		private System.ComponentModel.IContainer components = null;

		[Category("Behavior")]
		[Description("If the timepicker can be edited")]
		[Browsable(true)]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
				// The calendar click handler checks readOnly on its own, because disabling the
				// picker does not stop the image from being clicked.
				dateTimePicker.Enabled = !value;
			}
		}

		[Description("The date of the date picker object when it is instantiated")]
		[DefaultValue(typeof(DateTime), "08/04/1968")]
		[AmbientValue(typeof(DateTime), "08/04/1968")]
		[Browsable(true)]
		[Category("Behavior")]
		public DateTime Value
		{
			get
			{
				return dateTimePicker.Value;
			}
			set
			{
				dateTimePicker.Value = value;
			}
		}

		[Browsable(true)]
		public event EventHandler ValueChanged;

		public DatePicker()
		{
			InitializeComponent();
			dateSelector = new DatePickerDropdown();
			dateSelector.Deactivate += new EventHandler(SelectorDeactivate);
			dateSelector.ValueChanged += new EventHandler(PopupValueChanged);
			Value = new DateTime(1968, 4, 8, 10, 35, 0);
			ReadOnly = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			// The dropdown is not added to components, so it has to be disposed here separately.
			if( disposing && dateSelector != null )
			{
				dateSelector.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DatePicker));
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.calendar = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// dateTimePicker
			// 
			this.dateTimePicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.dateTimePicker.CustomFormat = "";
			this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker.Location = new System.Drawing.Point(1, 2);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.ShowUpDown = true;
			this.dateTimePicker.Size = new System.Drawing.Size(92, 20);
			this.dateTimePicker.TabIndex = 0;
			this.dateTimePicker.Value = new System.DateTime(1968, 4, 8, 10, 35, 0, 0);
			this.dateTimePicker.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// calendar
			// 
			this.calendar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.calendar.Image = ((System.Drawing.Image)(resources.GetObject("calendar.Image")));
			this.calendar.Location = new System.Drawing.Point(102, 2);
			this.calendar.Name = "calendar";
			this.calendar.Size = new System.Drawing.Size(24, 19);
			this.calendar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.calendar.TabIndex = 1;
			this.calendar.TabStop = false;
			this.calendar.Click += new System.EventHandler(this.OnCalendarClick);
			// 
			// DatePicker
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Controls.Add(this.calendar);
			this.Controls.Add(this.dateTimePicker);
			this.Name = "DatePicker";
			this.Size = new System.Drawing.Size(128, 22);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Places the selector below the control, or above it when there is no room, and keeps it on the screen.
		/// </summary>
		private Point CalculateLocation(Size sizeOfForm)
		{
			// PointToScreen takes client coordinates, so converting Location and then subtracting
			// it gives the control's own top-left corner on screen; adding Height places the
			// selector just below the control.
			Point location = this.PointToScreen(this.Location);
			location = new Point(location.X - this.Location.X, location.Y + this.Height - this.Location.Y);

			// Example: the bottom edge is at screen y 722, the selector is 200 high and the
			// working area is 768 high. Since 922 exceeds 768, the selector moves to 722 - 22 -
			// 200 = 500, directly above the control.
			if (location.Y + sizeOfForm.Height > Screen.PrimaryScreen.WorkingArea.Height)
				location = new Point(location.X, location.Y - this.Height - sizeOfForm.Height);

			if (location.X < 0)
				location = new Point(0, location.Y);
			else if (location.X + sizeOfForm.Width > Screen.PrimaryScreen.WorkingArea.Width)
				location = new Point(Screen.PrimaryScreen.WorkingArea.Width - sizeOfForm.Width, location.Y);

			return location;
		}

		private void OnCalendarClick(object sender, EventArgs e)
		{
			if (readOnly)
				return;

			dateSelector.SelectedDate = dateTimePicker.Value;
			dateSelector.Location = CalculateLocation(dateSelector.Size);
			dateSelector.Show();
			dateSelector.BringToFront();
		}

		private void SelectorDeactivate(object sender, EventArgs e)
		{
			dateTimePicker.Value = dateSelector.SelectedDate;
		}

		private void PopupValueChanged(object sender, EventArgs e)
		{
			dateTimePicker.Value = dateSelector.SelectedDate;
		}

		public override string ToString()
		{
			return dateTimePicker.Value.ToString();
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			EventHandler handler = ValueChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
