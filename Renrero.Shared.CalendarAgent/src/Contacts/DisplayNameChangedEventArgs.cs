using System;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	/// <summary>
	/// Carries the name an editor now shows for its contact or group.
	/// </summary>
	public class DisplayNameChangedEventArgs : EventArgs
	{
		public string displayInfo;

		public DisplayNameChangedEventArgs(string _displayInfo)
		{
			displayInfo = _displayInfo;
		}
	}
}
