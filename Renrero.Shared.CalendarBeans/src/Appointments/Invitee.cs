/*
 * An invitee is one attendee of an appointment, identified by email and carrying a reply status.
 * Status travels as text: ParseStatus reads the uppercase tokens and StatusString writes them, so
 * each of the six statuses survives that round trip. Read, however, takes enum member names from a
 * data row. Names are not held here; FirstName, LastName, Name and ToString all go through the
 * contact found for the email. Changing Status or Email raises the dirty flag through All, and
 * Read clears it.
 */
using System;
using System.Text;
using System.Data;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	/// <summary>
	/// An attendee of an appointment and the state of their reply
	/// </summary>
	public class Invitee : DirtyableObject
	{
		/// <summary>
		/// Participation status of an invitee
		/// </summary>
		public enum PartStatus
		{
			NeedsAction = 0,
			Declined = 1,
			Accepted = 2,
			Tentative = 3,
			Delegated = 4,
			Pending = 5
		}

		private PartStatus status;
		private string email;
		private Guid id;

		/// <summary>
		/// Converts a status string to a PartStatus.  Unknown or missing values give NeedsAction.
		/// </summary>
		public static PartStatus ParseStatus(string statString)
		{
			if( statString == null )
			{
				return PartStatus.NeedsAction;
			}
			// Matching ignores case, so "accepted" gives Accepted; "NEEDS-ACTION", empty text and
			// anything unknown fall to the default.
			switch( statString.ToUpper() )
			{
				case "DECLINED":
					return PartStatus.Declined;
				case "ACCEPTED":
					return PartStatus.Accepted;
				case "TENTATIVE":
					return PartStatus.Tentative;
				case "DELEGATED":
					return PartStatus.Delegated;
				case "PENDING":
					return PartStatus.Pending;
				default:
					return PartStatus.NeedsAction;
			}
		}

		public Invitee() : this( "" )
		{
		}

		public Invitee( string _emailAddy ) : this( "", "", _emailAddy, PartStatus.NeedsAction )
		{
		}

		public Invitee( string _emailAddy, PartStatus _status ) : this( "", "", _emailAddy, _status )
		{
		}

		public Invitee( string _fname, string _lname, string _emailAddy ) : this( _fname, _lname, _emailAddy, PartStatus.NeedsAction )
		{
		}

		/// <summary>
		/// The name arguments are not stored, since names are read from the contact matched by
		/// email. The id stays empty until ID is set.
		/// </summary>
		public Invitee( string _fname, string _lname, string _emailAddy, PartStatus _status )
		{
			id = Guid.Empty;
			email = _emailAddy;
			status = _status;
		}

		public Invitee( Invitee invitee )
		{
			id = Guid.Empty;
			email = invitee.email;
			status = invitee.Status;
		}

		#region Dirtyable Methods
		public override bool Read(DataRow result)
		{
			try
			{
				id = (Guid)result["atid"];
				email = (string)result["attendee"];
				// Enum.Parse wants a member name such as "Accepted" or a number such as "2", not
				// the uppercase tokens of StatusString; other text throws, is logged below, and
				// Read returns false.
				status = (PartStatus)Enum.Parse( typeof(PartStatus), (string)result["status"] );
				// Through the base All setter this clears the Database flag, so a freshly read
				// invitee counts as matching its row.
				All = false;
				return true;
			}
			catch( Exception e )
			{
				Log.WriteLine(LogLevel.CRITICAL, "Could not read Invitee: " + e.Message );
			}
			return false;
		}
		#endregion

		public override bool Equals(object obj)
		{
			// Equality and hashing both use Email only, so two invitees with the same address are
			// equal whatever their status; hashing needs a non-null Email.
			return ( obj is Invitee && ((Invitee)obj).Email == Email );
		}

		public override int GetHashCode()
		{
			return Email.GetHashCode();
		}

		/// <summary>
		/// The known contact for this invitee's email, or a new one if there is none
		/// </summary>
		internal Contact Contact
		{
			get
			{
				// Each access looks the email up again; for an unknown email a new Contact is
				// built on every call, so a name set through FirstName or LastName is not held by
				// this invitee.
				Contact c = ContactEngine.Instance.LookupContact(email);
				if( c == null )
				{
					c = new Contact(email);
				}
				return c;
			}
		}

		public PartStatus Status
		{
			get
			{
				return status;
			}
			set
			{
				if( status != value )
				{
					status = value;
					All = true;
				}
			}
		}

		internal Guid ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string StatusString
		{
			get
			{
				switch( Status )
				{
					case PartStatus.Tentative:
						return "TENTATIVE";
					case PartStatus.Declined:
						return "DECLINED";
					case PartStatus.Accepted:
						return "ACCEPTED";
					case PartStatus.Delegated:
						return "DELEGATED";
					case PartStatus.Pending:
						return "PENDING";
					default:
						return "NEEDS-ACTION";
				}
			}
		}

		public string Email
		{
			get
			{
				return email;
			}
			set
			{
				email = value;
				All = true;
			}
		}

		public string Name
		{
			get
			{
				// The names are joined with no separator: "Ann" and "Archer" give "AnnArcher".
				StringBuilder ret = new StringBuilder();
				if( FirstName != null && FirstName.Length > 0 )
				{
					ret.Append(FirstName);
				}
				if( LastName != null && LastName.Length > 0 )
				{
					ret.Append(LastName);
				}
				return ret.ToString();
			}
		}

		public string FirstName
		{
			get
			{
				return Contact.FirstName;
			}
			set
			{
				Contact.FirstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return Contact.LastName;
			}
			set
			{
				Contact.LastName = value;
			}
		}

		public override string ToString()
		{
			if( Contact == null )
			{
				return email;
			}
			return Contact.ToString();
		}
	}
}
