/*
 * Event argument type that adds no data or behavior to EventArgs.
 */
using System;
using Renrero.Shared.CalendarBeans.Contacts;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	public class ContactEditedEventArgs : EventArgs
	{
		public ContactEditedEventArgs()
		{
	
		}
	}
}
