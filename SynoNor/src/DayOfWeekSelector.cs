/*
 * Shows seven toggle buttons, one per weekday, and converts between their checked states and an
 * array of ICDaySpec recurrence day specs. Callers load a selection through Days or SetDays, which
 * clear every box via InitDays and then check each requested day via SetDay. Both run under the
 * haltmessaging flag, so those programmatic changes raise no AppointmentChanged. User clicks flow
 * through box_CheckedChanged, which swaps the button's background bitmap, keeps at least one day
 * checked, and then raises AppointmentChanged for the recurrence pane.
 */
using Renrero.Shared.CalendarBeans.Recurrence;
using System;
using System.Collections;
using System.Drawing;

namespace SynoNor {
    public class DayOfWeekSelector : System.Windows.Forms.UserControl {
        /// <summary>
        /// Reading returns only the checked days, in Sunday-to-Saturday order; assigning null
        /// checks Sunday alone, since the setter passes Sunday as the default to SetDays.
        /// </summary>
        public Renrero.Shared.CalendarBeans.Recurrence.ICDaySpec[] Days {
            get {
                return GetDays();
            }
            set {
                SetDays(value, DayOfWeek.Sunday);
            }
        }

        private System.Windows.Forms.CheckBox mondayBox;
        private System.Windows.Forms.CheckBox tuesdayBox;
        private System.Windows.Forms.CheckBox wednesdayBox;
        private System.Windows.Forms.CheckBox thursdayBox;
        private System.Windows.Forms.CheckBox fridayBox;
        private System.Windows.Forms.CheckBox saturdayBox;
        private System.Windows.Forms.CheckBox sundayBox;

        public event SynoNor.Properties.Properties.OnAppointmentChanged AppointmentChanged;

        private bool haltmessaging = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Shared by every instance and loaded once in the static constructor; box_CheckedChanged
        /// and InitDays choose between these two as a box's background.
        /// </summary>
        static Bitmap onBM;
        static Bitmap offBM;

        static DayOfWeekSelector() {
            // Both images are read as embedded resources from the assembly that holds
            // DayOfMonthSelector.
            offBM = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(DayOfMonthSelector)).GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG_32.bmp"));
            onBM = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(DayOfMonthSelector)).GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG_32_ON.bmp"));
        }

        public DayOfWeekSelector() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 3x3 grid of 32-pixel buttons in a 96x96 control: Mon, Tues and Wed on the top
        /// row, Thur, Fri and Sat in the middle, and Sun alone at the bottom left. Every box shares
        /// the box_CheckedChanged handler.
        /// </summary>
        private void InitializeComponent() {
            this.mondayBox = new System.Windows.Forms.CheckBox();
            this.tuesdayBox = new System.Windows.Forms.CheckBox();
            this.wednesdayBox = new System.Windows.Forms.CheckBox();
            this.thursdayBox = new System.Windows.Forms.CheckBox();
            this.fridayBox = new System.Windows.Forms.CheckBox();
            this.saturdayBox = new System.Windows.Forms.CheckBox();
            this.sundayBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mondayBox
            // 
            this.mondayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.mondayBox.BackColor = System.Drawing.SystemColors.Control;
            this.mondayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.mondayBox.Location = new System.Drawing.Point(0, 0);
            this.mondayBox.Name = "mondayBox";
            this.mondayBox.Size = new System.Drawing.Size(32, 32);
            this.mondayBox.TabIndex = 0;
            this.mondayBox.Text = "Mon";
            this.mondayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mondayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // tuesdayBox
            // 
            this.tuesdayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.tuesdayBox.BackColor = System.Drawing.SystemColors.Control;
            this.tuesdayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tuesdayBox.Location = new System.Drawing.Point(32, 0);
            this.tuesdayBox.Name = "tuesdayBox";
            this.tuesdayBox.Size = new System.Drawing.Size(32, 32);
            this.tuesdayBox.TabIndex = 1;
            this.tuesdayBox.Text = "Tues";
            this.tuesdayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tuesdayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // wednesdayBox
            // 
            this.wednesdayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.wednesdayBox.BackColor = System.Drawing.SystemColors.Control;
            this.wednesdayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wednesdayBox.Location = new System.Drawing.Point(64, 0);
            this.wednesdayBox.Name = "wednesdayBox";
            this.wednesdayBox.Size = new System.Drawing.Size(32, 32);
            this.wednesdayBox.TabIndex = 2;
            this.wednesdayBox.Text = "Wed";
            this.wednesdayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.wednesdayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // thursdayBox
            // 
            this.thursdayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.thursdayBox.BackColor = System.Drawing.SystemColors.Control;
            this.thursdayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.thursdayBox.Location = new System.Drawing.Point(0, 32);
            this.thursdayBox.Name = "thursdayBox";
            this.thursdayBox.Size = new System.Drawing.Size(32, 32);
            this.thursdayBox.TabIndex = 3;
            this.thursdayBox.Text = "Thur";
            this.thursdayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.thursdayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // fridayBox
            // 
            this.fridayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.fridayBox.BackColor = System.Drawing.SystemColors.Control;
            this.fridayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.fridayBox.Location = new System.Drawing.Point(32, 32);
            this.fridayBox.Name = "fridayBox";
            this.fridayBox.Size = new System.Drawing.Size(32, 32);
            this.fridayBox.TabIndex = 4;
            this.fridayBox.Text = "Fri";
            this.fridayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.fridayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // saturdayBox
            // 
            this.saturdayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.saturdayBox.BackColor = System.Drawing.SystemColors.Control;
            this.saturdayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.saturdayBox.Location = new System.Drawing.Point(64, 32);
            this.saturdayBox.Name = "saturdayBox";
            this.saturdayBox.Size = new System.Drawing.Size(32, 32);
            this.saturdayBox.TabIndex = 5;
            this.saturdayBox.Text = "Sat";
            this.saturdayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.saturdayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // sundayBox
            // 
            this.sundayBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.sundayBox.BackColor = System.Drawing.SystemColors.Control;
            this.sundayBox.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.sundayBox.Location = new System.Drawing.Point(0, 64);
            this.sundayBox.Name = "sundayBox";
            this.sundayBox.Size = new System.Drawing.Size(32, 32);
            this.sundayBox.TabIndex = 6;
            this.sundayBox.Text = "Sun";
            this.sundayBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.sundayBox.CheckedChanged += new System.EventHandler(this.box_CheckedChanged);
            // 
            // DayOfWeekSelector
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
            this.Controls.Add(this.fridayBox);
            this.Controls.Add(this.saturdayBox);
            this.Controls.Add(this.sundayBox);
            this.Controls.Add(this.mondayBox);
            this.Controls.Add(this.tuesdayBox);
            this.Controls.Add(this.wednesdayBox);
            this.Controls.Add(this.thursdayBox);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "DayOfWeekSelector";
            this.Size = new System.Drawing.Size(96, 96);
            this.ResumeLayout(false);

        }

        private ICDaySpec[] GetDays() {
            ArrayList result = new ArrayList();

            if (sundayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Sunday));
            }
            if (mondayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Monday));
            }
            if (tuesdayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Tuesday));
            }
            if (wednesdayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Wednesday));
            }
            if (thursdayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Thursday));
            }
            if (fridayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Friday));
            }
            if (saturdayBox.Checked) {
                result.Add(new ICDaySpec(DayOfWeek.Saturday));
            }

            // When nothing is checked the result is an empty array, not null; for example, Monday
            // and Friday checked gives [Monday, Friday].
            return (ICDaySpec[])result.ToArray(typeof(ICDaySpec));
        }

        public void SetDays(Renrero.Shared.CalendarBeans.Recurrence.ICDaySpec[] days, DayOfWeek defaultDay) {
            // Every box is unchecked first, so days replaces the earlier selection rather than
            // adding to it.
            InitDays();

            // Only null falls back to defaultDay; an empty array leaves all seven boxes unchecked.
            if (days == null) {
                SetDay(defaultDay);
                return;
            }

            foreach (ICDaySpec day in days) {
                SetDay(day.Day);
            }
        }

        private void InitDays() {
            haltmessaging = true;

            sundayBox.Checked = false;
            mondayBox.Checked = false;
            tuesdayBox.Checked = false;
            wednesdayBox.Checked = false;
            thursdayBox.Checked = false;
            fridayBox.Checked = false;
            saturdayBox.Checked = false;

            // Unchecking a box that is already unchecked raises no CheckedChanged, so the off
            // image is assigned here directly instead of being left to box_CheckedChanged.
            sundayBox.BackgroundImage = offBM;
            mondayBox.BackgroundImage = offBM;
            tuesdayBox.BackgroundImage = offBM;
            wednesdayBox.BackgroundImage = offBM;
            thursdayBox.BackgroundImage = offBM;
            fridayBox.BackgroundImage = offBM;
            saturdayBox.BackgroundImage = offBM;

            haltmessaging = false;
        }

        public void SetDay(DayOfWeek day) {
            // Checking a box still runs box_CheckedChanged, which sets the on image, but the flag
            // stops it from raising AppointmentChanged. A DayOfWeek value outside the seven cases
            // checks nothing.
            haltmessaging = true;

            switch (day) {
            case DayOfWeek.Sunday:
                sundayBox.Checked = true;
                break;
            case DayOfWeek.Monday:
                mondayBox.Checked = true;
                break;
            case DayOfWeek.Tuesday:
                tuesdayBox.Checked = true;
                break;
            case DayOfWeek.Wednesday:
                wednesdayBox.Checked = true;
                break;
            case DayOfWeek.Thursday:
                thursdayBox.Checked = true;
                break;
            case DayOfWeek.Friday:
                fridayBox.Checked = true;
                break;
            case DayOfWeek.Saturday:
                saturdayBox.Checked = true;
                break;
            }

            haltmessaging = false;
        }

        bool isAtLeastOneChecked() {
            if (sundayBox.Checked || mondayBox.Checked || tuesdayBox.Checked || wednesdayBox.Checked || thursdayBox.Checked || fridayBox.Checked || saturdayBox.Checked) {
                return true;
            }
            return false;
        }

        private void box_CheckedChanged(object sender, System.EventArgs e) {
            System.Windows.Forms.CheckBox thisbox = (System.Windows.Forms.CheckBox)sender;
            if (thisbox.Checked) {
                thisbox.BackgroundImage = onBM;
            }
            else {
                thisbox.BackgroundImage = offBM;
            }

            // Only user-driven changes get past this test.
            if (!haltmessaging) {
                // If the user unchecks the last checked day, the same box is checked again. That
                // nested CheckedChanged restores the on image under the flag, and this outer call
                // still raises AppointmentChanged.
                if (!isAtLeastOneChecked()) {
                    haltmessaging = true;
                    thisbox.Checked = true;
                    haltmessaging = false;
                }

                // Alert the boss - but with no proerty specified.
                if (AppointmentChanged != null) {
                    // The null first argument names no specific property; only the Recurrance pane
                    // is given.
                    AppointmentChanged(this, new SynoNor.Properties.AppointmentChangedEventArgs(null, SynoNor.Properties.Properties.Panes.Recurrance));
                }
            }
        }
    }
}
