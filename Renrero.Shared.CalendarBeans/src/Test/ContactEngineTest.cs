/*
 * Tests the contact cache against the storage behind the contact and group data access objects,
 * emptying that storage in the constructor and at the start of each test. Each test changes the
 * cache, calls SaveAll and then Reset so that the next read reloads from storage, and then checks
 * the reloaded counts and fields. The engine is a shared singleton, so a cache loaded by an
 * earlier test survives unless Reset is called, as every test after the first does before building
 * its data.
 */
using Renrero.Shared.CalendarBeans.Contacts;

using csUnit;


namespace Renrero.Shared.CalendarBeans.Test
{
	/// <summary>
	/// Summary description for ContactEngineTest.
	/// </summary>
	public class ContactEngineTest
	{
		//////////////////////////////////////
		public ContactEngineTest() 
		{
			// Emptying storage here keeps data from earlier runs out of the first test.
			DeleteAll();
		}

		private void DeleteAll()
		{
			// Both stores are emptied, not only contacts, so the reloaded group counts start from
			// zero.
			ContactDAO.Instance.DeleteAll();
			GroupDAO.Instance.DeleteAll();
		}

		//////////////////////////////////////
		public void TearDown()
		{
		}

		//////////////////////////////////////
		public void testGetContacts()
		{
			DeleteAll();

			Contact c = new Contact("j@cool.com");
			c.FirstName = "Joe";
			c.LastName = "Cool";
			ContactEngine.Instance.AddContact(c);

			c = new Contact("sandy@beach.com");
			c.FirstName = "Sandy";
			c.LastName = "Beach";
			ContactEngine.Instance.AddContact(c);

			//	try to add the same email address again.
			//	make sure this isn't a dup
			ContactEngine.Instance.AddContact(c);

			///////////////////////////////////////////////
			ContactEngine.Instance.SaveAll();
			// Reset discards the cache, so this count reflects what SaveAll stored. It is two
			// because the repeated add only replaced the entry under the same email key.
			ContactEngine.Instance.Reset();
			Assert.True(ContactEngine.Instance.AllContacts.Count == 2);

			bool sandyFound=false;
			Contact joe=null;
			foreach(Contact cc in ContactEngine.Instance.AllContacts)
			{
				// Matches each reloaded contact on email and both names, which shows that every
				// field survived the save and reload.
				if(cc.Email == "j@cool.com" && cc.FirstName == "Joe" && cc.LastName == "Cool")
				{
					joe = cc;
				}
				else if(cc.Email == "sandy@beach.com" && cc.FirstName == "Sandy" && cc.LastName == "Beach")
				{
					sandyFound = true;
				}
			}

			Assert.True(joe != null && sandyFound);
		}

		//////////////////////////////////////
		public void testDeleteContact()
		{
			DeleteAll();
			ContactEngine.Instance.Reset();

			Contact c = new Contact("j@cool.com");
			c.FirstName = "Joe";
			c.LastName = "Cool";
			ContactEngine.Instance.AddContact(c);

			c = new Contact("sandy@beach.com");
			c.FirstName = "Sandy";
			c.LastName = "Beach";
			ContactEngine.Instance.AddContact(c);

			//	try to add the same email address again.
			//	make sure this isn't a dup
			ContactEngine.Instance.AddContact(c);
			
			///////////////////////////////////////////////

			ContactEngine.Instance.DeleteContact(c);		
			ContactEngine.Instance.SaveAll();
			ContactEngine.Instance.Reset();
			// DeleteContact only flagged the second contact, so this expects a flagged contact not
			// to come back from storage after the save and reload.
			Assert.True(ContactEngine.Instance.AllContacts.Count == 1);
		}
		
		public void testGetGroups()
		{
			DeleteAll();
			ContactEngine.Instance.Reset();

			Contact c = new Contact("j@cool.com");
			c.FirstName = "Joe";
			c.LastName = "Cool";
			ContactEngine.Instance.AddContact(c);

			Contact c2 = new Contact("sandy@beach.com");
			c2.FirstName = "Sandy";
			c2.LastName = "Beach";
			ContactEngine.Instance.AddContact(c2);

			Group g = new Group("testGroup");
			g.AddContact(c);
			g.AddContact(c2);
			
			ContactEngine.Instance.AddGroup(g);

			g = new Group("testGroup2");
			g.AddContact(c2);

			ContactEngine.Instance.AddGroup(g);

			///////////////////////////////////////////////

			ContactEngine.Instance.SaveAll();
			// Counted before Reset, so this checks the in-memory list rather than storage.
			Assert.True(ContactEngine.Instance.AllGroups.Count == 2);

			ContactEngine.Instance.Reset();
			// After the reload, both groups and their member lists must come back from storage.
			Assert.True(ContactEngine.Instance.AllContacts.Count == 2);
			Assert.True(ContactEngine.Instance.AllGroups.Count == 2);

			Group g2=null;
			foreach(Group gg in ContactEngine.Instance.AllGroups)
			{
				if(gg.Name == "testGroup")
				{
					Assert.True(gg.EmailList.Count == 2);
					Contact cc=null;
					foreach(string c3 in gg.EmailList)
					{
						// Builds a new contact from the first listed address instead of using the
						// cached object. The count check after RemoveContact therefore requires
						// membership to be matched by address, not by object identity.
						cc = new Contact(c3);
						break;
					}

					Assert.True(cc != null);
					gg.RemoveContact(cc);
					Assert.True(gg.EmailList.Count == 1);
				}
				else
				{
					Assert.True(gg.EmailList.Count == 1);
					g2 = gg;
				}
			}

			Assert.True(g2 != null);
			// The second group is removed only in memory. After the save and reload, one group
			// must remain while both contacts stay.
			ContactEngine.Instance.RemoveGroup(g2);
			Assert.True(ContactEngine.Instance.AllGroups.Count == 1);

			ContactEngine.Instance.SaveAll();
			ContactEngine.Instance.Reset();
			Assert.True(ContactEngine.Instance.AllContacts.Count == 2);
			Assert.True(ContactEngine.Instance.AllGroups.Count == 1);
		}
		
		public void testDirtyBits()
		{
			// Checks that edits made through properties on reloaded objects are written by SaveAll
			// with no extra engine call.
			DeleteAll();
			ContactEngine.Instance.Reset();

			Contact c = new Contact("j@cool.com");
			c.FirstName = "Joe";
			c.LastName = "Cool";
			ContactEngine.Instance.AddContact(c);

			Contact c2 = new Contact("sandy@beach.com");
			c2.FirstName = "Sandy";
			c2.LastName = "Beach";
			ContactEngine.Instance.AddContact(c2);

			Group g = new Group("testGroup");
			g.AddContact(c);
			g.AddContact(c2);
			
			ContactEngine.Instance.AddGroup(g);
			///////////////////////////////////////////////

			ContactEngine.Instance.SaveAll();
			Assert.True(ContactEngine.Instance.AllGroups.Count == 1);

			ContactEngine.Instance.Reset();
			Assert.True(ContactEngine.Instance.AllContacts.Count == 2);
			Assert.True(ContactEngine.Instance.AllGroups.Count == 1);
			
			foreach(Contact cc in ContactEngine.Instance.AllContacts)
			{
				if(cc.FirstName == "Joe")
				{
					cc.FirstName = "Shmoe";
				}
				else if(cc.FirstName == "Sandy")
				{
					cc.FirstName = "Dandy";
				}
			}

			foreach(Group gg in ContactEngine.Instance.AllGroups)
			{
				if(gg.Name == "testGroup")
				{
					gg.Name = "The flying free wheelies";
				}
			}

			// The edits were made directly on the cached objects, so SaveAll sees them; the reload
			// below proves that they reached storage.
			ContactEngine.Instance.SaveAll();
			ContactEngine.Instance.Reset();
			Assert.True(ContactEngine.Instance.AllContacts.Count == 2);
			Assert.True(ContactEngine.Instance.AllGroups.Count == 1);
			
			bool dandy = false, shmoe=false, free=false;
			foreach(Contact cc in ContactEngine.Instance.AllContacts)
			{
				if(cc.FirstName == "Shmoe")
				{
					shmoe = true;
				}
				else if(cc.FirstName == "Dandy")
				{
					dandy = true;
				}
			}
			
			foreach(Group gg in ContactEngine.Instance.AllGroups)
			{
				if(gg.Name == "The flying free wheelies")
				{
					free = true;
				}
			}

			Assert.True(dandy && shmoe && free);

			
		}
	}
}
