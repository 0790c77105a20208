/*
 * Edits when a recurrence ends, either never or on a chosen date, with DateTime.MinValue in on
 * standing for never. Setting Date pushes on into the radio buttons and date picker through
 * SetEnding. SetEnding holds haltmessaging so the resulting control events neither overwrite on
 * nor raise AppointmentChanged. User changes to the radios or the picker update on and raise the
 * event for the recurrence pane.
 */
using System ;
using System.ComponentModel ;
using System.Drawing ;
using System.Windows.Forms ;
using System.Runtime.CompilerServices;

using SynoNor.Properties ;
using Renrero.Shared.TimePicker;

namespace SynoNor {
	/// <summary>
	/// Select when a recurrence ends.
	/// </summary>
	public class RecuranceEnding : System.Windows.Forms.UserControl {

        #region properties
        /// <summary>
        /// Setting this refreshes the controls; DateTime.MinValue selects Never.
        /// </summary>
        public DateTime Date { 
            get { return on; }
            set { on = value; SetEnding(); } 
        }
        public int CheckIndex { 
            get { return checkIndex; }
            set { checkIndex = value; SetEnding(); } 
        }
		#endregion

		#region events
		public event Properties.Properties.OnAppointmentChanged AppointmentChanged;
		#endregion

		#region internal variables
		private DateTime on = DateTime.MinValue;
		private int checkIndex = 0;
		private bool haltmessaging = false;
		#endregion 

		#region window controls
        private Renrero.Shared.TimePicker.DatePicker selEndingOn;
		private System.Windows.Forms.RadioButton neverButton;
		private System.Windows.Forms.RadioButton endsOnButton;
		private System.Windows.Forms.Label endsLabel;
		private System.Windows.Forms.Label endsHilight;
		private System.ComponentModel.Container components = null;
		#endregion

		#region construction and destruction
		public RecuranceEnding() {
			InitializeComponent();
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
		private void InitializeComponent() {
            this.selEndingOn = new Renrero.Shared.TimePicker.DatePicker();
            this.neverButton = new System.Windows.Forms.RadioButton();
            this.endsOnButton = new System.Windows.Forms.RadioButton();
            this.endsLabel = new System.Windows.Forms.Label();
            this.endsHilight = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // selEndingOn
            // 
            this.selEndingOn.Location = new System.Drawing.Point(40, 38);
            this.selEndingOn.Name = "selEndingOn";
            this.selEndingOn.ReadOnly = false;
            this.selEndingOn.Size = new System.Drawing.Size(128, 22);
            this.selEndingOn.TabIndex = 2;
            this.selEndingOn.Value = new System.DateTime(2003, 8, 2, 0, 0, 0, 0);
            this.selEndingOn.ValueChanged += new System.EventHandler(this.selEndingOn_ValueChanged);
            // 
            // neverButton
            // 
            this.neverButton.Checked = true;
            this.neverButton.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.neverButton.Location = new System.Drawing.Point(4, 21);
            this.neverButton.Name = "neverButton";
            this.neverButton.Size = new System.Drawing.Size(56, 16);
            this.neverButton.TabIndex = 0;
            this.neverButton.TabStop = true;
            this.neverButton.Text = "Never";
            this.neverButton.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // endsOnButton
            // 
            this.endsOnButton.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.endsOnButton.Location = new System.Drawing.Point(4, 41);
            this.endsOnButton.Name = "endsOnButton";
            this.endsOnButton.Size = new System.Drawing.Size(36, 16);
            this.endsOnButton.TabIndex = 1;
            this.endsOnButton.Text = "On";
            this.endsOnButton.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // endsLabel
            // 
            this.endsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.endsLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.endsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.endsLabel.Location = new System.Drawing.Point(0, 1);
            this.endsLabel.Name = "endsLabel";
            this.endsLabel.Size = new System.Drawing.Size(172, 16);
            this.endsLabel.TabIndex = 10;
            this.endsLabel.Text = "Ends";
            // 
            // endsHilight
            // 
            this.endsHilight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.endsHilight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.endsHilight.Location = new System.Drawing.Point(0, 0);
            this.endsHilight.Name = "endsHilight";
            this.endsHilight.Size = new System.Drawing.Size(172, 1);
            this.endsHilight.TabIndex = 11;
            // 
            // RecuranceEnding
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.Controls.Add(this.endsHilight);
            this.Controls.Add(this.endsLabel);
            this.Controls.Add(this.selEndingOn);
            this.Controls.Add(this.neverButton);
            this.Controls.Add(this.endsOnButton);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RecuranceEnding";
            this.Size = new System.Drawing.Size(172, 72);
            this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// Attached to both radio buttons and reads both states rather than sender. The picker is
        /// enabled or disabled even under haltmessaging, which is how SetEnding gets the right
        /// enablement.
        /// </summary>
        private void radio_CheckedChanged(object sender, EventArgs e) {
            if (neverButton.Checked) {
                selEndingOn.Enabled = false;
                if (!haltmessaging) on = DateTime.MinValue;
            } else if (endsOnButton.Checked) {
                selEndingOn.Enabled = true;
                if (!haltmessaging) on = selEndingOn.Value;
            }
            if (AppointmentChanged != null && !haltmessaging) AppointmentChanged(this, new Properties.AppointmentChangedEventArgs(null, Properties.Properties.Panes.Recurrance));
        }
        /// <summary>
        /// Under haltmessaging, picker changes made by SetEnding leave on untouched.
        /// </summary>
        private void selEndingOn_ValueChanged(object sender, EventArgs e) {
            if (!haltmessaging) {
                on = selEndingOn.Value;
                if (AppointmentChanged != null) AppointmentChanged(this, new Properties.AppointmentChangedEventArgs(null, Properties.Properties.Panes.Recurrance));
            }
        }
        /// <summary>
        /// The picker is first reset to today, so when on means never the disabled picker still
        /// shows the current date rather than an older value.
        /// </summary>
        private void SetEnding() {
            haltmessaging = true;
            // 
            // Set default value to current date.
            // 
            selEndingOn.Value = System.DateTime.Now.Date;
            if (on != System.DateTime.MinValue) {
                neverButton.Checked = false;
                endsOnButton.Checked = true;
                selEndingOn.Value = on;
            } else {
                neverButton.Checked = true;
                endsOnButton.Checked = false;
            }
            haltmessaging = false;
        }
		#endregion
	}
}
