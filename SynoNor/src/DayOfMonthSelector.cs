/*
 * A grid of 31 toggle-style check boxes lets the user pick days of the month, and the control
 * exposes that choice as an int array. Reads go through GetDays, which scans the boxes in day
 * order. Writes go through SetDays, which clears every box with InitDays and then checks each
 * requested day with SetDay. The haltmessaging flag is state shared by these methods: InitDays and
 * SetDay set it around their changes so that box_CheckedChanged only swaps highlights, while user
 * clicks run the full handler, which keeps at least one day checked and raises AppointmentChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using SynoNor.Properties;

namespace SynoNor
{
	/// <summary>
	/// The control keeps no separate selection field; the boxes' Checked values are the selection,
	/// and each box's number is the day it stands for.
	/// </summary>
	public class DayOfMonthSelector : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Fields are declared out of day order, but the code reaches each box by name and never by
		/// position, so this order changes nothing.
		/// </summary>
		private System.Windows.Forms.CheckBox box4;
		private System.Windows.Forms.CheckBox box3;
		private System.Windows.Forms.CheckBox box5;
		private System.Windows.Forms.CheckBox box2;
		private System.Windows.Forms.CheckBox box7;
		private System.Windows.Forms.CheckBox box6;
		private System.Windows.Forms.CheckBox box1;
		private System.Windows.Forms.CheckBox box8;
		private System.Windows.Forms.CheckBox box9;
		private System.Windows.Forms.CheckBox box14;
		private System.Windows.Forms.CheckBox box13;
		private System.Windows.Forms.CheckBox box12;
		private System.Windows.Forms.CheckBox box10;
		private System.Windows.Forms.CheckBox box11;
		private System.Windows.Forms.CheckBox box15;
		private System.Windows.Forms.CheckBox box16;
		private System.Windows.Forms.CheckBox box21;
		private System.Windows.Forms.CheckBox box20;
		private System.Windows.Forms.CheckBox box19;
		private System.Windows.Forms.CheckBox box17;
		private System.Windows.Forms.CheckBox box18;
		private System.Windows.Forms.CheckBox box24;
		private System.Windows.Forms.CheckBox box22;
		private System.Windows.Forms.CheckBox box23;
		private System.Windows.Forms.CheckBox box28;
		private System.Windows.Forms.CheckBox box25;
		private System.Windows.Forms.CheckBox box27;
		private System.Windows.Forms.CheckBox box26;
		private System.Windows.Forms.CheckBox box30;
		private System.Windows.Forms.CheckBox box29;
		private System.Windows.Forms.CheckBox box31;
		/// <summary>
		/// Both bitmaps are static, so every instance shares them. They load once, when the type is
		/// first used. If a resource name does not match an embedded resource, the stream is null
		/// and the type initializer throws.
		/// </summary>
		private static Bitmap onBM  = new Bitmap(Assembly.GetAssembly(typeof(DayOfMonthSelector))
			.GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG_ON.bmp"));

		/// <summary>
		/// Background for unchecked boxes; InitDays gives it to every box, and the click handler
		/// gives it to any box that becomes unchecked.
		/// </summary>
		private static Bitmap offBM = new Bitmap(Assembly.GetAssembly(typeof(DayOfMonthSelector))
			.GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG.bmp"));

		/// <summary>
		/// Each read builds a new array from the boxes, so changing the returned array does not
		/// change the selection.
		/// </summary>
		public int[] Days 
		{
			get { return GetDays(); }
			// A null value passes 0 as the default, which selects nothing.
			set { SetDays(value, 0); }
		}
		
		/// <summary>
		/// Backing delegate for the event; it is null while no handler is subscribed, which is why
		/// the click handler checks it before invoking.
		/// </summary>
		private Properties.Properties.OnAppointmentChanged appointmentChanged;
		public event Properties.Properties.OnAppointmentChanged AppointmentChanged
		{
			// Add and remove lock on the instance, so concurrent subscriptions do not lose a
			// handler.
			[System.Runtime.CompilerServices.MethodImpl(	System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				// Combine treats a null field as an empty list, so the first subscription simply
				// stores value.
				appointmentChanged = (Properties.Properties.OnAppointmentChanged) Delegate.Combine(appointmentChanged, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(	System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				// Removing a handler that is not subscribed leaves the list as it was; removing
				// the last one sets the field back to null.
				appointmentChanged = (Properties.Properties.OnAppointmentChanged) Delegate.Remove(appointmentChanged, value);
			}
		}

		/// <summary>
		/// InitializeComponent sets no Checked value and no background image, so every box starts
		/// unchecked and without an image until SetDays or a click runs.
		/// </summary>
		public DayOfMonthSelector()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only the components container is disposed here; the static bitmaps stay loaded for every
		/// other instance.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// The grid has 7 columns of 22-pixel buttons. Day n sits at column (n-1)%7 and row
		/// (n-1)/7. For example, day 31 is at (2, 4), which is (44, 88), and the control is 7×22 by
		/// 5×22 = 154×110.
		/// </summary>
		private void InitializeComponent()
		{
			this.box4 = new System.Windows.Forms.CheckBox();
			this.box3 = new System.Windows.Forms.CheckBox();
			this.box5 = new System.Windows.Forms.CheckBox();
			this.box2 = new System.Windows.Forms.CheckBox();
			this.box7 = new System.Windows.Forms.CheckBox();
			this.box6 = new System.Windows.Forms.CheckBox();
			this.box1 = new System.Windows.Forms.CheckBox();
			this.box8 = new System.Windows.Forms.CheckBox();
			this.box9 = new System.Windows.Forms.CheckBox();
			this.box14 = new System.Windows.Forms.CheckBox();
			this.box13 = new System.Windows.Forms.CheckBox();
			this.box12 = new System.Windows.Forms.CheckBox();
			this.box10 = new System.Windows.Forms.CheckBox();
			this.box11 = new System.Windows.Forms.CheckBox();
			this.box15 = new System.Windows.Forms.CheckBox();
			this.box16 = new System.Windows.Forms.CheckBox();
			this.box21 = new System.Windows.Forms.CheckBox();
			this.box20 = new System.Windows.Forms.CheckBox();
			this.box19 = new System.Windows.Forms.CheckBox();
			this.box17 = new System.Windows.Forms.CheckBox();
			this.box18 = new System.Windows.Forms.CheckBox();
			this.box24 = new System.Windows.Forms.CheckBox();
			this.box22 = new System.Windows.Forms.CheckBox();
			this.box23 = new System.Windows.Forms.CheckBox();
			this.box28 = new System.Windows.Forms.CheckBox();
			this.box25 = new System.Windows.Forms.CheckBox();
			this.box27 = new System.Windows.Forms.CheckBox();
			this.box26 = new System.Windows.Forms.CheckBox();
			this.box30 = new System.Windows.Forms.CheckBox();
			this.box29 = new System.Windows.Forms.CheckBox();
			this.box31 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.box4.Appearance = System.Windows.Forms.Appearance.Button;
			this.box4.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box4.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box4.ForeColor = System.Drawing.Color.Black;
			this.box4.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box4.Location = new System.Drawing.Point(66, 0);
			this.box4.Name = "box4";
			this.box4.Size = new System.Drawing.Size(22, 22);
			this.box4.TabIndex = 3;
			this.box4.Text = "4";
			this.box4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box4.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box3.Appearance = System.Windows.Forms.Appearance.Button;
			this.box3.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box3.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box3.ForeColor = System.Drawing.Color.Black;
			this.box3.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box3.Location = new System.Drawing.Point(44, 0);
			this.box3.Name = "box3";
			this.box3.Size = new System.Drawing.Size(22, 22);
			this.box3.TabIndex = 2;
			this.box3.Text = "3";
			this.box3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box3.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box5.Appearance = System.Windows.Forms.Appearance.Button;
			this.box5.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box5.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box5.ForeColor = System.Drawing.Color.Black;
			this.box5.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box5.Location = new System.Drawing.Point(88, 0);
			this.box5.Name = "box5";
			this.box5.Size = new System.Drawing.Size(22, 22);
			this.box5.TabIndex = 4;
			this.box5.Text = "5";
			this.box5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box5.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box2.Appearance = System.Windows.Forms.Appearance.Button;
			this.box2.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box2.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box2.ForeColor = System.Drawing.Color.Black;
			this.box2.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box2.Location = new System.Drawing.Point(22, 0);
			this.box2.Name = "box2";
			this.box2.Size = new System.Drawing.Size(22, 22);
			this.box2.TabIndex = 1;
			this.box2.Text = "2";
			this.box2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box2.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box7.Appearance = System.Windows.Forms.Appearance.Button;
			this.box7.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box7.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box7.ForeColor = System.Drawing.Color.Black;
			this.box7.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box7.Location = new System.Drawing.Point(132, 0);
			this.box7.Name = "box7";
			this.box7.Size = new System.Drawing.Size(22, 22);
			this.box7.TabIndex = 6;
			this.box7.Text = "7";
			this.box7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box7.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box6.Appearance = System.Windows.Forms.Appearance.Button;
			this.box6.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box6.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box6.ForeColor = System.Drawing.Color.Black;
			this.box6.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box6.Location = new System.Drawing.Point(110, 0);
			this.box6.Name = "box6";
			this.box6.Size = new System.Drawing.Size(22, 22);
			this.box6.TabIndex = 5;
			this.box6.Text = "6";
			this.box6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box6.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box1.Appearance = System.Windows.Forms.Appearance.Button;
			this.box1.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box1.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box1.ForeColor = System.Drawing.Color.Black;
			this.box1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box1.Location = new System.Drawing.Point(0, 0);
			this.box1.Name = "box1";
			this.box1.Size = new System.Drawing.Size(22, 22);
			this.box1.TabIndex = 0;
			this.box1.Text = "1";
			this.box1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box1.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box8.Appearance = System.Windows.Forms.Appearance.Button;
			this.box8.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box8.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box8.ForeColor = System.Drawing.Color.Black;
			this.box8.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box8.Location = new System.Drawing.Point(0, 22);
			this.box8.Name = "box8";
			this.box8.Size = new System.Drawing.Size(22, 22);
			this.box8.TabIndex = 7;
			this.box8.Text = "8";
			this.box8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box8.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box9.Appearance = System.Windows.Forms.Appearance.Button;
			this.box9.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box9.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box9.ForeColor = System.Drawing.Color.Black;
			this.box9.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box9.Location = new System.Drawing.Point(22, 22);
			this.box9.Name = "box9";
			this.box9.Size = new System.Drawing.Size(22, 22);
			this.box9.TabIndex = 8;
			this.box9.Text = "9";
			this.box9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box9.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box14.Appearance = System.Windows.Forms.Appearance.Button;
			this.box14.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box14.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box14.ForeColor = System.Drawing.Color.Black;
			this.box14.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box14.Location = new System.Drawing.Point(132, 22);
			this.box14.Name = "box14";
			this.box14.Size = new System.Drawing.Size(22, 22);
			this.box14.TabIndex = 13;
			this.box14.Text = "14";
			this.box14.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box14.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box13.Appearance = System.Windows.Forms.Appearance.Button;
			this.box13.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box13.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box13.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box13.ForeColor = System.Drawing.Color.Black;
			this.box13.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box13.Location = new System.Drawing.Point(110, 22);
			this.box13.Name = "box13";
			this.box13.Size = new System.Drawing.Size(22, 22);
			this.box13.TabIndex = 12;
			this.box13.Text = "13";
			this.box13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box13.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box12.Appearance = System.Windows.Forms.Appearance.Button;
			this.box12.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box12.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box12.ForeColor = System.Drawing.Color.Black;
			this.box12.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box12.Location = new System.Drawing.Point(88, 22);
			this.box12.Name = "box12";
			this.box12.Size = new System.Drawing.Size(22, 22);
			this.box12.TabIndex = 11;
			this.box12.Text = "12";
			this.box12.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box12.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box10.Appearance = System.Windows.Forms.Appearance.Button;
			this.box10.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box10.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box10.ForeColor = System.Drawing.Color.Black;
			this.box10.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box10.Location = new System.Drawing.Point(44, 22);
			this.box10.Name = "box10";
			this.box10.Size = new System.Drawing.Size(22, 22);
			this.box10.TabIndex = 9;
			this.box10.Text = "10";
			this.box10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box10.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box11.Appearance = System.Windows.Forms.Appearance.Button;
			this.box11.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box11.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box11.ForeColor = System.Drawing.Color.Black;
			this.box11.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box11.Location = new System.Drawing.Point(66, 22);
			this.box11.Name = "box11";
			this.box11.Size = new System.Drawing.Size(22, 22);
			this.box11.TabIndex = 10;
			this.box11.Text = "11";
			this.box11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box11.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box15.Appearance = System.Windows.Forms.Appearance.Button;
			this.box15.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box15.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box15.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box15.ForeColor = System.Drawing.Color.Black;
			this.box15.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box15.Location = new System.Drawing.Point(0, 44);
			this.box15.Name = "box15";
			this.box15.Size = new System.Drawing.Size(22, 22);
			this.box15.TabIndex = 14;
			this.box15.Text = "15";
			this.box15.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box15.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box16.Appearance = System.Windows.Forms.Appearance.Button;
			this.box16.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box16.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box16.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box16.ForeColor = System.Drawing.Color.Black;
			this.box16.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box16.Location = new System.Drawing.Point(22, 44);
			this.box16.Name = "box16";
			this.box16.Size = new System.Drawing.Size(22, 22);
			this.box16.TabIndex = 15;
			this.box16.Text = "16";
			this.box16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box16.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box21.Appearance = System.Windows.Forms.Appearance.Button;
			this.box21.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box21.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box21.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box21.ForeColor = System.Drawing.Color.Black;
			this.box21.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box21.Location = new System.Drawing.Point(132, 44);
			this.box21.Name = "box21";
			this.box21.Size = new System.Drawing.Size(22, 22);
			this.box21.TabIndex = 20;
			this.box21.Text = "21";
			this.box21.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box21.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box20.Appearance = System.Windows.Forms.Appearance.Button;
			this.box20.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box20.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box20.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box20.ForeColor = System.Drawing.Color.Black;
			this.box20.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box20.Location = new System.Drawing.Point(110, 44);
			this.box20.Name = "box20";
			this.box20.Size = new System.Drawing.Size(22, 22);
			this.box20.TabIndex = 19;
			this.box20.Text = "20";
			this.box20.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box20.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box19.Appearance = System.Windows.Forms.Appearance.Button;
			this.box19.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box19.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box19.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box19.ForeColor = System.Drawing.Color.Black;
			this.box19.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box19.Location = new System.Drawing.Point(88, 44);
			this.box19.Name = "box19";
			this.box19.Size = new System.Drawing.Size(22, 22);
			this.box19.TabIndex = 18;
			this.box19.Text = "19";
			this.box19.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box19.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box17.Appearance = System.Windows.Forms.Appearance.Button;
			this.box17.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box17.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box17.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box17.ForeColor = System.Drawing.Color.Black;
			this.box17.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box17.Location = new System.Drawing.Point(44, 44);
			this.box17.Name = "box17";
			this.box17.Size = new System.Drawing.Size(22, 22);
			this.box17.TabIndex = 16;
			this.box17.Text = "17";
			this.box17.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box17.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box18.Appearance = System.Windows.Forms.Appearance.Button;
			this.box18.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box18.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box18.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box18.ForeColor = System.Drawing.Color.Black;
			this.box18.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box18.Location = new System.Drawing.Point(66, 44);
			this.box18.Name = "box18";
			this.box18.Size = new System.Drawing.Size(22, 22);
			this.box18.TabIndex = 17;
			this.box18.Text = "18";
			this.box18.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box18.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box24.Appearance = System.Windows.Forms.Appearance.Button;
			this.box24.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box24.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box24.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box24.ForeColor = System.Drawing.Color.Black;
			this.box24.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box24.Location = new System.Drawing.Point(44, 66);
			this.box24.Name = "box24";
			this.box24.Size = new System.Drawing.Size(22, 22);
			this.box24.TabIndex = 23;
			this.box24.Text = "24";
			this.box24.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box24.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box22.Appearance = System.Windows.Forms.Appearance.Button;
			this.box22.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box22.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box22.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box22.ForeColor = System.Drawing.Color.Black;
			this.box22.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box22.Location = new System.Drawing.Point(0, 66);
			this.box22.Name = "box22";
			this.box22.Size = new System.Drawing.Size(22, 22);
			this.box22.TabIndex = 21;
			this.box22.Text = "22";
			this.box22.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box22.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box23.Appearance = System.Windows.Forms.Appearance.Button;
			this.box23.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box23.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box23.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box23.ForeColor = System.Drawing.Color.Black;
			this.box23.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box23.Location = new System.Drawing.Point(22, 66);
			this.box23.Name = "box23";
			this.box23.Size = new System.Drawing.Size(22, 22);
			this.box23.TabIndex = 22;
			this.box23.Text = "23";
			this.box23.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box23.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box28.Appearance = System.Windows.Forms.Appearance.Button;
			this.box28.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box28.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box28.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box28.ForeColor = System.Drawing.Color.Black;
			this.box28.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box28.Location = new System.Drawing.Point(132, 66);
			this.box28.Name = "box28";
			this.box28.Size = new System.Drawing.Size(22, 22);
			this.box28.TabIndex = 27;
			this.box28.Text = "28";
			this.box28.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box28.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box25.Appearance = System.Windows.Forms.Appearance.Button;
			this.box25.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box25.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box25.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box25.ForeColor = System.Drawing.Color.Black;
			this.box25.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box25.Location = new System.Drawing.Point(66, 66);
			this.box25.Name = "box25";
			this.box25.Size = new System.Drawing.Size(22, 22);
			this.box25.TabIndex = 24;
			this.box25.Text = "25";
			this.box25.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box25.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box27.Appearance = System.Windows.Forms.Appearance.Button;
			this.box27.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box27.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box27.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box27.ForeColor = System.Drawing.Color.Black;
			this.box27.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box27.Location = new System.Drawing.Point(110, 66);
			this.box27.Name = "box27";
			this.box27.Size = new System.Drawing.Size(22, 22);
			this.box27.TabIndex = 26;
			this.box27.Text = "27";
			this.box27.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box27.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box26.Appearance = System.Windows.Forms.Appearance.Button;
			this.box26.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box26.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box26.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box26.ForeColor = System.Drawing.Color.Black;
			this.box26.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box26.Location = new System.Drawing.Point(88, 66);
			this.box26.Name = "box26";
			this.box26.Size = new System.Drawing.Size(22, 22);
			this.box26.TabIndex = 25;
			this.box26.Text = "26";
			this.box26.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box26.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box30.Appearance = System.Windows.Forms.Appearance.Button;
			this.box30.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box30.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box30.ForeColor = System.Drawing.Color.Black;
			this.box30.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box30.Location = new System.Drawing.Point(22, 88);
			this.box30.Name = "box30";
			this.box30.Size = new System.Drawing.Size(22, 22);
			this.box30.TabIndex = 29;
			this.box30.Text = "30";
			this.box30.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box30.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box29.Appearance = System.Windows.Forms.Appearance.Button;
			this.box29.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box29.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box29.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box29.ForeColor = System.Drawing.Color.Black;
			this.box29.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box29.Location = new System.Drawing.Point(0, 88);
			this.box29.Name = "box29";
			this.box29.Size = new System.Drawing.Size(22, 22);
			this.box29.TabIndex = 28;
			this.box29.Text = "29";
			this.box29.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box29.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);

			this.box31.Appearance = System.Windows.Forms.Appearance.Button;
			this.box31.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.box31.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.box31.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.box31.ForeColor = System.Drawing.Color.Black;
			this.box31.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.box31.Location = new System.Drawing.Point(44, 88);
			this.box31.Name = "box31";
			this.box31.Size = new System.Drawing.Size(22, 22);
			this.box31.TabIndex = 30;
			this.box31.Text = "31";
			this.box31.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.box31.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
			this.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
			this.Controls.Add(this.box15);
			this.Controls.Add(this.box16);
			this.Controls.Add(this.box21);
			this.Controls.Add(this.box20);
			this.Controls.Add(this.box19);
			this.Controls.Add(this.box17);
			this.Controls.Add(this.box18);
			this.Controls.Add(this.box4);
			this.Controls.Add(this.box3);
			this.Controls.Add(this.box5);
			this.Controls.Add(this.box2);
			this.Controls.Add(this.box7);
			this.Controls.Add(this.box6);
			this.Controls.Add(this.box1);
			this.Controls.Add(this.box8);
			this.Controls.Add(this.box9);
			this.Controls.Add(this.box14);
			this.Controls.Add(this.box13);
			this.Controls.Add(this.box12);
			this.Controls.Add(this.box10);
			this.Controls.Add(this.box11);
			this.Controls.Add(this.box24);
			this.Controls.Add(this.box22);
			this.Controls.Add(this.box23);
			this.Controls.Add(this.box28);
			this.Controls.Add(this.box25);
			this.Controls.Add(this.box27);
			this.Controls.Add(this.box26);
			this.Controls.Add(this.box30);
			this.Controls.Add(this.box29);
			this.Controls.Add(this.box31);
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Name = "DayOfMonthSelector";
			this.Size = new System.Drawing.Size(154, 110);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Returns the checked days in ascending order, regardless of the order they were set in.
		/// The result is empty if nothing is checked.
		/// </summary>
		private int[] GetDays()
		{
			// The ArrayList boxes each int, and ToArray(typeof(int)) unboxes them into a typed
			// array; the cast is needed because ToArray returns Array.
			ArrayList days = new ArrayList();

			if(box1.Checked)
				days.Add(1);
			if(box2.Checked)
				days.Add(2);
			if(box3.Checked)
				days.Add(3);
			if(box4.Checked)
				days.Add(4);
			if(box5.Checked)
				days.Add(5);
			if(box6.Checked)
				days.Add(6);
			if(box7.Checked)
				days.Add(7);
			if(box8.Checked)
				days.Add(8);
			if(box9.Checked)
				days.Add(9);
			if(box10.Checked)
				days.Add(10);
			if(box11.Checked)
				days.Add(11);
			if(box12.Checked)
				days.Add(12);
			if(box13.Checked)
				days.Add(13);
			if(box14.Checked)
				days.Add(14);
			if(box15.Checked)
				days.Add(15);
			if(box16.Checked)
				days.Add(16);
			if(box17.Checked)
				days.Add(17);
			if(box18.Checked)
				days.Add(18);
			if(box19.Checked)
				days.Add(19);
			if(box20.Checked)
				days.Add(20);
			if(box21.Checked)
				days.Add(21);
			if(box22.Checked)
				days.Add(22);
			if(box23.Checked)
				days.Add(23);
			if(box24.Checked)
				days.Add(24);
			if(box25.Checked)
				days.Add(25);
			if(box26.Checked)
				days.Add(26);
			if(box27.Checked)
				days.Add(27);
			if(box28.Checked)
				days.Add(28);
			if(box29.Checked)
				days.Add(29);
			if(box30.Checked)
				days.Add(30);
			if(box31.Checked)
				days.Add(31);

			return (int[]) days.ToArray(typeof(int));
		}

		/// <summary>
		/// This replaces the whole selection and never notifies listeners. defaultDay is used only
		/// when days is null. Values outside 1–31 are ignored and duplicates are harmless. An empty
		/// array, only out-of-range values, or null with defaultDay 0 leave no day selected,
		/// because the at-least-one rule lives only in the click handler.
		/// </summary>
		public void SetDays(int[] days, int defaultDay)
		{
			// Clearing first makes this a full replacement; without it the new days would be added
			// to the old ones, as SetDay alone does.
			InitDays();

			if (days == null)
			{
				// For example, SetDays(null, 15) leaves only day 15 checked.
				SetDay(defaultDay);
				return;
			}
			// For example, {31, 5, 5, 40} checks days 5 and 31, and Days then returns {5, 31}.
			foreach(int d in days)
				SetDay(d);
		}

		/// <summary>
		/// Clears every box without notifying listeners. This does not apply the at-least-one rule.
		/// </summary>
		private void InitDays()
		{
			// With the flag set, unchecking the last checked box does not trigger the at-least-one
			// rule, which would re-check that box and notify listeners in the middle of a reset.
			haltmessaging = true;

			box1.Checked = false;
			box2.Checked = false;
			box3.Checked = false;
			box4.Checked = false;
			box5.Checked = false;
			box6.Checked = false;
			box7.Checked = false;
			box8.Checked = false;
			box9.Checked = false;
			box10.Checked = false;
			box11.Checked = false;
			box12.Checked = false;
			box13.Checked = false;
			box14.Checked = false;
			box15.Checked = false;
			box16.Checked = false;
			box17.Checked = false;
			box18.Checked = false;
			box19.Checked = false;
			box20.Checked = false;
			box21.Checked = false;
			box22.Checked = false;
			box23.Checked = false;
			box24.Checked = false;
			box25.Checked = false;
			box26.Checked = false;
			box27.Checked = false;
			box28.Checked = false;
			box29.Checked = false;
			box30.Checked = false;
			box31.Checked = false;

			// These assignments are needed because setting Checked to a value it already has
			// raises no CheckedChanged. A box that was never checked would otherwise keep no
			// background image.
			box1.BackgroundImage = offBM;
			box2.BackgroundImage = offBM;
			box3.BackgroundImage = offBM;
			box4.BackgroundImage = offBM;
			box5.BackgroundImage = offBM;
			box6.BackgroundImage = offBM;
			box7.BackgroundImage = offBM;
			box8.BackgroundImage = offBM;
			box9.BackgroundImage = offBM;
			box10.BackgroundImage = offBM;
			box11.BackgroundImage = offBM;
			box12.BackgroundImage = offBM;
			box13.BackgroundImage = offBM;
			box14.BackgroundImage = offBM;
			box15.BackgroundImage = offBM;
			box16.BackgroundImage = offBM;
			box17.BackgroundImage = offBM;
			box18.BackgroundImage = offBM;
			box19.BackgroundImage = offBM;
			box20.BackgroundImage = offBM;
			box21.BackgroundImage = offBM;
			box22.BackgroundImage = offBM;
			box23.BackgroundImage = offBM;
			box24.BackgroundImage = offBM;
			box25.BackgroundImage = offBM;
			box26.BackgroundImage = offBM;
			box27.BackgroundImage = offBM;
			box28.BackgroundImage = offBM;
			box29.BackgroundImage = offBM;
			box30.BackgroundImage = offBM;
			box31.BackgroundImage = offBM;

			// Clearing the flag lets later user clicks run the rule and notify again.
			haltmessaging = false;
		}

		/// <summary>
		/// Adds one day to the current selection without clearing the others or notifying
		/// listeners. Days outside 1–31 fall through the switch and change nothing.
		/// </summary>
		public void SetDay(int day)
		{
			// With the flag set, checking a box only swaps its image in box_CheckedChanged;
			// checking a box that is already checked raises nothing at all.
			haltmessaging = true;

			switch(day)
			{
				case 1:
					box1.Checked = true;
					break;
				case 2:
					box2.Checked = true;
					break;
				case 3:
					box3.Checked = true;
					break;
				case 4:
					box4.Checked = true;
					break;
				case 5:
					box5.Checked = true;
					break;
				case 6:
					box6.Checked = true;
					break;
				case 7:
					box7.Checked = true;
					break;
				case 8:
					box8.Checked = true;
					break;
				case 9:
					box9.Checked = true;
					break;
				case 10:
					box10.Checked = true;
					break;
				case 11:
					box11.Checked = true;
					break;
				case 12:
					box12.Checked = true;
					break;
				case 13:
					box13.Checked = true;
					break;
				case 14:
					box14.Checked = true;
					break;
				case 15:
					box15.Checked = true;
					break;
				case 16:
					box16.Checked = true;
					break;
				case 17:
					box17.Checked = true;
					break;
				case 18:
					box18.Checked = true;
					break;
				case 19:
					box19.Checked = true;
					break;
				case 20:
					box20.Checked = true;
					break;
				case 21:
					box21.Checked = true;
					break;
				case 22:
					box22.Checked = true;
					break;
				case 23:
					box23.Checked = true;
					break;
				case 24:
					box24.Checked = true;
					break;
				case 25:
					box25.Checked = true;
					break;
				case 26:
					box26.Checked = true;
					break;
				case 27:
					box27.Checked = true;
					break;
				case 28:
					box28.Checked = true;
					break;
				case 29:
					box29.Checked = true;
					break;
				case 30:
					box30.Checked = true;
					break;
				case 31:
					box31.Checked = true;
					break;
			}

			haltmessaging = false;
		}
	
		/// <summary>
		/// The || chain returns true at the first checked box. It is called only from the click
		/// handler, after the clicked box has already changed state.
		/// </summary>
		private bool isAtLeastOneChecked()
		{
			if (
				box1.Checked ||
				box2.Checked ||
				box3.Checked ||
				box4.Checked ||
				box5.Checked ||
				box6.Checked ||
				box7.Checked ||
				box8.Checked ||
				box9.Checked ||
				box10.Checked ||
				box11.Checked ||
				box12.Checked ||
				box13.Checked ||
				box14.Checked ||
				box15.Checked ||
				box16.Checked ||
				box17.Checked ||
				box18.Checked ||
				box19.Checked ||
				box20.Checked ||
				box21.Checked ||
				box22.Checked ||
				box23.Checked ||
				box24.Checked ||
				box25.Checked ||
				box26.Checked ||
				box27.Checked ||
				box28.Checked ||
				box29.Checked ||
				box30.Checked ||
				box31.Checked
			)
				return true;
			else
				return false;
		}

		/// <summary>
		/// While this is true, box_CheckedChanged still updates the image but skips both the
		/// at-least-one rule and the event.
		/// </summary>
		private bool haltmessaging = false;

		/// <summary>
		/// Runs for user clicks and for programmatic changes alike. The background image is set
		/// before the haltmessaging check, so every box's highlight follows its Checked state even
		/// while notification is suppressed.
		/// </summary>
		private void box_CheckedChanged(object sender, System.EventArgs e)
		{
			// The cast holds because InitializeComponent attaches this handler to the 31 day boxes
			// and to nothing else.
			CheckBox box = (CheckBox) sender;

			if (box.Checked)
				box.BackgroundImage = onBM;
			else
				box.BackgroundImage = offBM;

			if (!haltmessaging)
			{
				// Unchecking the last checked box re-checks that same box, so a click can never
				// leave zero days selected. The flag stops the nested CheckedChanged from
				// repeating this rule or notifying. Listeners are still notified once below, even
				// though the net selection did not change.
				if (! isAtLeastOneChecked())
				{
					haltmessaging = true;

					// Setting Checked here runs this handler again before the next line, and that
					// nested run gives the box onBM.
					box.Checked = true;

					haltmessaging = false;
				}

				// Send messages so that we get live updates.
				if (appointmentChanged != null)
					appointmentChanged(this, new Properties.AppointmentChangedEventArgs(null, Properties.Properties.Panes.Recurrance)); 
			}
		}

		/// <summary>
		/// This stays null because InitializeComponent never creates it, so Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
	}
}
