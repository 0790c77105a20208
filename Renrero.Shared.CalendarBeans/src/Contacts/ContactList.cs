/*
 * A plain list of contacts backed by an ArrayList, without the deletion tracking of the dirtyable
 * collections. Add, Insert and the indexer setter cast to Contact, so any other object throws
 * InvalidCastException. Remove, Contains and IndexOf use Equals, which for Contact compares email
 * only, so a different Contact object with the same address matches.
 */
using System;
using System.Collections;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class ContactList : IList
	{
		protected ArrayList contacts;

		public ContactList()
		{
			contacts = new ArrayList();
		}

		#region IList Members

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public object this[int index]
		{
			get
			{
				return contacts[index];
			}
			set
			{
				contacts[index] = (Contact)value;
			}
		}

		public void RemoveAt(int index)
		{
			contacts.RemoveAt(index);
		}

		public void Insert(int index, object value)
		{
			contacts.Insert(index, (Contact)value);
		}

		public void Remove(object value)
		{
			// Only the first matching entry is removed; an absent value is ignored.
			contacts.Remove(value);
		}

		public bool Contains(object value)
		{
			return contacts.Contains(value);
		}

		public void Clear()
		{
			contacts.Clear();
		}

		public int IndexOf(object value)
		{
			return contacts.IndexOf(value);
		}

		public int Add(object value)
		{
			return contacts.Add( (Contact)value );
		}


		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get
			{
				return contacts.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return contacts.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			contacts.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return contacts.SyncRoot;
			}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return contacts.GetEnumerator();
		}

		#endregion
	}
}
