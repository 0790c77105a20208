/*
 * Shows twelve toggle buttons, one per month, and exposes the checked set as month numbers from 1
 * to 12. Callers write a set through Months or SetMonths. That path clears every box with
 * InitMonths and then checks each listed month with SetMonth, with the shared haltmessaging flag
 * raised so these changes neither enforce the one-month minimum nor raise AppointmentChanged. User
 * clicks go through box_CheckChanged, which swaps the box's background between the two shared
 * bitmaps, keeps at least one month checked, and raises AppointmentChanged for the recurrence
 * pane.
 */
using System ;
using System.Collections ;
using System.ComponentModel ;
using System.Drawing ;
using System.Runtime.CompilerServices ;
using System.Windows.Forms ;
using System.Reflection;
using SynoNor.Properties;

namespace SynoNor {

	/// <summary>
	/// Select months of the year.
	/// </summary>

	public class MonthOfYearSelector : UserControl {

		#region properties
		/// <summary>
		/// Reading builds a fresh ascending array from the boxes. Writing passes 0 as the default
		/// month, so a null array leaves every month unchecked, because 0 matches no case in
		/// SetMonth.
		/// </summary>
		public int[] Months {
			get { return GetMonths(); }
			set { SetMonths(value, 0); }
		}
		#endregion

		#region events
		/// <summary>
		/// Raised only on the user path, never while haltmessaging is set; the arguments carry null
		/// and the Recurrance pane.
		/// </summary>
		public event Properties.Properties.OnAppointmentChanged AppointmentChanged;
		#endregion

		#region inernal variables
		/// <summary>
		/// True while code, not the user, changes Checked, so box_CheckChanged only updates the
		/// background image. Each method sets it and clears it to false, not to an earlier value.
		/// </summary>
		private bool haltmessaging = false;
		#endregion

		#region window controls
		private CheckBox januaryBox;
		private CheckBox februaryBox;
		private CheckBox marchBox;
		private CheckBox aprilBox;
		private CheckBox mayBox;
		private CheckBox juneBox;
		private CheckBox julyBox;
		private CheckBox augustBox;
		private CheckBox septemberBox;
		private CheckBox octoberBox;
		private CheckBox novemberBox;
		private CheckBox decemberBox;
		private Container components = null;
		#endregion

		#region private graphics
		/// <summary>
		/// Loaded once by the static constructor and shared by every instance; onBM marks a checked
		/// month and offBM an unchecked one.
		/// </summary>
		private static Bitmap onBM;
		private static Bitmap offBM;
		#endregion
		#region construction and destruction
		public MonthOfYearSelector() {
			InitializeComponent();
		}
		static MonthOfYearSelector() {
			offBM = new Bitmap(Assembly.GetAssembly(typeof(SynoNor.DayOfMonthSelector)).GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG_32.bmp"));
			onBM = new Bitmap(Assembly.GetAssembly(typeof(SynoNor.DayOfMonthSelector)).GetManifestResourceStream("SynoNor.Images.RecurrenceSelectors.BUTTONBG_32_ON.bmp"));
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
				

		#region methods
		#region generated code
		/// <summary>
		/// Lays the boxes out as a grid of 4 columns by 3 rows of 32-pixel cells, so each column
		/// holds one quarter, January to March in the first. TabIndex instead runs across rows:
		/// January 0, April 1, July 2, October 3, February 4.
		/// </summary>
		private void InitializeComponent() {
			januaryBox = new CheckBox();
			februaryBox = new CheckBox();
			marchBox = new CheckBox();
			aprilBox = new CheckBox();
			mayBox = new CheckBox();
			juneBox = new CheckBox();
			julyBox = new CheckBox();
			augustBox = new CheckBox();
			septemberBox = new CheckBox();
			octoberBox = new CheckBox();
			novemberBox = new CheckBox();
			decemberBox = new CheckBox();
			SuspendLayout();
			// 
			// januaryBox
			// 
			januaryBox.Appearance = Appearance.Button;
			januaryBox.BackColor = SystemColors.Control;
			januaryBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			januaryBox.Location = new Point(0, 0);
			januaryBox.Name = "januaryBox";
			januaryBox.Size = new Size(32, 32);
			januaryBox.TabIndex = 0;
			januaryBox.Text = "Jan";
			januaryBox.TextAlign = ContentAlignment.MiddleCenter;
			januaryBox.CheckedChanged += new EventHandler(box_CheckChanged);
			// 
			// februaryBox
			// 
			februaryBox.Appearance = Appearance.Button;
			februaryBox.BackColor = SystemColors.Control;
			februaryBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			februaryBox.Location = new Point(0, 32);
			februaryBox.Name = "februaryBox";
			februaryBox.Size = new Size(32, 32);
			februaryBox.TabIndex = 4;
			februaryBox.Text = "Feb";
			februaryBox.TextAlign = ContentAlignment.MiddleCenter;
			februaryBox.CheckedChanged += new EventHandler(box_CheckChanged);
			// 
			// marchBox
			// 
			marchBox.Appearance = Appearance.Button;
			marchBox.BackColor = SystemColors.Control;
			marchBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			marchBox.Location = new Point(0, 64);
			marchBox.Name = "marchBox";
			marchBox.Size = new Size(32, 32);
			marchBox.TabIndex = 8;
			marchBox.Text = "Mar";
			marchBox.TextAlign = ContentAlignment.MiddleCenter;
			marchBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // aprilBox
            // 
            aprilBox.Appearance = Appearance.Button;
            aprilBox.BackColor = SystemColors.Control;
            aprilBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            aprilBox.Location = new Point(32, 0);
            aprilBox.Name = "aprilBox";
            aprilBox.Size = new Size(32, 32);
            aprilBox.TabIndex = 1;
            aprilBox.Text = "Apr";
            aprilBox.TextAlign = ContentAlignment.MiddleCenter;
            aprilBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // mayBox
            // 
            mayBox.Appearance = Appearance.Button;
            mayBox.BackColor = SystemColors.Control;
            mayBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mayBox.Location = new Point(32, 32);
            mayBox.Name = "mayBox";
            mayBox.RightToLeft = RightToLeft.No;
            mayBox.Size = new Size(32, 32);
            mayBox.TabIndex = 5;
            mayBox.Text = "May";
            mayBox.TextAlign = ContentAlignment.MiddleCenter;
            mayBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // juneBox
            // 
            juneBox.Appearance = Appearance.Button;
            juneBox.BackColor = SystemColors.Control;
            juneBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            juneBox.Location = new Point(32, 64);
            juneBox.Name = "juneBox";
            juneBox.Size = new Size(32, 32);
            juneBox.TabIndex = 9;
            juneBox.Text = "Jun";
            juneBox.TextAlign = ContentAlignment.MiddleCenter;
            juneBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // julyBox
            // 
            julyBox.Appearance = Appearance.Button;
            julyBox.BackColor = SystemColors.Control;
            julyBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            julyBox.Location = new Point(64, 0);
            julyBox.Name = "julyBox";
            julyBox.Size = new Size(32, 32);
            julyBox.TabIndex = 2;
            julyBox.Text = "Jul";
            julyBox.TextAlign = ContentAlignment.MiddleCenter;
            julyBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // augustBox
            // 
            augustBox.Appearance = Appearance.Button;
            augustBox.BackColor = SystemColors.Control;
            augustBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            augustBox.Location = new Point(64, 32);
            augustBox.Name = "augustBox";
            augustBox.Size = new Size(32, 32);
            augustBox.TabIndex = 6;
            augustBox.Text = "Aug";
            augustBox.TextAlign = ContentAlignment.MiddleCenter;
            augustBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // septemberBox
            // 
            septemberBox.Appearance = Appearance.Button;
            septemberBox.BackColor = SystemColors.Control;
            septemberBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            septemberBox.Location = new Point(64, 64);
            septemberBox.Name = "septemberBox";
            septemberBox.Size = new Size(32, 32);
            septemberBox.TabIndex = 10;
            septemberBox.Text = "Sep";
            septemberBox.TextAlign = ContentAlignment.MiddleCenter;
            septemberBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // octoberBox
            // 
            octoberBox.Appearance = Appearance.Button;
            octoberBox.BackColor = SystemColors.Control;
            octoberBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            octoberBox.Location = new Point(96, 0);
            octoberBox.Name = "octoberBox";
            octoberBox.Size = new Size(32, 32);
            octoberBox.TabIndex = 3;
            octoberBox.Text = "Oct";
            octoberBox.TextAlign = ContentAlignment.MiddleCenter;
            octoberBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // novemberBox
            // 
            novemberBox.Appearance = Appearance.Button;
            novemberBox.BackColor = SystemColors.Control;
            novemberBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            novemberBox.Location = new Point(96, 32);
            novemberBox.Name = "novemberBox";
            novemberBox.Size = new Size(32, 32);
            novemberBox.TabIndex = 7;
            novemberBox.Text = "Nov";
            novemberBox.TextAlign = ContentAlignment.MiddleCenter;
            novemberBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // decemberBox
            // 
            decemberBox.Appearance = Appearance.Button;
            decemberBox.BackColor = SystemColors.Control;
            decemberBox.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            decemberBox.Location = new Point(96, 64);
            decemberBox.Name = "decemberBox";
            decemberBox.Size = new Size(32, 32);
            decemberBox.TabIndex = 11;
            decemberBox.Text = "Dec";
            decemberBox.TextAlign = ContentAlignment.MiddleCenter;
            decemberBox.CheckedChanged += new EventHandler(box_CheckChanged);
            // 
            // MonthOfYearSelector
            //
            BackColor = Color.FromArgb(232, 232, 232);
            Controls.Add(julyBox);
            Controls.Add(augustBox);
            Controls.Add(septemberBox);
            Controls.Add(octoberBox);
            Controls.Add(novemberBox);
            Controls.Add(decemberBox);
            Controls.Add(januaryBox);
            Controls.Add(februaryBox);
            Controls.Add(marchBox);
            Controls.Add(aprilBox);
            Controls.Add(mayBox);
            Controls.Add(juneBox);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Name = "MonthOfYearSelector";
            Size = new Size(128, 96);
            ResumeLayout(false);
        }
        #endregion

        #region internal functions
        /// <summary>
        /// Determine and return which months are currently selected.
        /// </summary>
        /// <returns></returns>
        private int[] GetMonths() {
            ArrayList months = new ArrayList();
            if (januaryBox.Checked) months.Add(1);
            if (februaryBox.Checked) months.Add(2);
            if (marchBox.Checked) months.Add(3);
            if (aprilBox.Checked) months.Add(4);
            if (mayBox.Checked) months.Add(5);
            if (juneBox.Checked) months.Add(6);
            if (julyBox.Checked) months.Add(7);
            if (augustBox.Checked) months.Add(8);
            if (septemberBox.Checked) months.Add(9);
            if (octoberBox.Checked) months.Add(10);
            if (novemberBox.Checked) months.Add(11);
            if (decemberBox.Checked) months.Add(12);
            // ToArray with typeof(Int32) yields a typed array that the cast turns into int[]; with
            // nothing checked the result is empty, not null.
            return (int[]) months.ToArray(typeof(System.Int32));
        }
        /// <summary>
        /// Initialize the control with a set of months.
        /// </summary>
        /// <param name="months"></param>
        public void SetMonths(int[] months, int defaultMonth) {
            // Clearing first makes the selection exactly the given set instead of adding to the
            // current one.
            InitMonths();
            if (months == null) {
                SetMonth(defaultMonth);
                return;
            }
            // Values outside 1 to 12 are skipped and duplicates recheck the same box, so {3, 3,
            // 13} leaves only March checked.
            foreach (int month in months) {
                SetMonth(month);
            }
        }
        private void SetMonth(int month) {
            haltmessaging = true;
            switch (month) {
                case 1:
                    januaryBox.Checked = true;
                    break;
                case 2:
                    februaryBox.Checked = true;
                    break;
                case 3:
                    marchBox.Checked = true;
                    break;
                case 4:
                    aprilBox.Checked = true;
                    break;
                case 5:
                    mayBox.Checked = true;
                    break;
                case 6:
                    juneBox.Checked = true;
                    break;
                case 7:
                    julyBox.Checked = true;
                    break;
                case 8:
                    augustBox.Checked = true;
                    break;
                case 9:
                    septemberBox.Checked = true;
                    break;
                case 10:
                    octoberBox.Checked = true;
                    break;
                case 11:
                    novemberBox.Checked = true;
                    break;
                case 12:
                    decemberBox.Checked = true;
                    break;
            }
            haltmessaging = false;
        }
        /// <summary>
        /// The backgrounds are set here because CheckedChanged fires only when Checked actually
        /// changes, so a box that was already unchecked would otherwise keep its old image, or
        /// none.
        /// </summary>
        private void InitMonths() {
            haltmessaging = true;
            januaryBox.Checked = false;
            februaryBox.Checked = false;
            marchBox.Checked = false;
            aprilBox.Checked = false;
            mayBox.Checked = false;
            juneBox.Checked = false;
            julyBox.Checked = false;
            augustBox.Checked = false;
            septemberBox.Checked = false;
            octoberBox.Checked = false;
            novemberBox.Checked = false;
            decemberBox.Checked = false;
            januaryBox.BackgroundImage = offBM;
            februaryBox.BackgroundImage = offBM;
            marchBox.BackgroundImage = offBM;
            aprilBox.BackgroundImage = offBM;
            mayBox.BackgroundImage = offBM;
            juneBox.BackgroundImage = offBM;
            julyBox.BackgroundImage = offBM;
            augustBox.BackgroundImage = offBM;
            septemberBox.BackgroundImage = offBM;
            octoberBox.BackgroundImage = offBM;
            novemberBox.BackgroundImage = offBM;
            decemberBox.BackgroundImage = offBM;
            haltmessaging = false;

        }
        private bool isAtLeastOneChecked() {
            if (februaryBox.Checked ||
                marchBox.Checked ||
                aprilBox.Checked ||
                mayBox.Checked ||
                juneBox.Checked ||
                julyBox.Checked ||
                augustBox.Checked ||
                septemberBox.Checked ||
                octoberBox.Checked ||
                novemberBox.Checked ||
                decemberBox.Checked ||
                januaryBox.Checked) {
                return true;
            } else {
                return false;
            }

        }
        #endregion

        #region control events
        private void box_CheckChanged(object sender, EventArgs e) {
            CheckBox cb = (CheckBox) sender;
            if (cb.Checked) {
                cb.BackgroundImage = onBM;
            } else {
                cb.BackgroundImage = offBM;
            }
            // With the flag clear this is a user click. If it unchecked the last checked month,
            // the box is checked again under the flag, and the nested CheckedChanged call restores
            // onBM.
            if (!haltmessaging) {
                if (!isAtLeastOneChecked()) {
                    haltmessaging = true;
                    cb.Checked = true;
                    haltmessaging = false;
                }
                // Raised even when the uncheck was just reverted, so listeners may see a change
                // with no net difference.
                if (AppointmentChanged != null) AppointmentChanged(this, new Properties.AppointmentChangedEventArgs(null, Properties.Properties.Panes.Recurrance));
            }
        }
        #endregion
        #endregion
	}
}
