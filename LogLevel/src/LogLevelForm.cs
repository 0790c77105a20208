/*
 * Shows a dialog for picking one of seven logging levels, stored as a string value named LogLevel
 * under a fixed subkey of the current user's registry hive. On load, OnLoad reads the stored value
 * and checks the matching radio button. OK maps the checked button to its level name and writes it
 * back, creating the subkey if needed. Cancel closes the form without writing. Registry errors are
 * caught and ignored in both directions, so the form never reports a failure.
 */
namespace LogLevel
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class LogLevelForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// All seven buttons share groupBox1 as parent, so checking one clears the others. The
        /// designer code checks INFO as the starting choice.
        /// </summary>
        private System.Windows.Forms.RadioButton llALL;
        private System.Windows.Forms.RadioButton llDEBUG;
        private System.Windows.Forms.RadioButton llINFO;
        private System.Windows.Forms.RadioButton llWARN;
        private System.Windows.Forms.RadioButton llERROR;
        private System.Windows.Forms.RadioButton llFATAL;
        private System.Windows.Forms.RadioButton llNONE;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button okay;
        private System.Windows.Forms.Button cancel;

        ///
        /// Required designer variable.
        ///
        private System.ComponentModel.Container components = null;

        public LogLevelForm()
        {   InitializeComponent();  }

        ///
        /// Clean up any resources being used.
        ///
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {   components.Dispose();   }
            base.Dispose(disposing);
        }

        ///
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LogLevelForm));
            llALL = new System.Windows.Forms.RadioButton();
            llINFO = new System.Windows.Forms.RadioButton();
            llDEBUG = new System.Windows.Forms.RadioButton();
            llWARN = new System.Windows.Forms.RadioButton();
            llERROR = new System.Windows.Forms.RadioButton();
            llFATAL = new System.Windows.Forms.RadioButton();
            llNONE = new System.Windows.Forms.RadioButton();
            groupBox1 = new System.Windows.Forms.GroupBox();
            okay = new System.Windows.Forms.Button();
            cancel = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // llALL
            // 
            llALL.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llALL.Location = new System.Drawing.Point(16, 24);
            llALL.Name = "llALL";
            llALL.Size = new System.Drawing.Size(392, 24);
            llALL.TabIndex = 0;
            llALL.Text = "ALL - Show all messages";
            // 
            // llINFO
            // 
            llINFO.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llINFO.Checked = true;
            llINFO.Location = new System.Drawing.Point(16, 72);
            llINFO.Name = "llINFO";
            llINFO.Size = new System.Drawing.Size(392, 24);
            llINFO.TabIndex = 2;
            llINFO.TabStop = true;
            llINFO.Text = "INFO - Informational messages about standard operations of the software";
            // 
            // llDEBUG
            // 
            llDEBUG.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llDEBUG.Location = new System.Drawing.Point(16, 48);
            llDEBUG.Name = "llDEBUG";
            llDEBUG.Size = new System.Drawing.Size(392, 24);
            llDEBUG.TabIndex = 1;
            llDEBUG.Text = "DEBUG - Messages that are used by developers";
            // 
            // llWARN
            // 
            llWARN.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llWARN.Location = new System.Drawing.Point(16, 96);
            llWARN.Name = "llWARN";
            llWARN.Size = new System.Drawing.Size(392, 24);
            llWARN.TabIndex = 3;
            llWARN.Text = "WARN - Errors that are expected to happen occasionally";
            // 
            // llERROR
            // 
            llERROR.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llERROR.Location = new System.Drawing.Point(16, 120);
            llERROR.Name = "llERROR";
            llERROR.Size = new System.Drawing.Size(392, 24);
            llERROR.TabIndex = 4;
            llERROR.Text = "ERROR - Serious errors, probably indicating a bug in the code";
            // 
            // llFATAL
            // 
            llFATAL.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llFATAL.Location = new System.Drawing.Point(16, 144);
            llFATAL.Name = "llFATAL";
            llFATAL.Size = new System.Drawing.Size(392, 24);
            llFATAL.TabIndex = 5;
            llFATAL.Text = "FATAL - Fatal errors that probably require the program to shut down";
            // 
            // llNONE
            // 
            llNONE.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            llNONE.Location = new System.Drawing.Point(16, 168);
            llNONE.Name = "llNONE";
            llNONE.Size = new System.Drawing.Size(392, 24);
            llNONE.TabIndex = 6;
            llNONE.Text = "NONE - Turns logging off";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            groupBox1.Controls.Add(llALL);
            groupBox1.Controls.Add(llERROR);
            groupBox1.Controls.Add(llINFO);
            groupBox1.Controls.Add(llFATAL);
            groupBox1.Controls.Add(llNONE);
            groupBox1.Controls.Add(llDEBUG);
            groupBox1.Controls.Add(llWARN);
            groupBox1.Location = new System.Drawing.Point(16, 16);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(416, 208);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Set the logging level for all Sherpa Apps:";
            // 
            // okay
            // 
            okay.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            okay.DialogResult = System.Windows.Forms.DialogResult.OK;
            okay.Location = new System.Drawing.Point(264, 248);
            okay.Name = "okay";
            okay.TabIndex = 0;
            okay.Text = "OK";
            okay.Click += new System.EventHandler(OnOkay);
            // 
            // cancel
            // 
            cancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancel.Location = new System.Drawing.Point(352, 248);
            cancel.Name = "cancel";
            cancel.TabIndex = 1;
            cancel.Text = "Cancel";
            cancel.Click += new System.EventHandler(OnClose);
            // 
            // LogLevelForm
            // 
            AcceptButton = okay;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(448, 294);
            Controls.Add(cancel);
            Controls.Add(okay);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            Name = "LogLevelForm";
            Text = "Logging Level";
            Load += new System.EventHandler(OnLoad);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }


        /// 
        /// The main entry point for the application.
        /// 
        [STAThread]
        static void Main()
        {   Application.Run(new LogLevelForm());    }

        private void OnLoad(object sender, EventArgs e)
        {
            try 
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Renrero\\synoNor\\palmCalendar");
                // With no subkey yet, the designer default INFO stays checked.
                if (rk == null)
                {   return;   }
                // The "" default covers a missing value, and ToUpper makes the match
                // case-insensitive, so "warn" selects WARN. A non-string value makes the cast
                // throw, and the empty catch below absorbs it.
                String ll = ((String) rk.GetValue("LogLevel", "")).ToUpper();
                rk.Close();

                // An unrecognised string matches no case, which leaves INFO checked.
                switch (ll)
                {
                    case "ALL":     llALL.Checked = true;   break;
                    case "DEBUG":   llDEBUG.Checked = true; break;
                    case "INFO":    llINFO.Checked = true;  break;
                    case "WARN":    llWARN.Checked = true;  break;
                    case "ERROR":   llERROR.Checked = true; break;
                    case "FATAL":   llFATAL.Checked = true; break;
                    case "NONE":    llNONE.Checked = true;  break;
                }
            }
            catch {}
        }

        private void OnOkay(object sender, EventArgs e)
        {
            // INFO is both the fallback and the result when llINFO is checked, so INFO needs no
            // branch of its own.
            String loglevel = "INFO";

            if (llALL.Checked)          { loglevel = "ALL"; }
            else if (llDEBUG.Checked)   { loglevel = "DEBUG"; }
            else if (llWARN.Checked)    { loglevel = "WARN"; }
            else if (llERROR.Checked)   { loglevel = "ERROR"; }
            else if (llFATAL.Checked)   { loglevel = "FATAL"; }
            else if (llNONE.Checked)    { loglevel = "NONE"; }

            try {
                // CreateSubKey opens the subkey for writing, or creates it first if it is absent.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\Renrero\\synoNor\\palmCalendar");
                if (rk == null)
                {   return;     }
                rk.SetValue("LogLevel", loglevel);
                rk.Close();
            }
            catch {}

            // The form closes even when the registry write failed.
            Close();
        }

        /// <summary>
        /// Cancel is also the form's CancelButton, so pressing Escape reaches this handler too, and
        /// nothing is written.
        /// </summary>
        private void OnClose(object sender, EventArgs e)  
        { Close(); }
    }
}
