/*
 * Builds two groups from two contacts, puts both groups into a GroupList, and checks the member
 * and group counts.
 */
using csUnit;

namespace Renrero.Shared.CalendarBeans.Contacts.Test
{	
	/// <summary>
	/// Summary description for GroupListTest.
	/// </summary>
	public class GroupListTest
	{
		public GroupListTest()
		{
		}
		public void testSaveLoadDelete()
		{
			Contact ann = new Contact("ann@contact.example");
			ann.FirstName = "Ann";
			ann.LastName = "Archer";
			Contact ben = new Contact("ben@contact.example");
			ben.FirstName = "Ben";
			ben.LastName = "Baker";

			Group peeps = new Group("Peeps");
			Group moops = new Group("Moops");
			GroupList list = new GroupList();

			peeps.Add(ann);
			moops.Add(ann);
			moops.Add(ben);
			list.Add(peeps);
			list.Add(moops);

			// Ann is in both groups, yet each group stores her email once: peeps holds one address
			// and moops two.
			Assert.True( peeps.EmailList.Count == 1 );
			Assert.True( moops.EmailList.Count == 2 );
			Assert.True( list.Count == 2 );
		}
	}
}
