/*
 * Carries the result of ContactEditor's email-leave check: the contact item being edited, whether
 * the email was bad or already in use, and the text describing the contact that already holds it.
 */
using System;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	public class ContactEditorEmailLeaveEventArgs : EventArgs
	{
		private ContactGroupItem contactGroupItem;
		private ContactEditor.BadItemState badItemState;
		private String contactString;
		public ContactGroupItem ContactGroupItem
		{
			get
			{
				return contactGroupItem;
			}
		}
		public ContactEditor.BadItemState BadItemState
		{
			get
			{
				return badItemState;
			}
		}
		public String ContactString
		{
			get
			{
				return contactString;
			}
		}

		/// <summary>
		/// Used for BadEmail, where no conflicting contact exists, so ContactString becomes the
		/// empty string rather than null.
		/// </summary>
		public ContactEditorEmailLeaveEventArgs(ContactGroupItem _contactGroupItem, ContactEditor.BadItemState _badItemState)
			: this(_contactGroupItem, _badItemState, "")
		{
		}

		public ContactEditorEmailLeaveEventArgs(ContactGroupItem _contactGroupItem, ContactEditor.BadItemState _badItemState, String _contactString)
		{
			contactGroupItem=_contactGroupItem;
			badItemState=_badItemState;
			contactString=_contactString;
		}
	}
}
