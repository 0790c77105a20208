using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrero.Shared.TimePicker
{
    public partial class TimePickerDropdown : System.Windows.Forms.Form
    {
	#region Data Members

	/// <summary>
	/// Starts as a Button that is never added to the form's Controls, so this field is not null
	/// before the first hour is picked.
	/// </summary>
	private Button oldHourButton = new Button();
	private Button oldMinuteButton = new Button();
	private Button btn23Hour;
	private Button btn22Hour;
	private Button btn21Hour;
	private Button btn20Hour;
	private Button btn19Hour;
	private Button btn18Hour;
	private Button btn17Hour;
	private Button btn16Hour;
	private Button btn15Hour;
	private Button btn14Hour;
	private Button btn13Hour;
	private Button btn12Hour;
	private Button btn11Hour;
	private Button btn10Hour;
	private Button btn9Hour;
	private Button btn8Hour;
	private Button btn7Hour;
	private Button btn6Hour;
	private Button btn5Hour;
	private Button btn4Hour;
	private Button btn3Hour;
	private Button btn2Hour;
	private Button btn1Hour;
	private Button btn0Hour;
	private Button btn25Minute;
	private Button btn20Minute;
	private Button btn10Minute;
	private Button btn15Minute;
	private Button btn00Minute;
	private Button btn05Minute;
	private Button btn30Minute;
	private Button btn35Minute;
	private Button btn40Minute;
	private Button btn45Minute;
	private Button btn50Minute;
	private Button btn55Minute;
	private PictureBox close;

	/// <summary>
	/// Holds TimeSpan.MinValue until SelectedTime is set. That value has negative Hours and
	/// Minutes, so passing it through the setter would leave the hour buttons alone and pick :00.
	/// </summary>
	private TimeSpan selectedTime = TimeSpan.MinValue;
	private Color buttonColor;
	/// <summary>
	/// Has the same RGB values as the panel1 strip along the right edge.
	/// </summary>
	private Color selectedColor = Color.FromArgb(102, 153, 204);
	private Panel panel1;
	private Panel panel2;
	private Label label1;
	private Panel panel3;
	private Panel panel4;
	private Label label3;
	private ToolTip toolTip;
	
	private System.ComponentModel.IContainer components;
	#endregion

        #region  Properties
		
	/// <summary>
	/// The getter returns the field and does not read the buttons back. The setter stores the value
	/// before SetHour and SetMinute run.
	/// </summary>
	public TimeSpan SelectedTime
	    {
		    get { return this.selectedTime; }
		    set
		    { 
			    // The value is stored as given, while the buttons show only its hour and its
			    // rounded minute.
			    this.selectedTime = value; 
			    // TimeSpan.Hours ignores whole days, so one day and five hours picks the 5 AM
			    // button. A negative TimeSpan gives negative Hours and Minutes, which fall to the
			    // default cases.
			    this.SetHour(value.Hours);
			    this.SetMinute(value.Minutes);
		   }
	   }
                      

	public Color ButtonColor
	   {
      		get { return this.buttonColor;}
      		set { this.buttonColor = value;
                	// Only direct children are visited. All hour and minute buttons are added
                	// straight to the form, and the labels sit inside panels and are not buttons.
                	foreach(Control ctrl in this.Controls )
                         {
                                 // Only Button controls change. The panels, labels and close image
                                 // keep their own colours.
                                 if (ctrl is Button)
                                     ctrl.BackColor = value;
                             }
             }
           }
    	

	public Color SelectedColor
	   {
     		get {return this.selectedColor;}
     		set {this.selectedColor = value;
                	
             }
           }
        #endregion

	#region Constructor
	public TimePickerDropdown()
	{
		InitializeComponent();
	}
	#endregion 
     
	#region Cleanup
	protected override void Dispose( bool disposing )
	{
		// components owns the tooltip, so the tooltip is released here.
		if( disposing )
		{
			if(components != null)
				components.Dispose();
		}
		base.Dispose( disposing );
	}
	#endregion

	/// <summary>
	/// Sets up the grid of buttons. The AM hours 0–11 form a row at y=4 and the PM hours 12–23 a
	/// row at y=29, 24 pixels apart. The twelve five-minute buttons sit in two rows at y=61 and
	/// y=84. Each Tag holds the integer value and Text holds the label shown. Every button wires
	/// Click to a left-click handler and MouseUp to a right-click handler. The form's own Click and
	/// Deactivate both route to FormDeactivate.
	/// </summary>
	private void InitializeComponent()
	{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimePickerDropdown));
			this.btn23Hour = new System.Windows.Forms.Button();
			this.btn22Hour = new System.Windows.Forms.Button();
			this.btn21Hour = new System.Windows.Forms.Button();
			this.btn20Hour = new System.Windows.Forms.Button();
			this.btn19Hour = new System.Windows.Forms.Button();
			this.btn18Hour = new System.Windows.Forms.Button();
			this.btn17Hour = new System.Windows.Forms.Button();
			this.btn16Hour = new System.Windows.Forms.Button();
			this.btn15Hour = new System.Windows.Forms.Button();
			this.btn14Hour = new System.Windows.Forms.Button();
			this.btn13Hour = new System.Windows.Forms.Button();
			this.btn12Hour = new System.Windows.Forms.Button();
			this.btn11Hour = new System.Windows.Forms.Button();
			this.btn10Hour = new System.Windows.Forms.Button();
			this.btn9Hour = new System.Windows.Forms.Button();
			this.btn8Hour = new System.Windows.Forms.Button();
			this.btn7Hour = new System.Windows.Forms.Button();
			this.btn6Hour = new System.Windows.Forms.Button();
			this.btn5Hour = new System.Windows.Forms.Button();
			this.btn4Hour = new System.Windows.Forms.Button();
			this.btn3Hour = new System.Windows.Forms.Button();
			this.btn2Hour = new System.Windows.Forms.Button();
			this.btn1Hour = new System.Windows.Forms.Button();
			this.btn0Hour = new System.Windows.Forms.Button();
			this.btn25Minute = new System.Windows.Forms.Button();
			this.btn20Minute = new System.Windows.Forms.Button();
			this.btn10Minute = new System.Windows.Forms.Button();
			this.btn15Minute = new System.Windows.Forms.Button();
			this.btn00Minute = new System.Windows.Forms.Button();
			this.btn05Minute = new System.Windows.Forms.Button();
			this.btn30Minute = new System.Windows.Forms.Button();
			this.btn35Minute = new System.Windows.Forms.Button();
			this.btn40Minute = new System.Windows.Forms.Button();
			this.btn45Minute = new System.Windows.Forms.Button();
			this.btn50Minute = new System.Windows.Forms.Button();
			this.btn55Minute = new System.Windows.Forms.Button();
			this.close = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn23Hour
			// 
			this.btn23Hour.BackColor = System.Drawing.Color.White;
			this.btn23Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn23Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn23Hour.Location = new System.Drawing.Point(297, 29);
			this.btn23Hour.Name = "btn23Hour";
			this.btn23Hour.Size = new System.Drawing.Size(26, 26);
			this.btn23Hour.TabIndex = 23;
			this.btn23Hour.Tag = 23;
			this.btn23Hour.Text = "11";
			this.toolTip.SetToolTip(this.btn23Hour, "11 PM");
			this.btn23Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn23Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn22Hour
			// 
			this.btn22Hour.BackColor = System.Drawing.Color.White;
			this.btn22Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn22Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn22Hour.Location = new System.Drawing.Point(273, 29);
			this.btn22Hour.Name = "btn22Hour";
			this.btn22Hour.Size = new System.Drawing.Size(26, 26);
			this.btn22Hour.TabIndex = 22;
			this.btn22Hour.Tag = 22;
			this.btn22Hour.Text = "10";
			this.toolTip.SetToolTip(this.btn22Hour, "10 PM");
			this.btn22Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn22Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn21Hour
			// 
			this.btn21Hour.BackColor = System.Drawing.Color.White;
			this.btn21Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn21Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn21Hour.Location = new System.Drawing.Point(249, 29);
			this.btn21Hour.Name = "btn21Hour";
			this.btn21Hour.Size = new System.Drawing.Size(26, 26);
			this.btn21Hour.TabIndex = 21;
			this.btn21Hour.Tag = 21;
			this.btn21Hour.Text = "9";
			this.toolTip.SetToolTip(this.btn21Hour, "9 PM");
			this.btn21Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn21Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn20Hour
			// 
			this.btn20Hour.BackColor = System.Drawing.Color.White;
			this.btn20Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn20Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn20Hour.Location = new System.Drawing.Point(225, 29);
			this.btn20Hour.Name = "btn20Hour";
			this.btn20Hour.Size = new System.Drawing.Size(26, 26);
			this.btn20Hour.TabIndex = 20;
			this.btn20Hour.Tag = 20;
			this.btn20Hour.Text = "8";
			this.toolTip.SetToolTip(this.btn20Hour, "8 PM");
			this.btn20Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn20Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn19Hour
			// 
			this.btn19Hour.BackColor = System.Drawing.Color.White;
			this.btn19Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn19Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn19Hour.Location = new System.Drawing.Point(201, 29);
			this.btn19Hour.Name = "btn19Hour";
			this.btn19Hour.Size = new System.Drawing.Size(26, 26);
			this.btn19Hour.TabIndex = 19;
			this.btn19Hour.Tag = 19;
			this.btn19Hour.Text = "7";
			this.toolTip.SetToolTip(this.btn19Hour, "7 PM");
			this.btn19Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn19Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn18Hour
			// 
			this.btn18Hour.BackColor = System.Drawing.Color.White;
			this.btn18Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn18Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn18Hour.Location = new System.Drawing.Point(177, 29);
			this.btn18Hour.Name = "btn18Hour";
			this.btn18Hour.Size = new System.Drawing.Size(26, 26);
			this.btn18Hour.TabIndex = 18;
			this.btn18Hour.Tag = 18;
			this.btn18Hour.Text = "6";
			this.toolTip.SetToolTip(this.btn18Hour, "6 PM");
			this.btn18Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn18Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn17Hour
			// 
			this.btn17Hour.BackColor = System.Drawing.Color.White;
			this.btn17Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn17Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn17Hour.Location = new System.Drawing.Point(153, 29);
			this.btn17Hour.Name = "btn17Hour";
			this.btn17Hour.Size = new System.Drawing.Size(26, 26);
			this.btn17Hour.TabIndex = 17;
			this.btn17Hour.Tag = 17;
			this.btn17Hour.Text = "5";
			this.toolTip.SetToolTip(this.btn17Hour, "5 PM");
			this.btn17Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn17Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn16Hour
			// 
			this.btn16Hour.BackColor = System.Drawing.Color.White;
			this.btn16Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn16Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn16Hour.Location = new System.Drawing.Point(129, 29);
			this.btn16Hour.Name = "btn16Hour";
			this.btn16Hour.Size = new System.Drawing.Size(26, 26);
			this.btn16Hour.TabIndex = 16;
			this.btn16Hour.Tag = 16;
			this.btn16Hour.Text = "4";
			this.toolTip.SetToolTip(this.btn16Hour, "4 PM");
			this.btn16Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn16Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn15Hour
			// 
			this.btn15Hour.BackColor = System.Drawing.Color.White;
			this.btn15Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn15Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn15Hour.Location = new System.Drawing.Point(105, 29);
			this.btn15Hour.Name = "btn15Hour";
			this.btn15Hour.Size = new System.Drawing.Size(26, 26);
			this.btn15Hour.TabIndex = 15;
			this.btn15Hour.Tag = 15;
			this.btn15Hour.Text = "3";
			this.toolTip.SetToolTip(this.btn15Hour, "3 PM");
			this.btn15Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn15Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn14Hour
			// 
			this.btn14Hour.BackColor = System.Drawing.Color.White;
			this.btn14Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn14Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn14Hour.Location = new System.Drawing.Point(81, 29);
			this.btn14Hour.Name = "btn14Hour";
			this.btn14Hour.Size = new System.Drawing.Size(26, 26);
			this.btn14Hour.TabIndex = 14;
			this.btn14Hour.Tag = 14;
			this.btn14Hour.Text = "2";
			this.toolTip.SetToolTip(this.btn14Hour, "2 PM");
			this.btn14Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn14Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn13Hour
			// 
			this.btn13Hour.BackColor = System.Drawing.Color.White;
			this.btn13Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn13Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn13Hour.Location = new System.Drawing.Point(57, 29);
			this.btn13Hour.Name = "btn13Hour";
			this.btn13Hour.Size = new System.Drawing.Size(26, 26);
			this.btn13Hour.TabIndex = 1;
			this.btn13Hour.Tag = 13;
			this.btn13Hour.Text = "1";
			this.toolTip.SetToolTip(this.btn13Hour, "1 PM");
			this.btn13Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn13Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn12Hour
			// 
			this.btn12Hour.BackColor = System.Drawing.Color.White;
			this.btn12Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn12Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn12Hour.Location = new System.Drawing.Point(33, 29);
			this.btn12Hour.Name = "btn12Hour";
			this.btn12Hour.Size = new System.Drawing.Size(26, 26);
			this.btn12Hour.TabIndex = 12;
			this.btn12Hour.Tag = 12;
			this.btn12Hour.Text = "12";
			this.toolTip.SetToolTip(this.btn12Hour, "12 PM");
			this.btn12Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn12Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn11Hour
			// 
			this.btn11Hour.BackColor = System.Drawing.Color.White;
			this.btn11Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn11Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn11Hour.Location = new System.Drawing.Point(297, 4);
			this.btn11Hour.Name = "btn11Hour";
			this.btn11Hour.Size = new System.Drawing.Size(26, 26);
			this.btn11Hour.TabIndex = 11;
			this.btn11Hour.Tag = 11;
			this.btn11Hour.Text = "11";
			this.toolTip.SetToolTip(this.btn11Hour, "11 AM");
			this.btn11Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn11Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn10Hour
			// 
			this.btn10Hour.BackColor = System.Drawing.Color.White;
			this.btn10Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn10Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn10Hour.Location = new System.Drawing.Point(273, 4);
			this.btn10Hour.Name = "btn10Hour";
			this.btn10Hour.Size = new System.Drawing.Size(26, 26);
			this.btn10Hour.TabIndex = 10;
			this.btn10Hour.Tag = 10;
			this.btn10Hour.Text = "10";
			this.toolTip.SetToolTip(this.btn10Hour, "10 AM");
			this.btn10Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn10Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn9Hour
			// 
			this.btn9Hour.BackColor = System.Drawing.Color.White;
			this.btn9Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn9Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn9Hour.Location = new System.Drawing.Point(249, 4);
			this.btn9Hour.Name = "btn9Hour";
			this.btn9Hour.Size = new System.Drawing.Size(26, 26);
			this.btn9Hour.TabIndex = 9;
			this.btn9Hour.Tag = 9;
			this.btn9Hour.Text = "9";
			this.toolTip.SetToolTip(this.btn9Hour, "9 AM");
			this.btn9Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn9Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn8Hour
			// 
			this.btn8Hour.BackColor = System.Drawing.Color.White;
			this.btn8Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn8Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn8Hour.Location = new System.Drawing.Point(225, 4);
			this.btn8Hour.Name = "btn8Hour";
			this.btn8Hour.Size = new System.Drawing.Size(26, 26);
			this.btn8Hour.TabIndex = 8;
			this.btn8Hour.Tag = 8;
			this.btn8Hour.Text = "8";
			this.toolTip.SetToolTip(this.btn8Hour, "8 AM");
			this.btn8Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn8Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn7Hour
			// 
			this.btn7Hour.BackColor = System.Drawing.Color.White;
			this.btn7Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn7Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn7Hour.Location = new System.Drawing.Point(201, 4);
			this.btn7Hour.Name = "btn7Hour";
			this.btn7Hour.Size = new System.Drawing.Size(26, 26);
			this.btn7Hour.TabIndex = 7;
			this.btn7Hour.Tag = 7;
			this.btn7Hour.Text = "7";
			this.toolTip.SetToolTip(this.btn7Hour, "7 AM");
			this.btn7Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn7Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn6Hour
			// 
			this.btn6Hour.BackColor = System.Drawing.Color.White;
			this.btn6Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn6Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn6Hour.Location = new System.Drawing.Point(177, 4);
			this.btn6Hour.Name = "btn6Hour";
			this.btn6Hour.Size = new System.Drawing.Size(26, 26);
			this.btn6Hour.TabIndex = 6;
			this.btn6Hour.Tag = 6;
			this.btn6Hour.Text = "6";
			this.toolTip.SetToolTip(this.btn6Hour, "6 AM");
			this.btn6Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn6Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn5Hour
			// 
			this.btn5Hour.BackColor = System.Drawing.Color.White;
			this.btn5Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn5Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn5Hour.Location = new System.Drawing.Point(153, 4);
			this.btn5Hour.Name = "btn5Hour";
			this.btn5Hour.Size = new System.Drawing.Size(26, 26);
			this.btn5Hour.TabIndex = 5;
			this.btn5Hour.Tag = 5;
			this.btn5Hour.Text = "5";
			this.toolTip.SetToolTip(this.btn5Hour, "5 AM");
			this.btn5Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn5Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn4Hour
			// 
			this.btn4Hour.BackColor = System.Drawing.Color.White;
			this.btn4Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn4Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn4Hour.Location = new System.Drawing.Point(129, 4);
			this.btn4Hour.Name = "btn4Hour";
			this.btn4Hour.Size = new System.Drawing.Size(26, 26);
			this.btn4Hour.TabIndex = 4;
			this.btn4Hour.Tag = 4;
			this.btn4Hour.Text = "4";
			this.toolTip.SetToolTip(this.btn4Hour, "4 AM");
			this.btn4Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn4Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn3Hour
			// 
			this.btn3Hour.BackColor = System.Drawing.Color.White;
			this.btn3Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn3Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn3Hour.Location = new System.Drawing.Point(105, 4);
			this.btn3Hour.Name = "btn3Hour";
			this.btn3Hour.Size = new System.Drawing.Size(26, 26);
			this.btn3Hour.TabIndex = 3;
			this.btn3Hour.Tag = 3;
			this.btn3Hour.Text = "3";
			this.toolTip.SetToolTip(this.btn3Hour, "3 AM");
			this.btn3Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn3Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn2Hour
			// 
			this.btn2Hour.BackColor = System.Drawing.Color.White;
			this.btn2Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn2Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn2Hour.Location = new System.Drawing.Point(81, 4);
			this.btn2Hour.Name = "btn2Hour";
			this.btn2Hour.Size = new System.Drawing.Size(26, 26);
			this.btn2Hour.TabIndex = 2;
			this.btn2Hour.Tag = 2;
			this.btn2Hour.Text = "2";
			this.toolTip.SetToolTip(this.btn2Hour, "2 AM");
			this.btn2Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn2Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn1Hour
			// 
			this.btn1Hour.BackColor = System.Drawing.Color.White;
			this.btn1Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn1Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn1Hour.Location = new System.Drawing.Point(57, 4);
			this.btn1Hour.Name = "btn1Hour";
			this.btn1Hour.Size = new System.Drawing.Size(26, 26);
			this.btn1Hour.TabIndex = 1;
			this.btn1Hour.Tag = 1;
			this.btn1Hour.Text = "1";
			this.toolTip.SetToolTip(this.btn1Hour, "1 AM");
			this.btn1Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn1Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn0Hour
			// 
			this.btn0Hour.BackColor = System.Drawing.Color.White;
			this.btn0Hour.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn0Hour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn0Hour.Location = new System.Drawing.Point(33, 4);
			this.btn0Hour.Name = "btn0Hour";
			this.btn0Hour.Size = new System.Drawing.Size(26, 26);
			this.btn0Hour.TabIndex = 0;
			this.btn0Hour.Tag = 0;
			this.btn0Hour.Text = "12";
			this.toolTip.SetToolTip(this.btn0Hour, "12 AM");
			this.btn0Hour.Click += new System.EventHandler(LeftClickHour);
			this.btn0Hour.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			// 
			// btn25Minute
			// 
			this.btn25Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn25Minute.BackColor = System.Drawing.Color.White;
			this.btn25Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn25Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn25Minute.Location = new System.Drawing.Point(269, 61);
			this.btn25Minute.Name = "btn25Minute";
			this.btn25Minute.Size = new System.Drawing.Size(54, 26);
			this.btn25Minute.TabIndex = 29;
			this.btn25Minute.Tag = 25;
			this.btn25Minute.Text = ":25";
			this.toolTip.SetToolTip(this.btn25Minute, " 25 Minutes");
			this.btn25Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn25Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn20Minute
			// 
			this.btn20Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn20Minute.BackColor = System.Drawing.Color.White;
			this.btn20Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn20Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn20Minute.Location = new System.Drawing.Point(216, 61);
			this.btn20Minute.Name = "btn20Minute";
			this.btn20Minute.Size = new System.Drawing.Size(54, 26);
			this.btn20Minute.TabIndex = 28;
			this.btn20Minute.Tag = 20;
			this.btn20Minute.Text = ":20";
			this.toolTip.SetToolTip(this.btn20Minute, "20 Minutes");
			this.btn20Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn20Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn10Minute
			// 
			this.btn10Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn10Minute.BackColor = System.Drawing.Color.White;
			this.btn10Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn10Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn10Minute.Location = new System.Drawing.Point(110, 61);
			this.btn10Minute.Name = "btn10Minute";
			this.btn10Minute.Size = new System.Drawing.Size(54, 26);
			this.btn10Minute.TabIndex = 26;
			this.btn10Minute.Tag = 10;
			this.btn10Minute.Text = ":10";
			this.toolTip.SetToolTip(this.btn10Minute, "10 Minutes");
			this.btn10Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn10Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn15Minute
			// 
			this.btn15Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn15Minute.BackColor = System.Drawing.Color.White;
			this.btn15Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn15Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn15Minute.Location = new System.Drawing.Point(163, 61);
			this.btn15Minute.Name = "btn15Minute";
			this.btn15Minute.Size = new System.Drawing.Size(54, 26);
			this.btn15Minute.TabIndex = 27;
			this.btn15Minute.Tag = 15;
			this.btn15Minute.Text = ":15";
			this.toolTip.SetToolTip(this.btn15Minute, "15 Minutes");
			this.btn15Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn15Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn00Minute
			// 
			this.btn00Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn00Minute.BackColor = System.Drawing.Color.White;
			this.btn00Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn00Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn00Minute.Location = new System.Drawing.Point(4, 61);
			this.btn00Minute.Name = "btn00Minute";
			this.btn00Minute.Size = new System.Drawing.Size(54, 26);
			this.btn00Minute.TabIndex = 24;
			this.btn00Minute.Tag = 0;
			this.btn00Minute.Text = ":00";
			this.toolTip.SetToolTip(this.btn00Minute, " 00 Minutes");
			this.btn00Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn00Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn05Minute
			// 
			this.btn05Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn05Minute.BackColor = System.Drawing.Color.White;
			this.btn05Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn05Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn05Minute.Location = new System.Drawing.Point(57, 61);
			this.btn05Minute.Name = "btn05Minute";
			this.btn05Minute.Size = new System.Drawing.Size(54, 26);
			this.btn05Minute.TabIndex = 25;
			this.btn05Minute.Tag = 5;
			this.btn05Minute.Text = ":05";
			this.toolTip.SetToolTip(this.btn05Minute, "05 Minutes");
			this.btn05Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn05Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn30Minute
			// 
			this.btn30Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn30Minute.BackColor = System.Drawing.Color.White;
			this.btn30Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn30Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn30Minute.Location = new System.Drawing.Point(4, 84);
			this.btn30Minute.Name = "btn30Minute";
			this.btn30Minute.Size = new System.Drawing.Size(54, 26);
			this.btn30Minute.TabIndex = 30;
			this.btn30Minute.Tag = 30;
			this.btn30Minute.Text = ":30";
			this.toolTip.SetToolTip(this.btn30Minute, " 30 Minutes");
			this.btn30Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn30Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn35Minute
			// 
			this.btn35Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn35Minute.BackColor = System.Drawing.Color.White;
			this.btn35Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn35Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn35Minute.Location = new System.Drawing.Point(57, 84);
			this.btn35Minute.Name = "btn35Minute";
			this.btn35Minute.Size = new System.Drawing.Size(54, 26);
			this.btn35Minute.TabIndex = 31;
			this.btn35Minute.Tag = 35;
			this.btn35Minute.Text = ":35";
			this.toolTip.SetToolTip(this.btn35Minute, " 35 Minutes");
			this.btn35Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn35Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn40Minute
			// 
			this.btn40Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn40Minute.BackColor = System.Drawing.Color.White;
			this.btn40Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn40Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn40Minute.Location = new System.Drawing.Point(110, 84);
			this.btn40Minute.Name = "btn40Minute";
			this.btn40Minute.Size = new System.Drawing.Size(54, 26);
			this.btn40Minute.TabIndex = 32;
			this.btn40Minute.Tag = 40;
			this.btn40Minute.Text = ":40";
			this.toolTip.SetToolTip(this.btn40Minute, " 40 Minutes");
			this.btn40Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn40Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn45Minute
			// 
			this.btn45Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn45Minute.BackColor = System.Drawing.Color.White;
			this.btn45Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn45Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn45Minute.Location = new System.Drawing.Point(163, 84);
			this.btn45Minute.Name = "btn45Minute";
			this.btn45Minute.Size = new System.Drawing.Size(54, 26);
			this.btn45Minute.TabIndex = 33;
			this.btn45Minute.Tag = 45;
			this.btn45Minute.Text = ":45";
			this.toolTip.SetToolTip(this.btn45Minute, " 45 Minutes");
			this.btn45Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn45Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn50Minute
			// 
			this.btn50Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn50Minute.BackColor = System.Drawing.Color.White;
			this.btn50Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn50Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn50Minute.Location = new System.Drawing.Point(216, 84);
			this.btn50Minute.Name = "btn50Minute";
			this.btn50Minute.Size = new System.Drawing.Size(54, 26);
			this.btn50Minute.TabIndex = 34;
			this.btn50Minute.Tag = 50;
			this.btn50Minute.Text = ":50";
			this.toolTip.SetToolTip(this.btn50Minute, " 50 Minutes");
			this.btn50Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn50Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// btn55Minute
			// 
			this.btn55Minute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btn55Minute.BackColor = System.Drawing.Color.White;
			this.btn55Minute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn55Minute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn55Minute.Location = new System.Drawing.Point(269, 84);
			this.btn55Minute.Name = "btn55Minute";
			this.btn55Minute.Size = new System.Drawing.Size(54, 26);
			this.btn55Minute.TabIndex = 35;
			this.btn55Minute.Tag = 55;
			this.btn55Minute.Text = ":55";
			this.toolTip.SetToolTip(this.btn55Minute, "55 Minutes");
			this.btn55Minute.Click += new System.EventHandler(LeftClickMinute);
			this.btn55Minute.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickMinutes);
			// 
			// close
			// 
			this.close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.close.Image = ((System.Drawing.Image)(resources.GetObject("close.Image")));
			this.close.Location = new System.Drawing.Point(325, 5);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(11, 11);
			this.close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.close.TabIndex = 36;
			this.close.TabStop = false;
			this.toolTip.SetToolTip(this.close, "Close");
			this.close.Click += new System.EventHandler(this.FormDeactivate);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(153)), ((System.Byte)(204)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(324, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(13, 106);
			this.panel1.TabIndex = 37;
			this.toolTip.SetToolTip(this.panel1, "To close this form, click anywhere else in the application or click the red clos" +
				"e button.");
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Location = new System.Drawing.Point(4, 56);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(319, 4);
			this.panel2.TabIndex = 38;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(2, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(22, 17);
			this.label1.TabIndex = 39;
			this.label1.Text = "AM";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.label1);
			this.panel3.Location = new System.Drawing.Point(4, 4);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(28, 26);
			this.panel3.TabIndex = 41;
			// 
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel4.Controls.Add(this.label3);
			this.panel4.Location = new System.Drawing.Point(4, 29);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(28, 26);
			this.panel4.TabIndex = 42;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(2, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(22, 17);
			this.label3.TabIndex = 39;
			this.label3.Text = "PM";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TimePickerDropdown
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.ClientSize = new System.Drawing.Size(340, 114);
			this.ControlBox = false;
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.close);
			this.Controls.Add(this.btn30Minute);
			this.Controls.Add(this.btn35Minute);
			this.Controls.Add(this.btn40Minute);
			this.Controls.Add(this.btn45Minute);
			this.Controls.Add(this.btn50Minute);
			this.Controls.Add(this.btn55Minute);
			this.Controls.Add(this.btn00Minute);
			this.Controls.Add(this.btn05Minute);
			this.Controls.Add(this.btn10Minute);
			this.Controls.Add(this.btn15Minute);
			this.Controls.Add(this.btn20Minute);
			this.Controls.Add(this.btn25Minute);
			this.Controls.Add(this.btn23Hour);
			this.Controls.Add(this.btn22Hour);
			this.Controls.Add(this.btn21Hour);
			this.Controls.Add(this.btn20Hour);
			this.Controls.Add(this.btn19Hour);
			this.Controls.Add(this.btn18Hour);
			this.Controls.Add(this.btn17Hour);
			this.Controls.Add(this.btn16Hour);
			this.Controls.Add(this.btn15Hour);
			this.Controls.Add(this.btn14Hour);
			this.Controls.Add(this.btn13Hour);
			this.Controls.Add(this.btn12Hour);
			this.Controls.Add(this.btn11Hour);
			this.Controls.Add(this.btn10Hour);
			this.Controls.Add(this.btn9Hour);
			this.Controls.Add(this.btn8Hour);
			this.Controls.Add(this.btn7Hour);
			this.Controls.Add(this.btn6Hour);
			this.Controls.Add(this.btn5Hour);
			this.Controls.Add(this.btn4Hour);
			this.Controls.Add(this.btn3Hour);
			this.Controls.Add(this.btn2Hour);
			this.Controls.Add(this.btn1Hour);
			this.Controls.Add(this.btn0Hour);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TimePickerDropdown";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "TimePickerDropdown";
			this.Click += new System.EventHandler(this.FormDeactivate);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RightClickHours);
			this.Deactivate += new System.EventHandler(this.FormDeactivate);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

	}
	
	/// <summary>
	/// Browsable(true) lists the event in the designer's property grid.
	/// </summary>
	[Browsable(true)]
	public event EventHandler ValueChanged;

	private void FireEvents()
	{
		// Raises ValueChanged with empty EventArgs only when at least one handler is attached.
		// With no subscribers it does nothing.
		if (this.ValueChanged != null)
			this.ValueChanged(this, new System.EventArgs());
	}

	        
	/// <summary>
	/// Runs on MouseUp. A right button selects the minute as a left click would, then hides the
	/// panel in the same action.
	/// </summary>
	private void RightClickMinutes(object sender, System.Windows.Forms.MouseEventArgs e) 
	{
		// MouseUp fires for every mouse button. Left clicks are ignored here because they arrive
		// through the Click event instead.
		if (e.Button == MouseButtons.Right)
		{
			Button b = (Button)sender;
			// The MouseEventArgs is passed on as the plain EventArgs that the left-click handler
			// takes.
			this.LeftClickMinute(sender, e);
			this.Hide();
		}

	}

	private void RightClickHours(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		// The form's own MouseUp is also wired here. The type check lets a right click on the form
		// background do nothing instead of failing the cast.
		if (e.Button == MouseButtons.Right && sender is Button)
		{
			Button b = (Button)sender; 
			this.LeftClickHour(sender, e);
			this.Hide();
		}
	}

	/// <summary>
	/// Hides rather than closes, so the same instance keeps its state for the next drop-down.
	/// Deactivate, a click on the form and the close image all come here.
	/// </summary>
	private void FormDeactivate(object sender, System.EventArgs e)
	{
		this.Hide();
	}

	/// <summary>
	/// Rounds the minute up to the next five-minute button, so 1–5 selects :05 and 31 selects :35.
	/// Minute 0, 56–59 and any value outside 1–55 select :00 without moving the hour, so 7:58 shows
	/// 7 and :00.
	/// </summary>
	private void SetMinute(int minute)
	{
		// Example: 12 falls in the 11–15 group and picks :15. 55 picks :55. -3 and 57 both reach
		// default and pick :00.
		switch(minute)
		{
			
			case 1:
			case 2:
			case 3:
			case 4:
			case 5: this.LeftClickMinute(this.btn05Minute, null); break;
			case 6:
			case 7:
			case 8:
			case 9:
			case 10: this.LeftClickMinute(this.btn10Minute, null); break;
			case 11:
			case 12:
			case 13:
			case 14:
			case 15: this.LeftClickMinute(this.btn15Minute, null); break;
			case 16:
			case 17:
			case 18:
			case 19:
			case 20: this.LeftClickMinute(this.btn20Minute, null); break;
			case 21:
			case 22:
			case 23:
			case 24:
			case 25: this.LeftClickMinute(this.btn25Minute, null); break;
			case 26:
			case 27:
			case 28:
			case 29:
			case 30: this.LeftClickMinute(this.btn30Minute, null); break;
			case 31:
			case 32:
			case 33:
			case 34:
			case 35: this.LeftClickMinute(this.btn35Minute, null); break;
			case 36:
			case 37:
			case 38:
			case 39:
			case 40: this.LeftClickMinute(this.btn40Minute, null); break;
			case 41:
			case 42:
			case 43:
			case 44:
			case 45: this.LeftClickMinute(this.btn45Minute, null); break;
			case 46:
			case 47:
			case 48:
			case 49:
			case 50: this.LeftClickMinute(this.btn50Minute, null); break;
			case 51:
			case 52:
			case 53:
			case 54:
			case 55: this.LeftClickMinute(this.btn55Minute, null); break;
			default: this.LeftClickMinute(this.btn00Minute, null); break;
		}
	}

	/// <summary>
	/// Picks the button by its 24-hour value. Tag holds that value while Text shows the 12-hour
	/// label, so hours 0 and 12 both read "12", one in the AM row and one in the PM row. Hours
	/// outside 0–23 leave the hour selection as it was.
	/// </summary>
	private void SetHour(int hour)
	{
		// A TimeSpan's Hours is within -23..23, so only negative hours reach the empty default
		// case. TimeSpan.MinValue is one of those.
		switch(hour)
		{
			
			case 0:  this.LeftClickHour(this.btn0Hour, null);     break;
			case 1:  this.LeftClickHour(this.btn1Hour, null);     break;
			case 2:  this.LeftClickHour(this.btn2Hour, null);     break;
			case 3:  this.LeftClickHour(this.btn3Hour, null);     break;
			case 4:  this.LeftClickHour(this.btn4Hour, null);	  break;
			case 5:  this.LeftClickHour(this.btn5Hour, null);	  break;
			case 6:  this.LeftClickHour(this.btn6Hour, null);	  break;
			case 7:  this.LeftClickHour(this.btn7Hour, null);	  break;
			case 8:  this.LeftClickHour(this.btn8Hour, null);	  break;
			case 9:  this.LeftClickHour(this.btn9Hour, null);	  break;
			case 10: this.LeftClickHour(this.btn10Hour, null);	  break;
			case 11: this.LeftClickHour(this.btn11Hour, null);	  break;
			case 12: this.LeftClickHour(this.btn12Hour, null);	  break;
			case 13: this.LeftClickHour(this.btn13Hour, null);	  break;
			case 14: this.LeftClickHour(this.btn14Hour, null);	  break;
			case 15: this.LeftClickHour(this.btn15Hour, null);	  break;
			case 16: this.LeftClickHour(this.btn16Hour, null);	  break;
			case 17: this.LeftClickHour(this.btn17Hour, null);	  break;
			case 18: this.LeftClickHour(this.btn18Hour, null);	  break;
			case 19: this.LeftClickHour(this.btn19Hour, null);	  break;
			case 20: this.LeftClickHour(this.btn20Hour, null);	  break;
			case 21: this.LeftClickHour(this.btn21Hour, null);	  break;
			case 22: this.LeftClickHour(this.btn22Hour, null);	  break;
			case 23: this.LeftClickHour(this.btn23Hour, null);	  break;
			default: break;
		}

	}

	/// <summary>
	/// The border is drawn after base.OnPaint so the lines sit on top of the background.
	/// FormBorderStyle.None leaves the form with no other frame.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e) 
	{
		base.OnPaint(e);
		// Drawing coordinates are inclusive, so the last visible pixel column is Width-1 and the
		// last row is Height-1.
		var width = this.Width - 1;
		var height = this.Height - 1;

		// Light top and left edges against dark bottom and right edges give the raised bevel. The
		// dark gray line sits one pixel inside the outer slate line.
		e.Graphics.DrawLine(Pens.LightGray,0, 0, width, 0);
		e.Graphics.DrawLine(Pens.LightGray, 0, 0, 0, height);
		// The dark gray inner lines start at 2 and stop at width-1 and height-1. This keeps them
		// inside the light top and left edges and the slate outer edges.
		e.Graphics.DrawLine(Pens.DarkGray, 2, height - 1, width - 1, height - 1);	
		e.Graphics.DrawLine(Pens.DarkGray, width - 1, 2, width - 1, height - 1);	
		// The slate gray lines use the last row and column, forming the outermost bottom and right
		// edges.
		e.Graphics.DrawLine(Pens.SlateGray, 1, height, width, height);
		e.Graphics.DrawLine(Pens.SlateGray, width, 1, width, height);
    
	}
    
    
    }
}
