/*
 * A Contact subtype that adds no members; every constructor passes straight to Contact, and
 * ContactDAO.Load builds one for each row whose importFrom column is not empty.
 */
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.BaseLayer;
using Renrero.Shared.DAO;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class ImportedContact : Contact
	{
		public ImportedContact( string fname, string lname, string email, bool deleted, string importFrom ) : base( fname, lname, email, deleted, importFrom )
		{
		}

		public ImportedContact( string email ) : base( email )
		{
		
		}

		public ImportedContact() : base()
		{
		}

		public ImportedContact( ImportedContact c ) : base ( c )
		{
		}
	}
}
