using System;
using System.Windows.Forms;

namespace Renrero.Shared.TimePicker
{
	/// <summary>
	/// DatePicker's drop-down: a borderless month calendar. Picking a day keeps the time of day of
	/// the date it was opened with, raises ValueChanged and closes it.
	/// </summary>
	public class DatePickerDropdown : Form
	{
		private MonthCalendar calendar = new MonthCalendar();
		private DateTime selectedDate;

		public event EventHandler ValueChanged;

		public DatePickerDropdown()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			calendar.MaxSelectionCount = 1;
			calendar.DateSelected += new DateRangeEventHandler(OnDateSelected);
			Controls.Add(calendar);
			ClientSize = calendar.Size;
		}

		public DateTime SelectedDate
		{
			get { return selectedDate; }
			set
			{
				selectedDate = value;
				calendar.SetDate(value);
			}
		}

		private void OnDateSelected(object sender, DateRangeEventArgs e)
		{
			selectedDate = e.Start.Date + selectedDate.TimeOfDay;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
			Hide();
		}
	}
}
