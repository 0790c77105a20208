using System;
using System.Text;
using System.Data;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.BaseLayer;
using Renrero.Shared.DAO;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	/// <summary>
	/// A business card
	/// </summary>
	public class Contact : DirtyableObject
	{
		private string firstName;
		private string lastName;
		/// <summary>
		/// Stored lower case when set through Email; the constructors keep the value as given.
		/// </summary>
		private string email;
		/// <summary>
		/// True once the row exists in the database, so the next save issues an UPDATE instead of
		/// an INSERT.
		/// </summary>
		private bool saved;
		private bool deleted;
		private string importedFrom;

		public bool Saved
		{
			get
			{
				return saved;
			}
			set
			{
				saved = value;
			}
		}

		public bool Deleted
		{
			get
			{
				return deleted;
			}
			set
			{
				if( deleted != value )
				{
					deleted = value;
					All = true;
				}
			}
		}

		/// <summary>
		/// Checks the string, and returns false if the email address is empty
		/// or if it begins with the '@' character (the invisible unique email address character).
		/// </summary>
		public bool IsEmailDisplayable
		{
			get
			{
				// Throws when email is null; a generated address starts with '@' and is never
				// shown.
				return ( email.Length > 0 && email[0] != '@' && ValidEmail(email) );
			}
		}

		/// <summary>
		/// Very rough email check - returns true (valid) if there is an '@' sign and then a '.'   
		/// character in the email string in that order.
		/// </summary>
		public static bool ValidEmail(string email)
		{
			int lastDot = email.LastIndexOf('.');
			int first = email.IndexOf('@');
			if( lastDot >= 0 && first >= 0 && lastDot > first )
			{
				return true;
			}
			return false;
		}

		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				if ( firstName != value )
				{
					firstName = value;
					All = true;
				}
			}
		}

		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				if ( lastName != value )
				{
					lastName = value;
					All = true;
				}
			}
		}

		internal string ImportedFrom
		{
			get
			{
				return importedFrom;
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
				// Throws on null; lowering the case makes Equals and the database key ignore case.
				value = value.ToLower();
				if ( email != value )
				{
					email = value;
					All = true;
				}
			}
		}

		/// <summary>
		/// Returns email if IsEmailDisplayable is true, otherwise, returns "".  Setting it stores the
		/// value passed, or a generated unique email if the value is empty.
		/// </summary>
		public string DisplayedEmail
		{
			get
			{
				if( IsEmailDisplayable )
				{
					return email;
				}
				return "";
			}
			set
			{
				// An empty or null value gives a generated address so the contact keeps a unique
				// key.
				if( value != null && value.Length > 0 )
				{
					Email = value;
				}
				else
				{
					Email = GenerateUniqueEmail();
				}
			}
		}

		/// <summary>
		/// Each blank contact gets its own '@'-prefixed address, so blank contacts never compare
		/// equal.
		/// </summary>
		public Contact() : this ( GenerateUniqueEmail() )
		{
			
		}

		public Contact( string _email ) : this ("", "", _email )
		{

		}

		public Contact( string fname, string lname, string _email ) : this ( fname, lname, _email, false, "" )
		{
		}

		public Contact( string fname, string lname, string _email, bool _deleted, string _importedFrom)
		{
			firstName = fname;
			lastName = lname;
			email = _email;
			saved = false;
			importedFrom = _importedFrom;
			deleted = _deleted;
		}

		public Contact( Contact c )
		{
			firstName = c.FirstName;
			lastName = c.LastName;
			email = c.Email;
			saved = c.Saved;
			importedFrom = c.ImportedFrom;
			deleted = c.Deleted;
		}

		#region Dirtyable Methods
		/// <summary>
		/// Read the information from a contacts datarow.  This method sets
		/// the Database and All flags to false.
		/// </summary>
		public override bool Read(DataRow row)
		{
			try
			{
				firstName = Dao.Unquote( (string) row["fname"] );
				lastName = Dao.Unquote( (string) row["lname"] );
				email = Dao.Unquote( (string) row["email"] );
				// A null database value throws here and the row is skipped with false returned.
				deleted = (bool) (row["deleted"]);
				importedFrom = Dao.Unquote((string) row["importFrom"] );
				saved = true;
				// Only Database is cleared, as All on this class only sets Database.
				Database = false;
				return true;
			}
			catch( Exception e )
			{
				Log.WriteLine(LogLevel.CRITICAL, "Could not read Contact: " + e.Message );
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Makes up a random email address ... used when adding a blank contact to a group
		/// </summary>
		public static string GenerateUniqueEmail()
		{
			return "@" + Guid.NewGuid().ToString();
		}

		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			// A null name does not equal "", so it takes this branch and prints empty text for it.
			if ( firstName != "" || lastName != "" )
			{
				ret.Append(firstName).Append(' ').Append(lastName);
				if( IsEmailDisplayable )
				{
					ret.Append('<').Append(DisplayedEmail).Append('>');
				}
			}
			else
			{
				ret.Append(DisplayedEmail);
			}
			return ret.ToString();
		}

		/// <summary>
		/// Equality and hashing follow Email, which is lower case when set through the property.
		/// </summary>
		public override bool Equals(object obj)
		{
			return ( obj is Contact && ((Contact)obj).Email == Email );
		}

		public override int GetHashCode()
		{
			return Email.GetHashCode();
		}
	}
}
