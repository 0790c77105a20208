/*
 * Event arguments that carry one Contact, set at construction and exposed through a read-only
 * property.
 */
using System;
using Renrero.Shared.CalendarBeans.Contacts;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	public class ContactEventArgs : EventArgs
	{
		private Contact contact; 

		public Contact Contact
		{
			get{return contact;}
		}

		public ContactEventArgs(Contact _contact)
		{
			contact=_contact;
		}
	}
}
