using System;
using System.Collections;

namespace Renrero.Shared.CalendarBeans.Dirty
{
	/// <summary>
	/// Keeps removed children in a separate list so a save can issue deletes for them, then
	/// CommitDeleted empties it.
	/// </summary>
	public abstract class DirtyableCollection : IList
	{
		private ArrayList deleted;

		protected DirtyableCollection()
		{
			deleted = new ArrayList();
		}

		internal abstract IList Children
		{
			get;
			set;
		}

		/// <summary>
		/// Sent when items are added to or removed from this collection
		/// </summary>
		public virtual void OnDirty()
		{
			return;
		}

		/// <summary>
		/// Returns the children that are marked for save in the database
		/// </summary>
		public IList DirtyDatabaseChildren
		{
			get
			{
				ArrayList children = new ArrayList();
				// Every child must be a DirtyableObject or the cast in this loop throws.
				foreach( DirtyableObject c in Children )
				{
					if( c.Database == true ) children.Add(c);
				}
				return children;
			}
		}

		/// <summary>
		/// Children that are marked for deletion from the database
		/// </summary>
		public IList DeletedDatabaseChildren
		{
			get
			{
				return deleted;
			}
		}

		public void CommitDeleted()
		{
			deleted.Clear();
		}

		/// <summary>
		/// Removes an item without sending it to the database as a deleted item and without
		/// triggering the dirty state.  Use when adding items that already exist in the database
		/// directly to this collection.
		/// </summary>
		public void RemoveClean(object cal)
		{
			Children.Remove(cal);
		}

		public void RemoveAll()
		{
			// Walks backwards so each RemoveAt leaves the remaining lower indexes valid; every
			// child ends up in the deleted list.
			for( int i = Children.Count - 1; i >= 0; i-- )
			{
				RemoveAt(i);
			}
		}

		#region IList Members

		public virtual void Insert(int index, object value)
		{
			// An item that was removed and then added back is no longer queued for deletion.
			deleted.Remove(value);
			Children.Insert(index, value);
			OnDirty();
		}

		public virtual int Add(object value)
		{
			// Appends at the end, so the new index is the count after the insert minus one.
			Insert(Count, value);
			return Count-1;
		}

		public object this[int index] 
		{
			get
			{
				return Children[index];
			}
			set
			{
				// The replaced item is queued for deletion even when the same object is assigned
				// back.
				deleted.Add(Children[index]);
				Children[index] = value;
				OnDirty();
			}
		}

		public void RemoveAt(int index)
		{
			deleted.Add(Children[index]);
			Children.RemoveAt(index);
			OnDirty();
		}

		public int IndexOf(object value)
		{
			return Children.IndexOf(value);
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public void Remove(object value)
		{
			// Queued for deletion even when the value was not in the list.
			deleted.Add(value);
			Children.Remove(value);
			OnDirty();
		}

		public bool Contains(object value)
		{
			return Children.Contains(value);
		}

		public void Clear()
		{
			// Queues every child for deletion and keeps children removed before the clear
			// in the deleted list.
			deleted.AddRange(Children);
			Children.Clear();
			OnDirty();
		}

		public bool IsFixedSize
		{
			get
			{
				return Children.IsFixedSize;
			}
		}
		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get
			{
				return Children.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return Children.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			Children.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return Children.SyncRoot;
			}
		}
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return Children.GetEnumerator();
		}
		#endregion
	}
}
