/*
 * Edits an appointment's recurrence rule through WinForms and Infragistics controls. Assigning
 * Appointment calls SetAppointment, which picks the header type and then either loads the existing
 * rule or resets the controls. Loading runs in two steps: LoadGuiView shows and enables the
 * controls that the rule's frequency uses, then LoadGuiValues copies the rule's fields into them.
 * Each control's handler works the other way, writing its value into appointment.RecurrenceRule
 * and raising AppointmentChanged; the frequency list, both radio buttons and the check box also
 * rebuild view and values afterwards. The haltmessaging flag is the shared state that keeps these
 * two directions from feeding each other.
 */
namespace SynoNor.Properties {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Renrero.Shared.CalendarAgent.Calendars;
	using Renrero.Shared.CalendarBeans.Calendars;
	using Renrero.Shared.CalendarBeans.Recurrence;

	using Infragistics.Win.UltraWinSchedule;
	using Infragistics.Win.UltraWinEditors;
	using DayOfWeek = System.DayOfWeek;

	/// <summary>
	/// Pane that edits an appointment's recurrence rule; every user edit writes into
	/// appointment.RecurrenceRule and then raises AppointmentChanged so the hosting screen sees it.
	/// </summary>
	public class AppointmentRecurrance : System.Windows.Forms.UserControl {

		#region Events

		/// <summary>
		/// Raised by every handler below after an edit, always with Properties.Panes.Recurrance,
		/// and only while haltmessaging is false.
		/// </summary>
		public event Properties.OnAppointmentChanged AppointmentChanged;
		/// <summary>
		/// Carries the appointment's calendar in a CalendarEventArgs; for a frequency change,
		/// listeners get it just after AppointmentChanged.
		/// </summary>
		public event Renrero.Shared.CalendarAgent.Calendars.CalendarInfo.OnCalendarChanged CalendarChanged;

		#endregion

		#region Private Members

		/// <summary>
		/// Null means no appointment is being edited; SetAppointment then shows the reset state
		/// with every frequency-specific control hidden.
		/// </summary>
		Appointment appointment;
		/// <summary>
		/// While true, control events raised by code that fills the GUI must not write back into
		/// the rule or raise events; without it, loading a rule would overwrite it with half-filled
		/// control values.
		/// </summary>
		bool haltmessaging = false;

		#endregion

		#region Public Properties

		/// <summary>
		/// Hidden from the designer's property grid, since its value only exists at run time.
		/// </summary>
		[Browsable(false)]
		public Appointment Appointment {
			get { return appointment; }
			set {
				appointment = value;
				// Any assignment, including null or the same object again, rebuilds the whole
				// pane; listeners are not told, because SetAppointment holds haltmessaging while
				// loading.
				this.SetAppointment ();
			}
		}

		#endregion

		#region VisualDesigner Variables
		/// <summary>
		/// Yearly "On the:" toggle; it shares its position with optRecurEvery, which plays the same
		/// role for Monthly, so LoadGuiView must never show both.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkOnEvery;
		private System.Windows.Forms.RadioButton optRecurEvery;
		private System.Windows.Forms.RadioButton optRecurFollowing;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor lstRecurEveryItem;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor lstRecurEveryType;
		private System.Windows.Forms.Label lblRecurEvery;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtRecurEvery;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor lstRecurType;
		private Header header1;
		private SynoNor.DayOfWeekSelector dayOfWeekSelector;
		private SynoNor.MonthOfYearSelector monthOfYearSelector;
		private SynoNor.RecuranceEnding recuranceEnding;
		private SynoNor.DayOfMonthSelector dayOfMonthSelector;
		private System.Windows.Forms.Label everyLabel;
		private System.Windows.Forms.Label frequencyLabel;
		private System.Windows.Forms.Label everyHilight;
		private System.Windows.Forms.Label eachHilight;
		private System.Windows.Forms.Label onTheHilight;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// CreateLists must follow InitializeComponent, because it clears and refills lstRecurType,
		/// which the designer code creates and fills first.
		/// </summary>
		public AppointmentRecurrance () {
			InitializeComponent();		
			CreateLists ();
		}

		#endregion

		#region VisualDesigner Code
		/// <summary>
		/// Only the components container is disposed here; the child controls added in
		/// InitializeComponent are disposed by the base Control.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Several controls share one spot: chkOnEvery and optRecurEvery both sit at y 294, and the
		/// three selectors overlap near y 152, so only LoadGuiView's visibility choices keep them
		/// from drawing over each other. The items added here to lstRecurType are replaced by
		/// CreateLists; the other two lists keep theirs, and the index mappings in
		/// setEveryTypeValue and setEveryItemValue depend on their order.
		/// </summary>
		private void InitializeComponent() {
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem17 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem16 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem22 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem21 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem20 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem27 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem26 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem25 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem32 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem31 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem30 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem35 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem37 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem36 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem40 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem42 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem41 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem45 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem47 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem46 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem50 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem52 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem51 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem55 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem57 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem56 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem63 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem62 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem61 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem68 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem67 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem66 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem73 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem72 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem71 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem78 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem77 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem76 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem83 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem82 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem81 = new Infragistics.Win.ValueListItem();
			this.chkOnEvery = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.optRecurEvery = new System.Windows.Forms.RadioButton();
			this.optRecurFollowing = new System.Windows.Forms.RadioButton();
			this.lstRecurEveryItem = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lstRecurEveryType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lblRecurEvery = new System.Windows.Forms.Label();
			this.txtRecurEvery = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.everyLabel = new System.Windows.Forms.Label();
			this.lstRecurType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.header1 = new SynoNor.Header();
			this.dayOfWeekSelector = new SynoNor.DayOfWeekSelector();
			this.monthOfYearSelector = new SynoNor.MonthOfYearSelector();
			this.recuranceEnding = new SynoNor.RecuranceEnding();
			this.dayOfMonthSelector = new SynoNor.DayOfMonthSelector();
			this.frequencyLabel = new System.Windows.Forms.Label();
			this.everyHilight = new System.Windows.Forms.Label();
			this.eachHilight = new System.Windows.Forms.Label();
			this.onTheHilight = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// chkOnEvery
			// 
			this.chkOnEvery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.FontData.BoldAsString = "True";
			appearance1.FontData.Name = "Verdana";
			appearance1.FontData.SizeInPoints = 8F;
			this.chkOnEvery.Appearance = appearance1;
			this.chkOnEvery.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.chkOnEvery.Location = new System.Drawing.Point(0, 294);
			this.chkOnEvery.Name = "chkOnEvery";
			this.chkOnEvery.Size = new System.Drawing.Size(172, 16);
			this.chkOnEvery.TabIndex = 28;
			this.chkOnEvery.Text = "On the:";
			this.chkOnEvery.CheckStateChanged += new System.EventHandler(this.chkOnEvery_Click);
			// 
			// optRecurEvery
			// 
			this.optRecurEvery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.optRecurEvery.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.optRecurEvery.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optRecurEvery.Location = new System.Drawing.Point(0, 294);
			this.optRecurEvery.Name = "optRecurEvery";
			this.optRecurEvery.Size = new System.Drawing.Size(172, 16);
			this.optRecurEvery.TabIndex = 27;
			this.optRecurEvery.Text = "On The:";
			this.optRecurEvery.Click += new System.EventHandler(this.optRecurEvery_Click);
			// 
			// optRecurFollowing
			// 
			this.optRecurFollowing.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.optRecurFollowing.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.optRecurFollowing.Location = new System.Drawing.Point(0, 153);
			this.optRecurFollowing.Name = "optRecurFollowing";
			this.optRecurFollowing.Size = new System.Drawing.Size(160, 16);
			this.optRecurFollowing.TabIndex = 26;
			this.optRecurFollowing.Text = "Each:";
			this.optRecurFollowing.Click += new System.EventHandler(this.optRecurFollowing_Click);
			// 
			// lstRecurEveryItem
			// 
			this.lstRecurEveryItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance2.FontData.BoldAsString = "False";
			appearance2.FontData.Name = "Tahoma";
			appearance2.FontData.SizeInPoints = 7F;
			this.lstRecurEveryItem.Appearance = appearance2;
			this.lstRecurEveryItem.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem1.DataValue = "ValueListItem6";
			valueListItem1.DisplayText = "Sunday";
			valueListItem8.DataValue = valueListItem1;
			valueListItem8.DisplayText = "Sunday";
			valueListItem7.DataValue = valueListItem8;
			valueListItem7.DisplayText = "Sunday";
			valueListItem3.DataValue = "ValueListItem0";
			valueListItem3.DisplayText = "Monday";
			valueListItem9.DataValue = valueListItem3;
			valueListItem9.DisplayText = "Monday";
			valueListItem10.DataValue = valueListItem9;
			valueListItem10.DisplayText = "Monday";
			valueListItem5.DataValue = "ValueListItem1";
			valueListItem5.DisplayText = "Tuesday";
			valueListItem11.DataValue = valueListItem5;
			valueListItem11.DisplayText = "Tuesday";
			valueListItem12.DataValue = valueListItem11;
			valueListItem12.DisplayText = "Tuesday";
			valueListItem15.DataValue = "ValueListItem2";
			valueListItem15.DisplayText = "Wednesday";
			valueListItem16.DataValue = valueListItem15;
			valueListItem16.DisplayText = "Wednesday";
			valueListItem17.DataValue = valueListItem16;
			valueListItem17.DisplayText = "Wednesday";
			valueListItem20.DataValue = "ValueListItem3";
			valueListItem20.DisplayText = "Thursday";
			valueListItem21.DataValue = valueListItem20;
			valueListItem21.DisplayText = "Thursday";
			valueListItem22.DataValue = valueListItem21;
			valueListItem22.DisplayText = "Thursday";
			valueListItem25.DataValue = "ValueListItem4";
			valueListItem25.DisplayText = "Friday";
			valueListItem26.DataValue = valueListItem25;
			valueListItem26.DisplayText = "Friday";
			valueListItem27.DataValue = valueListItem26;
			valueListItem27.DisplayText = "Friday";
			valueListItem30.DataValue = "ValueListItem5";
			valueListItem30.DisplayText = "Saturday";
			valueListItem31.DataValue = valueListItem30;
			valueListItem31.DisplayText = "Saturday";
			valueListItem32.DataValue = valueListItem31;
			valueListItem32.DisplayText = "Saturday";
			this.lstRecurEveryItem.Items.Add(valueListItem7);
			this.lstRecurEveryItem.Items.Add(valueListItem10);
			this.lstRecurEveryItem.Items.Add(valueListItem12);
			this.lstRecurEveryItem.Items.Add(valueListItem17);
			this.lstRecurEveryItem.Items.Add(valueListItem22);
			this.lstRecurEveryItem.Items.Add(valueListItem27);
			this.lstRecurEveryItem.Items.Add(valueListItem32);
			this.lstRecurEveryItem.Location = new System.Drawing.Point(72, 314);
			this.lstRecurEveryItem.Name = "lstRecurEveryItem";
			this.lstRecurEveryItem.Nullable = false;
			this.lstRecurEveryItem.Size = new System.Drawing.Size(84, 20);
			this.lstRecurEveryItem.TabIndex = 7;
			this.lstRecurEveryItem.Text = null;
			this.lstRecurEveryItem.SelectionChanged += new System.EventHandler(this.lstRecurEveryItem_ValueChanged);
			// 
			// lstRecurEveryType
			// 
			this.lstRecurEveryType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			appearance3.FontData.BoldAsString = "False";
			appearance3.FontData.Name = "Tahoma";
			appearance3.FontData.SizeInPoints = 7F;
			this.lstRecurEveryType.Appearance = appearance3;
			this.lstRecurEveryType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem36.DataValue = 0;
			valueListItem36.DisplayText = "First";
			valueListItem37.DataValue = valueListItem36;
			valueListItem37.DisplayText = "First";
			valueListItem35.DataValue = valueListItem37;
			valueListItem35.DisplayText = "First";
			valueListItem41.DataValue = 1;
			valueListItem41.DisplayText = "Second";
			valueListItem42.DataValue = valueListItem41;
			valueListItem42.DisplayText = "Second";
			valueListItem40.DataValue = valueListItem42;
			valueListItem40.DisplayText = "Second";
			valueListItem46.DataValue = 2;
			valueListItem46.DisplayText = "Third";
			valueListItem47.DataValue = valueListItem46;
			valueListItem47.DisplayText = "Third";
			valueListItem45.DataValue = valueListItem47;
			valueListItem45.DisplayText = "Third";
			valueListItem51.DataValue = 3;
			valueListItem51.DisplayText = "Fourth";
			valueListItem52.DataValue = valueListItem51;
			valueListItem52.DisplayText = "Fourth";
			valueListItem50.DataValue = valueListItem52;
			valueListItem50.DisplayText = "Fourth";
			valueListItem56.DataValue = 4;
			valueListItem56.DisplayText = "Last";
			valueListItem57.DataValue = valueListItem56;
			valueListItem57.DisplayText = "Last";
			valueListItem55.DataValue = valueListItem57;
			valueListItem55.DisplayText = "Last";
			this.lstRecurEveryType.Items.Add(valueListItem35);
			this.lstRecurEveryType.Items.Add(valueListItem40);
			this.lstRecurEveryType.Items.Add(valueListItem45);
			this.lstRecurEveryType.Items.Add(valueListItem50);
			this.lstRecurEveryType.Items.Add(valueListItem55);
			this.lstRecurEveryType.Location = new System.Drawing.Point(4, 314);
			this.lstRecurEveryType.Name = "lstRecurEveryType";
			this.lstRecurEveryType.Nullable = false;
			this.lstRecurEveryType.Size = new System.Drawing.Size(64, 20);
			this.lstRecurEveryType.TabIndex = 6;
			this.lstRecurEveryType.Text = null;
			this.lstRecurEveryType.SelectionChanged += new System.EventHandler(this.lstRecurEveryType_ValueChanged);
			// 
			// lblRecurEvery
			// 
			this.lblRecurEvery.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblRecurEvery.Location = new System.Drawing.Point(64, 124);
			this.lblRecurEvery.Name = "lblRecurEvery";
			this.lblRecurEvery.Size = new System.Drawing.Size(92, 20);
			this.lblRecurEvery.TabIndex = 2;
			this.lblRecurEvery.Text = "day(s)";
			this.lblRecurEvery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtRecurEvery
			// 
			this.txtRecurEvery.Location = new System.Drawing.Point(4, 124);
			this.txtRecurEvery.MaskInput = "nnn";
			this.txtRecurEvery.MaxValue = 365;
			this.txtRecurEvery.MinValue = 1;
			this.txtRecurEvery.Name = "txtRecurEvery";
			this.txtRecurEvery.PromptChar = ' ';
			this.txtRecurEvery.Size = new System.Drawing.Size(56, 21);
			this.txtRecurEvery.TabIndex = 1;
			this.txtRecurEvery.Value = 1;
			this.txtRecurEvery.ValueChanged += new System.EventHandler(this.txtRecurEvery_ValueChanged);
			// 
			// everyLabel
			// 
			this.everyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.everyLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.everyLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.everyLabel.Location = new System.Drawing.Point(0, 104);
			this.everyLabel.Name = "everyLabel";
			this.everyLabel.Size = new System.Drawing.Size(172, 16);
			this.everyLabel.TabIndex = 18;
			this.everyLabel.Text = " Every";
			// 
			// lstRecurType
			// 
			this.lstRecurType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstRecurType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem61.DataValue = "ValueListItem0";
			valueListItem61.DisplayText = "None";
			valueListItem62.DataValue = valueListItem61;
			valueListItem62.DisplayText = "None";
			valueListItem63.DataValue = valueListItem62;
			valueListItem63.DisplayText = "None";
			valueListItem66.DataValue = "ValueListItem1";
			valueListItem66.DisplayText = "Daily";
			valueListItem67.DataValue = valueListItem66;
			valueListItem67.DisplayText = "Daily";
			valueListItem68.DataValue = valueListItem67;
			valueListItem68.DisplayText = "Daily";
			valueListItem71.DataValue = "ValueListItem2";
			valueListItem71.DisplayText = "Weekly";
			valueListItem72.DataValue = valueListItem71;
			valueListItem72.DisplayText = "Weekly";
			valueListItem73.DataValue = valueListItem72;
			valueListItem73.DisplayText = "Weekly";
			valueListItem76.DataValue = "ValueListItem3";
			valueListItem76.DisplayText = "Monthly";
			valueListItem77.DataValue = valueListItem76;
			valueListItem77.DisplayText = "Monthly";
			valueListItem78.DataValue = valueListItem77;
			valueListItem78.DisplayText = "Monthly";
			valueListItem81.DataValue = "ValueListItem4";
			valueListItem81.DisplayText = "Yearly";
			valueListItem82.DataValue = valueListItem81;
			valueListItem82.DisplayText = "Yearly";
			valueListItem83.DataValue = valueListItem82;
			valueListItem83.DisplayText = "Yearly";
			this.lstRecurType.Items.Add(valueListItem63);
			this.lstRecurType.Items.Add(valueListItem68);
			this.lstRecurType.Items.Add(valueListItem73);
			this.lstRecurType.Items.Add(valueListItem78);
			this.lstRecurType.Items.Add(valueListItem83);
			this.lstRecurType.Location = new System.Drawing.Point(4, 75);
			this.lstRecurType.Name = "lstRecurType";
			this.lstRecurType.Nullable = false;
			this.lstRecurType.Size = new System.Drawing.Size(164, 21);
			this.lstRecurType.TabIndex = 0;
			this.lstRecurType.Text = null;
			this.lstRecurType.ValueChanged += new System.EventHandler(this.lstRecurType_ValueChanged);
			// 
			// header1
			// 
			this.header1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.header1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.header1.Location = new System.Drawing.Point(0, 0);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(172, 48);
			this.header1.TabIndex = 29;
			this.header1.Type = SynoNor.Header.Types.Appointment;
			// 
			// dayOfWeekSelector
			// 
			this.dayOfWeekSelector.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.dayOfWeekSelector.Days = new Renrero.Shared.CalendarBeans.Recurrence.ICDaySpec[0];
			this.dayOfWeekSelector.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dayOfWeekSelector.Location = new System.Drawing.Point(4, 152);
			this.dayOfWeekSelector.Name = "dayOfWeekSelector";
			this.dayOfWeekSelector.Size = new System.Drawing.Size(96, 96);
			this.dayOfWeekSelector.TabIndex = 3;
			this.dayOfWeekSelector.AppointmentChanged += new Properties.OnAppointmentChanged(this.dayOfWeekSelector_AppointmentChanged);
			// 
			// monthOfYearSelector
			// 
			this.monthOfYearSelector.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.monthOfYearSelector.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.monthOfYearSelector.Location = new System.Drawing.Point(4, 152);
			this.monthOfYearSelector.Months = new int[0];
			this.monthOfYearSelector.Name = "monthOfYearSelector";
			this.monthOfYearSelector.Size = new System.Drawing.Size(128, 96);
			this.monthOfYearSelector.TabIndex = 4;
			this.monthOfYearSelector.AppointmentChanged += new Properties.OnAppointmentChanged(this.monthOfYearSelector_AppointmentChanged);
			// 
			// recuranceEnding
			// 
			this.recuranceEnding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.recuranceEnding.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.recuranceEnding.CheckIndex = 0;
			this.recuranceEnding.Date = new System.DateTime(((long)(0)));
			this.recuranceEnding.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.recuranceEnding.Location = new System.Drawing.Point(0, 342);
			this.recuranceEnding.Name = "recuranceEnding";
			this.recuranceEnding.Size = new System.Drawing.Size(184, 100);
			this.recuranceEnding.TabIndex = 8;
			this.recuranceEnding.AppointmentChanged += new Properties.OnAppointmentChanged(this.recuranceEnding_AppointmentChanged);
			// 
			// dayOfMonthSelector
			// 
			this.dayOfMonthSelector.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.dayOfMonthSelector.Days = new int[0];
			this.dayOfMonthSelector.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dayOfMonthSelector.Location = new System.Drawing.Point(2, 173);
			this.dayOfMonthSelector.Name = "dayOfMonthSelector";
			this.dayOfMonthSelector.Size = new System.Drawing.Size(154, 112);
			this.dayOfMonthSelector.TabIndex = 5;
			this.dayOfMonthSelector.AppointmentChanged += new Properties.OnAppointmentChanged(this.dayOfMonthSelector_AppointmentChanged);

			// 
			// frequencyLabel
			// 
			this.frequencyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.frequencyLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.frequencyLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.frequencyLabel.Location = new System.Drawing.Point(0, 55);
			this.frequencyLabel.Name = "frequencyLabel";
			this.frequencyLabel.Size = new System.Drawing.Size(172, 16);
			this.frequencyLabel.TabIndex = 34;
			this.frequencyLabel.Text = " Recurrence Frequency";
			// 
			// everyHilight
			// 
			this.everyHilight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.everyHilight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(100)), ((System.Byte)(100)));
			this.everyHilight.Location = new System.Drawing.Point(0, 103);
			this.everyHilight.Name = "everyHilight";
			this.everyHilight.Size = new System.Drawing.Size(172, 1);
			this.everyHilight.TabIndex = 36;
			// 
			// eachHilight
			// 
			this.eachHilight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.eachHilight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(100)), ((System.Byte)(100)));
			this.eachHilight.Location = new System.Drawing.Point(0, 152);
			this.eachHilight.Name = "eachHilight";
			this.eachHilight.Size = new System.Drawing.Size(172, 1);
			this.eachHilight.TabIndex = 37;
			// 
			// onTheHilight
			// 
			this.onTheHilight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.onTheHilight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(100)), ((System.Byte)(100)));
			this.onTheHilight.Location = new System.Drawing.Point(0, 293);
			this.onTheHilight.Name = "onTheHilight";
			this.onTheHilight.Size = new System.Drawing.Size(172, 1);
			this.onTheHilight.TabIndex = 38;
			
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(200)), ((System.Byte)(200)), ((System.Byte)(200)));
			this.panel1.Location = new System.Drawing.Point(-1, 47);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(186, 10);
			this.panel1.TabIndex = 52;
			
			// 
			// AppointmentRecurrance
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Controls.Add(this.onTheHilight);
			this.Controls.Add(this.eachHilight);
			this.Controls.Add(this.everyHilight);
			this.Controls.Add(this.frequencyLabel);
			this.Controls.Add(this.recuranceEnding);
			this.Controls.Add(this.header1);
			this.Controls.Add(this.lblRecurEvery);
			this.Controls.Add(this.optRecurFollowing);
			this.Controls.Add(this.lstRecurEveryItem);
			this.Controls.Add(this.lstRecurEveryType);
			this.Controls.Add(this.txtRecurEvery);
			this.Controls.Add(this.everyLabel);
			this.Controls.Add(this.lstRecurType);
			this.Controls.Add(this.chkOnEvery);
			this.Controls.Add(this.dayOfWeekSelector);
			this.Controls.Add(this.monthOfYearSelector);
			this.Controls.Add(this.dayOfMonthSelector);
			this.Controls.Add(this.optRecurEvery);
			this.Controls.Add(this.panel1);
			this.Name = "AppointmentRecurrance";
			this.Size = new System.Drawing.Size(172, 448);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Private Methods

		private void SetAppointment () {
			// A null appointment or a Global, Room or Unavailability calendar gets the plain
			// header; every other calendar type gets the secure header.
			if (appointment == null || appointment.Calendar.Type == ICCalendar.Types.Standard || appointment.Calendar.Type == ICCalendar.Types.Outlook || appointment.Calendar.Type == ICCalendar.Types.Palm) {
				this.header1.Type = Header.Types.Appointment;
			} else {
				this.header1.Type = Header.Types.SecureAppointment;
			}

			// Set around both load paths so that programmatic selection changes do not reach the
			// handlers.
			this.haltmessaging = true;
			// Both the appointment and its rule must exist, because LoadGuiView and LoadGuiValues
			// read the rule's fields without checking it for null.
			if (appointment != null && appointment.RecurrenceRule != null) {
				LoadGuiView (appointment.RecurrenceRule);
				LoadGuiValues (appointment.RecurrenceRule);
			}
			else {
				InitGuiView ();
				InitGuiValues ();
			}
			this.haltmessaging = false;
		}

		/// <summary>
		/// Does nothing when no appointment is set; the overload below dereferences the rule, so it
		/// needs a non-null RecurrenceRule.
		/// </summary>
		public void LoadGuiValues () {
			if (appointment != null) LoadGuiValues (appointment.RecurrenceRule);
		}

		/// <summary>
		/// Sets haltmessaging itself and clears it on exit, so a caller that had it set (such as
		/// SetAppointment) sees it false afterwards. Also dereferences appointment, so an
		/// appointment must be set.
		/// </summary>
		public void LoadGuiValues (ICRecurrence rule) {
			this.haltmessaging = true;
			// Relies on the list order matching Freq values shifted by one: with Freq.DAILY as 1,
			// index 0 is "Daily" here, although CreateLists puts "None" at index 0, so this offset
			// only lines up if Freq numbering starts accordingly.
			lstRecurType.SelectedIndex = (int) rule.Frequency - 1;
			txtRecurEvery.Value = rule.Interval;
			
			// Weekly needs no option state here, since the day-of-week selector is filled below
			// for every frequency.
			switch (rule.Frequency) {	
				case ICRecurrence.Freq.Weekly: break;
				// The radio button follows the rule: listed month days mean "Each:", anything else
				// means "On the:". Example: a rule with month days 1 and 15 checks
				// optRecurFollowing.
				case ICRecurrence.Freq.Monthly:
					if (rule.IsMonthDaysSpecified ()) {
						optRecurFollowing.Checked = true;
						optRecurEvery.Checked = false;
					} else {
						optRecurFollowing.Checked = false;
						optRecurEvery.Checked = true; 
					} 
					break;
				case ICRecurrence.Freq.Yearly:
					// For Yearly the box is only ever checked here, never unchecked, so its
					// earlier state stays when the rule has no monthly day spec.
					if (rule.IsDaySpecMonthly ()) chkOnEvery.Checked = true;
					break;
			}

			// The ending date is copied as is; InitGuiValues writes DateTime.MinValue into the
			// same control.
			recuranceEnding.Date = rule.EndingOn;
	
			// The appointment's start day, weekday and month are passed so the selectors have a
			// default when the rule lists none.
			dayOfWeekSelector.SetDays (rule.Days, appointment.StartDateTime.DayOfWeek);
			// Month days are only shown in "Each:" mode; in "On the:" mode the selector is emptied
			// so stale days are not written back.
			if (optRecurFollowing.Checked) dayOfMonthSelector.SetDays (rule.MonthDays, appointment.StartDateTime.Day);
			else dayOfMonthSelector.Days = new int[] {};
			// Example: an appointment starting in March passes 3 as the default month.
			monthOfYearSelector.SetMonths (rule.Months, appointment.StartDateTime.Month);

			// Only the first monthly day spec is shown; with none, both lists fall back to "First"
			// and "Sunday".
			ICDaySpec sp = rule.FirstMonthlyDaySpec ();
			if (sp != null) {
				setEveryItemValue (sp); setEveryTypeValue (sp);
			}
			else {
				lstRecurEveryType.SelectedIndex = 0;
				lstRecurEveryItem.SelectedIndex = 0;
			}
			this.haltmessaging = false;	
		}

		/// <summary>
		/// When an appointment is set, its rule must not be null, because the overload reads
		/// rule.Frequency directly.
		/// </summary>
		public void LoadGuiView () {
			if (appointment != null) LoadGuiView (appointment.RecurrenceRule);
		}

		/// <summary>
		/// Starts from InitGuiView, which hides and disables everything, so each case only turns on
		/// what its frequency needs. NONE and any other value leave everything hidden.
		/// </summary>
		public void LoadGuiView (ICRecurrence rule) {
			InitGuiView ();
			switch (rule.Frequency) {
				case ICRecurrence.Freq.Daily:
					everyLabel.Visible = true;
					txtRecurEvery.Visible = true;
					txtRecurEvery.Enabled = true;
					lblRecurEvery.Text = "day(s)";
					recuranceEnding.Enabled = true;
					everyHilight.Visible = true;
					break;
				// Weekly shows the same controls as Daily plus the day-of-week selector.
				case ICRecurrence.Freq.Weekly:	
					everyLabel.Visible = true;
					txtRecurEvery.Visible = true;
					txtRecurEvery.Enabled = true;												
					lblRecurEvery.Text = "week(s) on:";				
					recuranceEnding.Enabled = true;
					dayOfWeekSelector.Visible = true;
					dayOfWeekSelector.Enabled = true;
					everyHilight.Visible = true;
					break;
				// Monthly is the only case that shows the two radio buttons, the "Each:" separator
				// and the day-of-month selector.
				case ICRecurrence.Freq.Monthly:	
					everyLabel.Visible = true;
					txtRecurEvery.Visible = true;
					txtRecurEvery.Enabled = true; 
					lblRecurEvery.Text = "month(s)"; 
					recuranceEnding.Enabled = true;
					optRecurEvery.Visible = true; optRecurFollowing.Visible = true; 
					optRecurEvery.Enabled = true; optRecurFollowing.Enabled = true;
					lstRecurEveryItem.Visible = true; lstRecurEveryType.Visible = true;					
					dayOfMonthSelector.Visible = true;
					everyHilight.Visible = true; eachHilight.Visible = true; onTheHilight.Visible = true;
					
					// Month days and the "nth weekday" lists are mutually exclusive: whichever the
					// rule uses is enabled and the other disabled.
					if (rule.IsMonthDaysSpecified ()) {
						dayOfMonthSelector.Enabled = true;
						lstRecurEveryItem.Enabled = false; lstRecurEveryType.Enabled = false; 
					} else {
						dayOfMonthSelector.Enabled = false; 
						lstRecurEveryItem.Enabled = true; lstRecurEveryType.Enabled = true;  
					}
					break;		
				// Yearly shows the month selector, the check box and the nth-weekday lists
				// together, but neither the day-of-month selector nor the radio buttons.
				case ICRecurrence.Freq.Yearly:	
					lblRecurEvery.Text = "year(s) in:";
					everyLabel.Visible = true;
					txtRecurEvery.Visible = true;
					txtRecurEvery.Enabled = true; 
					recuranceEnding.Enabled = true;
					monthOfYearSelector.Enabled = true; monthOfYearSelector.Visible = true;
					chkOnEvery.Visible = true; chkOnEvery.Enabled = true; 
					lstRecurEveryItem.Visible = true; lstRecurEveryType.Visible = true;	 	
					everyHilight.Visible = true; onTheHilight.Visible = true;
					
					// The "nth weekday" lists stay disabled unless the rule already has a monthly
					// day spec.
					if (rule.IsDaySpecMonthly ()) {
						lstRecurEveryItem.Enabled = true; lstRecurEveryType.Enabled = true; 
					}
					break; 
			}
		}
	
		/// <summary>
		/// Resets the controls to a one-interval, no-end state with the first item of each list
		/// selected, without raising any change.
		/// </summary>
		public void InitGuiValues () { 
			this.haltmessaging = true;
			txtRecurEvery.Value = 1;
			// Index 0 is "None" after CreateLists, the item whose DataValue is Freq.Unset.
			lstRecurType.SelectedIndex = 0;
			
			// With optRecurFollowing checked and optRecurEvery unchecked below, the monthly
			// default after a reset is "Each:".
			optRecurFollowing.Checked = true;
			
			// Null empties all three selectors, while LoadGuiValues passes rule arrays or an empty
			// array instead.
			dayOfWeekSelector.Days = null;
			monthOfYearSelector.Months = null;
			dayOfMonthSelector.Days = null;

			recuranceEnding.Date = DateTime.MinValue;

			chkOnEvery.Checked = false; 
			optRecurEvery.Checked = false; 
			
			lstRecurEveryItem.SelectedIndex = 0;
			lstRecurEveryType.SelectedIndex = 0;
			this.haltmessaging = false;		
		}

		/// <summary>
		/// Leaves lstRecurType, the header and the section labels alone, so a frequency can always
		/// be chosen. The three selectors are only hidden here; LoadGuiView sets their Enabled
		/// state in the cases that show them.
		/// </summary>
		public void InitGuiView () {
			dayOfWeekSelector.Visible = false;
			dayOfMonthSelector.Visible = false;
			monthOfYearSelector.Visible = false;
			lblRecurEvery.Text = "";
			everyLabel.Visible = false;
			everyHilight.Visible = false; eachHilight.Visible = false; onTheHilight.Visible = false;
			txtRecurEvery.Visible = false;
			txtRecurEvery.Enabled = false;
			optRecurFollowing.Visible = false; optRecurEvery.Visible = false;
			chkOnEvery.Visible = false; optRecurEvery.Visible = false; chkOnEvery.Visible = false;
			lstRecurEveryItem.Visible = false; lstRecurEveryType.Visible = false;
			optRecurFollowing.Enabled = false; optRecurEvery.Enabled = false; chkOnEvery.Enabled = false;
			recuranceEnding.Enabled = false; optRecurEvery.Enabled = false; chkOnEvery.Enabled = false;
			lstRecurEveryItem.Enabled = false; lstRecurEveryType.Enabled = false;
		}
	
		/// <summary>
		/// Replaces the designer items so each item's DataValue is an ICRecurrence.Freq, which
		/// lstRecurType_ValueChanged casts directly.
		/// </summary>
		public void CreateLists () {
			// Item order fixes the index mapping used by LoadGuiValues and InitGuiValues: None 0,
			// Daily 1, Weekly 2, Monthly 3, Yearly 4.
			lstRecurType.Items.Clear ();
			lstRecurType.Items.Add (ICRecurrence.Freq.Unset, "None");
			lstRecurType.Items.Add (ICRecurrence.Freq.Daily, "Daily");
			lstRecurType.Items.Add (ICRecurrence.Freq.Weekly, "Weekly");
			lstRecurType.Items.Add (ICRecurrence.Freq.Monthly, "Monthly");
			lstRecurType.Items.Add (ICRecurrence.Freq.Yearly, "Yearly");
		}

		/// <summary>
		/// Builds a one-element array from the two "On the:" lists, for example "Second" and
		/// "Tuesday" give a spec of Tuesday with modifier 2.
		/// </summary>
		private ICDaySpec[] GetOnEveryRecurrence () {
			ArrayList list = new ArrayList ();
			ICDaySpec sp = new ICDaySpec (this.getEveryItemValue (), this.getEveryTypeValue ());
			list.Add (sp);
			// ToArray with the element type yields an ICDaySpec[] rather than an object[], so the
			// cast succeeds; the result always holds exactly one spec.
			return (ICDaySpec[]) list.ToArray (typeof (ICDaySpec));
		}

		/// <summary>
		/// Maps list text to the spec modifier: First..Fourth give 1..4, Last gives -1, and empty
		/// or unknown text gives 1.
		/// </summary>
		private int getEveryTypeValue () {
			// Matching is by display text, so the designer's DisplayText values must keep these
			// exact spellings.
			if (lstRecurEveryType.Text == null || lstRecurEveryType.Text.Length == 0) return 1;
			switch (lstRecurEveryType.Text) {
				case "First": return 1;
				case "Second": return 2;
				case "Third": return 3;
				case "Fourth": return 4;
				case "Last": return -1;
			
			}
			return 1;
		}

		/// <summary>
		/// Empty or unknown text gives Sunday, matching the first list entry.
		/// </summary>
		private DayOfWeek getEveryItemValue () {
			if (lstRecurEveryItem.Text == null || lstRecurEveryItem.Text.Length == 0) return DayOfWeek.Sunday;
			switch (lstRecurEveryItem.Text) {
				case "Sunday": return DayOfWeek.Sunday;
				case "Monday": return DayOfWeek.Monday;
				case "Tuesday": return DayOfWeek.Tuesday;
				case "Wednesday": return DayOfWeek.Wednesday;
				case "Thursday": return DayOfWeek.Thursday;
				case "Friday": return DayOfWeek.Friday;
				case "Saturday": return DayOfWeek.Saturday;
			}
			return DayOfWeek.Sunday;
		}

		/// <summary>
		/// Inverse of getEveryTypeValue: modifier 2 selects index 1 ("Second"), and -1 selects
		/// index 4 ("Last").
		/// </summary>
		private void setEveryTypeValue (ICDaySpec spec) {
			if (spec == null) {
				lstRecurEveryType.SelectedIndex = 0;
				return;
			}
			// Any negative modifier is shown as "Last" (index 4); modifiers above 4 or equal to 0
			// fall back to "First".
			if (spec.Modifier < 0) {
				lstRecurEveryType.SelectedIndex = 4;
				return;
			}
			if (spec.Modifier > 0 && spec.Modifier <= 4) {
				lstRecurEveryType.SelectedIndex = spec.Modifier - 1;
				return;
			}
			lstRecurEveryType.SelectedIndex = 0;
		}

		/// <summary>
		/// Example: a spec for Wednesday, DayOfWeek value 3, selects index 3.
		/// </summary>
		private void setEveryItemValue (ICDaySpec spec) {
			if (spec == null) {
				lstRecurEveryItem.SelectedIndex  = 0;
				return;
			}
			// Relies on the list order Sunday..Saturday matching the DayOfWeek values 0..6.
			lstRecurEveryItem.SelectedIndex = (int) spec.Day;
		}

		#endregion

		#region Event Handling

		private void lstRecurType_ValueChanged(object sender, System.EventArgs e) {
			if (!haltmessaging) {
				// Changing the frequency resets the rule before setting the new frequency, so
				// days, months and other parts of the old frequency do not carry over; reselecting
				// the same frequency keeps them. An event that has no rule (one from the handheld
				// that does not repeat) gets one first.
				if (appointment.RecurrenceRule == null) appointment.Model.RecurrenceRule = new ICRecurrence ();
				if (appointment.RecurrenceRule != null && (ICRecurrence.Freq) lstRecurType.SelectedItem.DataValue != appointment.RecurrenceRule.Frequency) {
					appointment.RecurrenceRule.Reset ();
					appointment.RecurrenceRule.Frequency = (ICRecurrence.Freq) lstRecurType.SelectedItem.DataValue;
				}

				// View is rebuilt before values so the right controls are visible when their
				// values are set.
				LoadGuiView ();
				// LoadGuiValues sets lstRecurType again from the rule; the event that raises comes
				// back here and does nothing, because haltmessaging is set at that moment.
				LoadGuiValues ();
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
				// Only a frequency change also raises CalendarChanged.
				if (this.CalendarChanged != null) CalendarChanged (this, new CalendarEventArgs (appointment.Calendar));

			}
		}

		private void txtRecurEvery_ValueChanged(object sender, System.EventArgs e) {
			if (!haltmessaging) {
				// The editor is limited to 1..365, so the interval written here stays in that
				// range.
				if (appointment.RecurrenceRule != null) appointment.RecurrenceRule.Interval = (int) txtRecurEvery.Value;		
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
		}

		private void optRecurFollowing_Click(object sender, System.EventArgs e) {
			if (!haltmessaging && appointment != null) {
				// Clicking "Each:" empties both MonthDays and Days of the rule before the view and
				// values are rebuilt from it.
				if (appointment.RecurrenceRule != null && optRecurFollowing.Checked) {
					appointment.RecurrenceRule.MonthDays = null;		
					appointment.RecurrenceRule.Days = null;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
			// Runs even when messaging is halted or no appointment is set, so the view always
			// follows the radio buttons.
			LoadGuiView ();
			LoadGuiValues (); 
		}

		private void optRecurEvery_Click(object sender, System.EventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null && optRecurEvery.Checked) {
					// Switching to "On the:" starts from the first Sunday of the month and drops
					// any month days.
					ICDaySpec sp = ICDaySpec.FirstSundayOfTheMonth ();		
					appointment.RecurrenceRule.MonthDays = null;
					appointment.RecurrenceRule.Days = new ICDaySpec[] {sp};
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
			LoadGuiView ();
			LoadGuiValues (); 
		}

		/// <summary>
		/// Wired to CheckStateChanged, so it runs for changes made in code as well as clicks; the
		/// haltmessaging check keeps the code-made changes from writing the rule.
		/// </summary>
		private void chkOnEvery_Click(object sender, System.EventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					// Checking the box starts a yearly rule on the first Sunday of the month;
					// unchecking removes all day specs.
					if (chkOnEvery.Checked) appointment.RecurrenceRule.Days = new ICDaySpec[] { ICDaySpec.FirstSundayOfTheMonth ()};
					else appointment.RecurrenceRule.Days = null;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
			LoadGuiView ();
			LoadGuiValues (); 
		}
	
		private void lstRecurEveryType_ValueChanged(object sender, System.EventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					// Either list change rebuilds the whole spec from both lists, so Days then
					// holds exactly one spec.
					appointment.RecurrenceRule.Days = this.GetOnEveryRecurrence ();
				}

				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
			// Only the view is refreshed; reloading values here would set the lists again and
			// re-enter this handler.
			LoadGuiView ();
		}

		private void lstRecurEveryItem_ValueChanged(object sender, System.EventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					// Example: with "Last" and "Friday" selected, Days becomes a single spec of
					// Friday with modifier -1.
					appointment.RecurrenceRule.Days = this.GetOnEveryRecurrence ();
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
			LoadGuiView ();
		}

		/// <summary>
		/// The selector's event args are ignored; the selector's current Days are read and replace
		/// the rule's whole day list.
		/// </summary>
		private void dayOfWeekSelector_AppointmentChanged(object sender, AppointmentChangedEventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					appointment.RecurrenceRule.Days = dayOfWeekSelector.Days;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
		}

		/// <summary>
		/// Replaces the rule's entire month list with the selector's current one, so months removed
		/// in the selector leave the rule too.
		/// </summary>
		private void monthOfYearSelector_AppointmentChanged(object sender, AppointmentChangedEventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					appointment.RecurrenceRule.Months = monthOfYearSelector.Months;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
		}

		/// <summary>
		/// Writes only MonthDays; a Days list set through the "On the:" lists stays in the rule.
		/// </summary>
		private void dayOfMonthSelector_AppointmentChanged(object sender, AppointmentChangedEventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					appointment.RecurrenceRule.MonthDays = dayOfMonthSelector.Days;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
		}

		/// <summary>
		/// EndingOn takes the ending control's Date as is, which can be DateTime.MinValue after
		/// InitGuiValues.
		/// </summary>
		private void recuranceEnding_AppointmentChanged(object sender, AppointmentChangedEventArgs e) {
			if (!haltmessaging && appointment != null) {
				if (appointment.RecurrenceRule != null) {
					appointment.RecurrenceRule.EndingOn = recuranceEnding.Date;
				}
				if (this.AppointmentChanged != null) AppointmentChanged (this, new AppointmentChangedEventArgs (appointment, Properties.Panes.Recurrance));
			}
		}

		#endregion

	
	}
}
