/*
 * Holds an appointment's invitees in an ArrayList handed to DirtyableCollection through Children,
 * so the base class's adds, inserts and removals track deletions. Lookups scan the list in order
 * and compare Email with exact, case-sensitive string equality, returning the first match.
 */
using System.Collections;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	/// <summary>
	/// The invitees of an appointment
	/// </summary>
	public class Invitees : DirtyableCollection
	{
		private IList invitees;

		public Invitees() : base()
		{
			invitees = new ArrayList();
		}

		internal override IList Children
		{
			get
			{
				return invitees;
			}
			set
			{
				invitees = value;
			}
		}

		public override int Add( object value )
		{
			// The cast makes a non-Invitee throw before the base collection records anything.
			return base.Add( (Invitee) value );
		}

		public override void Insert( int index, object value )
		{
			base.Insert( index, (Invitee) value );
		}

		public bool Contains( Invitee contact )
		{
			// Compares by the invitee's own email, the same value the list is searched on.
			return ContainsAttendeeWithEmail( contact.Email );
		}

		public bool Contains( Contact contact )
		{
			return ContainsAttendeeWithEmail( contact.Email );
		}

		public bool ContainsAttendeeWithEmail( string email )
		{
			return GetInviteeWithEmail( email ) != null;
		}

		public Invitee GetInviteeWithEmail( string email )
		{
			foreach( Invitee i in invitees )
			{
				if( i.Email == email )
				{
					return i;
				}
			}
			return null;
		}
	}
}
