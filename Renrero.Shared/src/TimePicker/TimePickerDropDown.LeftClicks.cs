using System;
using System.Windows.Forms;

namespace Renrero.Shared.TimePicker
{
    public partial class TimePickerDropdown
    {
	/// <summary>
	/// Marks the hour button (Tag holds the 24-hour value). A click also sets the hour of
	/// SelectedTime and raises ValueChanged; SetHour passes no event and only marks the button.
	/// </summary>
	private void LeftClickHour(object sender, EventArgs e)
	{
		oldHourButton = Mark(oldHourButton, (Button)sender);
		if (e != null)
		{
			selectedTime = new TimeSpan((int)oldHourButton.Tag, selectedTime.Minutes, 0);
			FireEvents();
		}
	}

	/// <summary>
	/// Marks the minute button, as LeftClickHour does for the hour.
	/// </summary>
	private void LeftClickMinute(object sender, EventArgs e)
	{
		oldMinuteButton = Mark(oldMinuteButton, (Button)sender);
		if (e != null)
		{
			selectedTime = new TimeSpan(selectedTime.Hours, (int)oldMinuteButton.Tag, 0);
			FireEvents();
		}
	}

	/// <summary>
	/// The old button gets back the colour the new one had; the new one gets the selected colour.
	/// </summary>
	private Button Mark(Button old, Button button)
	{
		if (old != button)
		{
			old.BackColor = button.BackColor;
			button.BackColor = selectedColor;
		}
		return button;
	}
    }
}
