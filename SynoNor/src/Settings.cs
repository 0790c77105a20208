/*
 * Options dialog that loads the update interval, the start-up update flag and the new-event alarm
 * time from Preferences.Instance into its controls. It shows whether Palm synchronization is
 * installed, as the constructor was told. It writes the three values back only when it closes with
 * OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;

namespace SynoNor
{
	/// <summary>
	/// Tools ▸ Options: how often the subscribed calendars are updated (minutes, 0 never), whether they are
	/// updated at start, and the alarm a new event gets. OK saves them to the registry.
	/// </summary>
	public class Settings : Form
	{
		private NumericUpDown updateInterval;
		private CheckBox updateOnStartup;
		private NumericUpDown alarmTime;

		public Settings(bool conduitInstalled)
		{
			Dialogs.Dialog.Setup(this, "Options", 340, 160);

			Label intervalLabel = new Label();
			intervalLabel.Bounds = new Rectangle(12, 14, 250, 20);
			intervalLabel.Text = "Update subscribed calendars every (minutes, 0 never):";
			updateInterval = new NumericUpDown();
			updateInterval.Name = "updateInterval";
			updateInterval.Bounds = new Rectangle(268, 12, 60, 20);
			// 10080 minutes is seven days, the longest interval offered.
			updateInterval.Maximum = 10080;
			// NumericUpDown throws when Value is set below its Minimum of 0, so a negative stored
			// interval is shown as 0.
			updateInterval.Value = Math.Max(0, Preferences.Instance.UpdateInterval);

			updateOnStartup = new CheckBox();
			updateOnStartup.Name = "updateOnStartup";
			updateOnStartup.Bounds = new Rectangle(12, 40, 316, 20);
			updateOnStartup.Text = "Update subscribed calendars at start";
			updateOnStartup.Checked = Preferences.Instance.UpdateOnStartup;

			Label alarmLabel = new Label();
			alarmLabel.Bounds = new Rectangle(12, 70, 250, 20);
			alarmLabel.Text = "Alarm of a new event (" + Preferences.Instance.AlarmDuration + " before):";
			alarmTime = new NumericUpDown();
			alarmTime.Name = "alarmTime";
			alarmTime.Bounds = new Rectangle(268, 68, 60, 20);
			alarmTime.Maximum = 999;
			// Clamped at 0 for the same reason; if the dialog is then accepted, 0 is saved in
			// place of the negative value.
			alarmTime.Value = Math.Max(0, Preferences.Instance.AlarmTime);

			Label palm = new Label();
			palm.Bounds = new Rectangle(12, 98, 316, 20);
			palm.Text = conduitInstalled ? "Palm synchronization is installed." : "Palm synchronization is not installed.";

			Controls.AddRange(new Control[] { intervalLabel, updateInterval, updateOnStartup, alarmLabel, alarmTime, palm });
			Dialogs.Dialog.AddButtons(this, 126);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Any other result, such as Cancel, leaves Preferences as they were; Save runs only
			// after all three values are set.
			if (DialogResult == DialogResult.OK)
			{
				Preferences.Instance.UpdateInterval = (int)updateInterval.Value;
				Preferences.Instance.UpdateOnStartup = updateOnStartup.Checked;
				Preferences.Instance.AlarmTime = (int)alarmTime.Value;
				Preferences.Instance.Save();
			}
			base.OnClosed(e);
		}
	}
}
