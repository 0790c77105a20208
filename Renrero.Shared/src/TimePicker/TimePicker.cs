/*
 * A user control that pairs an up-down DateTimePicker showing only hours and minutes with a small
 * clock face drawn at its right edge. Clicking the control's clock area opens a TimePickerDropdown
 * positioned just below the control, or above it when there is no room below. When the dropdown
 * reports a change or loses activation, the chosen time is written back into the DateTimePicker.
 * That DateTimePicker is the single store of the current time. Every value is held on one fixed
 * calendar date, so only the time of day matters. Its ValueChanged event, as well as resizing,
 * triggers a repaint of the clock hands and raises this control's own ValueChanged event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Design;
using System.Windows.Forms;

namespace Renrero.Shared.TimePicker
{
	public class TimePicker : System.Windows.Forms.UserControl
	{
		//Individual Hours position points
		readonly static int[] hX = new int[] {10,13,15,16,15,13,10,7,5,4,5,7 };
		/// <summary>
		/// Tip positions of the hour hand for hours 0 to 11, relative to the clock image's left
		/// edge. Index 0 is (10,4), straight above the centre at (10,10), and the positions go
		/// clockwise from there.
		/// </summary>
		readonly static int[] hY = new int[] {4,5,7,10,13,15,16,15,13,10,7,5 };

		//Individual Minutes position points
		readonly static int[] mX = new int[] { 10, 15, 18, 19, 18, 15, 10, 5, 2, 1, 2, 5 }; 
		/// <summary>
		/// Tip positions of the minute hand in five-minute steps, on a longer radius around the
		/// same centre (10,10). Index 0 is (10,1) at twelve o'clock.
		/// </summary>
		readonly static int[] mY = new int[] { 1, 2, 5, 10, 15, 18, 19, 18, 15, 10, 5, 2 };

		#region Private fields
		TimePickerDropdown timeSelector;
		private bool readOnly;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.ImageList imageList;
		#endregion

		public TimePicker()
		{
			InitializeComponent();
			// The dropdown must exist before ButtonColor and SelectedColor are set below, because
			// those properties only forward to it.
			timeSelector = new TimePickerDropdown();
			timeSelector.Deactivate += new EventHandler(this.SelectorDeactivate);
			timeSelector.ValueChanged += new EventHandler(this.PopupValueChanged);
			this.ButtonColor = System.Drawing.Color.White;
			this.SelectedColor = System.Drawing.Color.FromArgb(102, 153, 204);
			TimeSpan currentTime = DateTime.Now.TimeOfDay;
			// Seconds are dropped, so the starting value is the current time truncated to the
			// minute.
			this.Value = new TimeSpan(currentTime.Hours, currentTime.Minutes, 0);
			this.ReadOnly = false;

		}

		#region Designer properties
		[
		BrowsableAttribute(true),
		DefaultValue(false),
		AmbientValue(false),
		DescriptionAttribute("If the timepicker can be edited"),
		CategoryAttribute("Behavior")
		]
		public bool ReadOnly
		{
			get { return readOnly; }
			set 
			{
				readOnly = value; 
				// Disabling the DateTimePicker blocks typing and the up-down buttons. OnClockClick
				// checks the same flag to block the dropdown.
				dateTimePicker.Enabled = !value; 
			}
		}

		[
		BrowsableAttribute(true),
		DefaultValue(typeof(TimeSpan), "10:35"),
		AmbientValue(typeof(TimeSpan), "10:35"),
		DescriptionAttribute("The time of the time picker object when it is instantiated"),
		CategoryAttribute("Behavior")
		]
		public TimeSpan Value
		{
			get
			{
				return dateTimePicker.Value.TimeOfDay;
			}
			set
			{
				// The date part is an arbitrary constant and only hours and minutes are kept. For
				// example, 14:37:45 is stored as 14:37:00.
				dateTimePicker.Value = new DateTime(1968, 4, 8, value.Hours, value.Minutes, 0);
			}
		}

		[
		BrowsableAttribute(true),
		DefaultValue(typeof(Color), "System.Drawing.SystemColors.Control"),
		AmbientValue(typeof(Color), "System.Drawing.SystemColors.Control"),
		DescriptionAttribute("The color of the button when it is not selected"),
		CategoryAttribute("Appearance")
		]
		public Color ButtonColor
		{
			get
			{
				return timeSelector.ButtonColor;
			}
			set
			{
				timeSelector.ButtonColor = value;
			}
		}

		[
		BrowsableAttribute(true),
		DefaultValue(typeof(Color), "Color.White"),
		DescriptionAttribute("The color of the button when it is selected"),
		CategoryAttribute("Appearance")
		]
		public Color SelectedColor
		{
			get
			{
				return timeSelector.SelectedColor;
			}
			set
			{
				timeSelector.SelectedColor = value;
			}
		}

		#endregion

		#region IComponent Stuff

        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Component Designer generated code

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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimePicker));
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// dateTimePicker
			// 
			this.dateTimePicker.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.dateTimePicker.CustomFormat = "h:mm tt";
			this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker.Location = new System.Drawing.Point(1, 2);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.ShowUpDown = true;
			this.dateTimePicker.Size = new System.Drawing.Size(92, 20);
			this.dateTimePicker.TabIndex = 0;
			this.dateTimePicker.Value = new System.DateTime(1968, 4, 8, 10, 35, 0, 0);
			this.dateTimePicker.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(22, 22);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// TimePicker
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Controls.Add(this.dateTimePicker);
			this.Name = "TimePicker";
			this.Size = new System.Drawing.Size(128, 22);
			this.Click += new System.EventHandler(this.OnClockClick);
			this.SizeChanged += new System.EventHandler(this.OnValueChanged);
			this.ResumeLayout(false);

		}

		#endregion

		#region Private

		System.Drawing.Point CalculateLocation( Size sizeOfForm )
		{
			// Location is in parent coordinates but is converted as if it were client coordinates.
			// Subtracting it again below therefore leaves the screen position of this control's
			// own top-left corner.
			Point locationOnScreen = this.PointToScreen( this.Location );

			// Default to showing the popup window's top left corner at the
			// panel's bottom left corner
			Point popupLocation = new Point( 
				locationOnScreen.X - this.Location.X + 0,
				locationOnScreen.Y - this.Location.Y + this.Height );
			// if the window goes off the bottom of the screen, put
			// the bottom left corner of the popup at the panel's top left
			if( popupLocation.Y + sizeOfForm.Height
				> Screen.PrimaryScreen.WorkingArea.Height )
			{
				// Flips the popup above the control by moving it up by the control's height plus
				// its own height. Only the primary screen's working area is consulted.
				popupLocation = new Point( 
					popupLocation.X,
					popupLocation.Y - this.Height - sizeOfForm.Height );
			}
			// if the left edge is off the screen, then
			// just put it in the left corner
			if( popupLocation.X < 0 )
			{
				// When the popup would start left of the screen, it is pinned to x = 0.
				popupLocation = new Point( 0, popupLocation.Y );
			}
				// If the right edge goes off the screen, then move back into
				// that screen as far as possible
			else if( popupLocation.X + sizeOfForm.Width
				> Screen.PrimaryScreen.WorkingArea.Width )
			{
				// When the popup's right edge would run past the working area, the popup is
				// shifted left so that its right edge meets the screen edge.
				popupLocation = new Point( 
					Screen.PrimaryScreen.WorkingArea.Width - sizeOfForm.Width,
					popupLocation.Y );
			}						
			return popupLocation;
		}

		private void OnClockClick( object sender, EventArgs e )
		{
			if (readOnly)
				return;
			// The dropdown is seeded with the current time before it is shown, so it opens on the
			// displayed value.
			timeSelector.SelectedTime = dateTimePicker.Value.TimeOfDay;
			timeSelector.Location = CalculateLocation( timeSelector.Size );
			timeSelector.Show();
			timeSelector.BringToFront();
		}

		private void SelectorDeactivate( object sender, EventArgs e )
		{
			TimeSpan selectorTime = timeSelector.SelectedTime;
			// The dropdown's time is written back on the same fixed date with seconds cleared.
			// ValueChanged is then raised directly, even when the time did not change.
			dateTimePicker.Value = new DateTime(1968, 4, 8, selectorTime.Hours, selectorTime.Minutes, 0);
			FireEvents();
		}

		protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
		{
			// Adding 2 before dividing rounds to the nearest five-minute mark, with 58 or 59
			// minutes wrapping to 0 (the twelve position). For example, 37 minutes gives 39 / 5 =
			// 7, and 58 gives 60 % 60 = 0.
			int fiveMinuteInterval = ((dateTimePicker.Value.TimeOfDay.Minutes + 2) % 60) / 5; //Find out the minute interval between 0 and 11 (0 representing 12)
			// 24-hour hours fold onto the 12-position dial, so 14 maps to 2.
			int hour = dateTimePicker.Value.TimeOfDay.Hours % 12;
			// Places the clock image 26 pixels in from the right edge. A width of 128 puts it at x
			// = 102, and the hand coordinates are shifted by the same amount.
			int offset = Width - 26;
			e.Graphics.DrawImageUnscaled(imageList.Images[0], offset, 0);

			//Position of 1st line
			e.Graphics.DrawLine(Pens.Red, offset + 10, 10, offset + hX[hour], hY[hour]);

			//Position of 2nd line
			e.Graphics.DrawLine(Pens.Red, offset + 10, 10, offset + mX[fiveMinuteInterval], mY[fiveMinuteInterval]);
			base.OnPaint(e);
		}

		private void OnValueChanged( object sender, EventArgs e)
		{
			// Repaints so the clock hands follow the new time. Because this handler is also
			// attached to SizeChanged, a resize moves the clock too and raises ValueChanged.
			Invalidate(false);
			FireEvents();
		}

		private void PopupValueChanged( object sender, EventArgs e )
		{
			TimeSpan selectorTime = timeSelector.SelectedTime;
			// Only updates the DateTimePicker. That control's own ValueChanged then routes through
			// OnValueChanged to repaint and notify listeners.
			dateTimePicker.Value = new DateTime(1968, 4, 8, selectorTime.Hours, selectorTime.Minutes, 0);
		}

		public override string ToString()
		{
			// Gives only the time of day, for example 10:35:00, because the date part is always
			// the same fixed constant.
			return dateTimePicker.Value.TimeOfDay.ToString();
		}

		#endregion

		#region Delegates

		[BrowsableAttribute(true)]
		public event System.EventHandler ValueChanged;

		private void FireEvents()
		{
			if(ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}

		#endregion
	}
}
