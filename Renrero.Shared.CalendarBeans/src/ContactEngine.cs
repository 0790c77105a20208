/*
 * Keeps one process-wide cache of contacts, keyed by email address, and one of groups, each loaded
 * from its data access object the first time it is read. Callers add, replace, flag or regroup
 * contacts in memory, and SaveAll writes both collections back. Reset drops both caches, so the
 * next read reloads from storage and any unsaved edits are lost. Deleting a contact removes it
 * from every group and then only flags it, so the contact stays in the in-memory collection until
 * a reload.
 */
using System.Collections;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// Cache and Factory class for all instances of Contacts and Groups
	/// use the singleton pattern to assure one single instance of a repository
	/// </summary>
	public class ContactEngine
	{
		//////////////////////////////////////
		private static ContactEngine instance;

		/// <summary>
		/// Keyed by the contact's email string; stays null until first read through the Contacts
		/// property.
		/// </summary>
		private Hashtable contacts = null;
		private GroupList groups = null;
		//////////////////////////////////////
		private ContactEngine()
		{
			Reset();
		}
		//////////////////////////////////////
		public static ContactEngine Instance
		{
			get
			{
				// Created on first access; IsInitialized reports whether that has happened without
				// creating the instance.
				if(instance == null)
					instance = new ContactEngine();
									  
				return instance; 
			}
		}

		//////////////////////////////////////
		public static bool IsInitialized
		{
			get
			{
				return !(instance == null);
			}
		}
		/////////////////////////////////////
		public ICollection AllContacts
		{
			get
			{
				return this.Contacts.Values;
			}
		}
		/////////////////////////////////////
		private Hashtable Contacts
		{
			get
			{
				// Loads once per cache lifetime; after Reset the next read creates a fresh table
				// and fills it again from storage.
				if(contacts == null)
				{
					contacts = new Hashtable();
					ContactDAO.Instance.Load(contacts);
				}
				return contacts;
			}
		}
		/////////////////////////////////////
		public GroupList AllGroups
		{
			get
			{
				if(groups == null)
				{
					groups = new GroupList();
					GroupDAO.Instance.LoadAll(groups);
				}
				return groups; 
			}
		}
		
		public Group GetGroup(string displayname)
		{
			// Linear, case-sensitive scan that returns the first group whose name matches exactly,
			// or null when none does.
			foreach(Group g in this.AllGroups)
			{
				if (g.Name == displayname)
				{
					return g;
				}
			}
			return null;
		}
		
		/////////////////////////////////////
		public Contact LookupContact(string email)
		{
			return LookupContact("", "", email);
		}

		public Contact LookupContact(string fname, string lname, string email)
		{
			string tmpEmail = email;
			// Accepts a bare address or a display form with the address in angle brackets, e.g.
			// "Name <a@b>" gives the key "a@b". A '<' with no later '>' returns null without a
			// lookup. Any other key must match a stored key exactly, and a missing key yields
			// null.
			int ltPos = email.IndexOf('<');
			if(ltPos >= 0)
			{
				int gtPos = email.IndexOf('>');
				if(gtPos > ltPos)
				{
					tmpEmail = email.Substring(ltPos + 1, gtPos - ltPos - 1);
				}
				else
				{
					return null;
				}
			}

			Contact contact = (Contact)this.Contacts[tmpEmail];
			return contact;
		}
		
		/////////////////////////////////////
		public void SaveAll()
		{
			// Nothing is written unless a cache has been loaded; the other is loaded to be saved with
			// it. A group failure is logged after contacts are saved and is not rolled back.
			if(contacts != null || groups != null)
			{
				if(!ContactDAO.Instance.Save(this.AllContacts))
				{
					Log.WriteLine(LogLevel.ERROR, "Error saving contacts");
				}
				if(!GroupDAO.Instance.Save(this.AllGroups))
				{
					Log.WriteLine(LogLevel.ERROR, " error saving links, continue to save group information ");
				}
			}
		}
	
		public void AddContact(Contact c)
		{
			// Both branches replace the stored contact under the same email with the new object,
			// so the last contact added for an address wins.
			if(this.Contacts.ContainsKey(c.Email))
			{
				if(c is ImportedContact)
				{
					this.Contacts.Remove(c.Email);
					this.Contacts.Add(c.Email, c);
				}
				else
				{
					this.Contacts.Remove(c.Email);
					this.Contacts.Add(c.Email, c);
				}
			}
			else
			{
				this.Contacts[c.Email] = c;
			}

		}
		
		public void DeleteContact(Contact c)
		{
			// Removes the contact from its groups first, so no group still lists it once it is
			// flagged.
			RemoveContactFromAllGroups(c);
			deleteContact(c);
		}

		private void deleteContact(Contact c)
		{
			// Only sets the flag; the contact is not taken out of the cache here.
			c.Deleted = true;
		}

		public void AddGroup(Group g)
		{
			// Skips the add when the list already reports that it contains this group.
			if (!this.AllGroups.Contains(g))
			{
				this.AllGroups.Add(g);
			}
		}
		
		public void AddContactToGroup(Group g, Contact c)
		{
			// Registers or replaces the contact in the cache before the group links it, so SaveAll
			// writes the contact as well as the link.
			AddContact(c);
			g.AddContact(c);
		}
		
		public void RemoveGroup(Group g)
		{
			this.AllGroups.Remove(g);
		}
		
		private void RemoveContactFromAllGroups(Contact c)
		{
			foreach(Group g in this.AllGroups)
			{
				g.RemoveContact(c);
			}
		}
		
		public void UpdateGroups(Contact oldContact, Contact newContact)
		{
			foreach(Group g in this.AllGroups)
			{
				g.ReplaceContact(oldContact, newContact);
			}
		}
		
		/// <summary>
		/// Internal, so code in this assembly, such as the tests, can force a reload from storage.
		/// </summary>
		internal void Reset()
		{
			groups = null;
			contacts = null;
		}
		
		public static bool ValidEmail(string email)
		{
			return Contact.ValidEmail(email);
		}
	}
}
