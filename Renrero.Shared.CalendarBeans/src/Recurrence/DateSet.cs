using System;
using System.Collections;
using Renrero.Shared.CalendarBeans.Recurrence;

namespace Renrero.Shared.CalendarBeans.Recurrence
{
	//********************************************************************
	public class DateSet : IEnumerable
	//********************************************************************
	{
		/// <summary>
		/// Store for Dates
		/// </summary>
		private ArrayList store;

		/// <summary>
		/// Constructor
		/// </summary>
		public DateSet()
		{
			// Holds date-only DateTime values with no duplicates, kept by Add. Lookups are linear,
			// so each Add costs O(n).
			store = new ArrayList();
		}

		/// <summary>
		/// Indexer (By Value)
		/// </summary>
		public DateTime this[int index]
		{
			set 
			{ 
				store[index] = value;
			}
			get 
			{ 
				return (DateTime) store[index];
			}
		}

		/// <summary>
		/// Returns an unsorted ArrayList of DateTimes
		/// </summary>
		public ArrayList ToArrayList()
		{
			// Returns the internal list itself, so changes to it change this set.
			return store;
		}

		/// <summary>
		/// AddRange
		/// </summary>
		public void AddRange(DateSet ds)
		{
			// Appends the other set's entries directly, without the duplicate check that Add
			// performs.
			store.AddRange(ds.ToArrayList());
		}

		/// <summary>
		/// AddRange
		/// </summary>
		public void AddRange(DateSet ds, int n)
		{
			// Takes the first n entries in the other set's stored order, not in sorted order. An n
			// larger than that set's Count throws.
			for(int i=0;i<n;i++)
				Add(ds[i]);
		}

		/// <summary>
		/// Add a single date (Only Date part is considered, Time is set to 0)
		/// </summary>
		public void Add(DateTime dt)
		{
			// Dates are compared without their time, so 9:00 and 17:00 on the same day count as
			// one entry.
			if(!store.Contains(dt.Date))
				store.Add(dt.Date);
		}

		/// <summary>
		/// Add a list of dates (Only Date part is considered, Time is set to 0)
		/// </summary>
		public void Add(DateSet ds)
		{
			foreach(DateTime dt in ds)
				Add(dt.Date);
		}

		/// <summary>
		/// Check to see if a date exists
		/// </summary>
		public bool Contains(DateTime dt)
		{
			return store.Contains(dt.Date);
		}

		/// <summary>
		/// Remove a date (if it exists)
		/// </summary>
		public void Remove(DateTime dt)
		{
			store.Remove(dt.Date);
		}

		/// <summary>
		/// The number of dates functions keep
		/// </summary>
		public int Count
		{
			get
			{
				return store.Count;
			}
		}

		/// <summary>
		/// Returns all the dates which are before or equal to a given date
		/// </summary>
		public  DateSet DatesBefore(DateTime date)
		{

			// The given date is included here, while DatesAfter excludes it, so together the two
			// cover the set exactly once.
			DateTime temp = date.Date;
			DateSet dates = new DateSet();

			foreach(DateTime dt in store)
				if(dt <= temp)
					dates.Add(dt);
			return dates;
		}
		
		/// <summary>
		/// returns all the dates after a certain date
		/// </summary>
		public  DateSet DatesAfter(DateTime date)
		{
			DateTime temp = date.Date;
			DateSet dates = new DateSet();

			foreach(DateTime dt in store)
				if(dt > temp)
					dates.Add(dt);
			return dates;
		}

		/// <summary>
		/// Returns a DateSet which excludes those dates specificed in an ArrayLists of Exemptions
		/// </summary>
		public DateSet Excluding(ArrayList exemptions)
		{
			DateSet result = new DateSet();
			result.Add(this);
			// Exemption dates that are not in the set are ignored. Every element in the list must
			// be an ICRecurrence.Exemption.
			foreach(ICRecurrence.Exemption ex in exemptions)
				result.Remove(ex.Date);

			return result;
		}

		/// <summary>
		/// Gets the first [count] dates
		/// </summary>
		public DateSet FirstNDates(int count)
		{
			DateSet ret = new DateSet();
			// Sorts the set itself in place, which also changes the order seen by the indexer and
			// the enumerator. A count of zero or less returns an empty set.
			store.Sort();
			for(int i=0;i<count && i<store.Count;i++)
				ret.Add((DateTime) store[i]);
			return ret;
		}

		/// <summary>
		/// Determines if the dateset is empty
		/// </summary>
		public bool IsEmpty()
		{
			if(store.Count == 0)
				return true;
			return false;
		}
		
		/// <summary>
		/// returns the first (smallest) date in the dateset
		/// </summary>
		public DateTime FirstDate()
		{
			if(store.Count>0)
			{
				// Also sorts the set in place.
				store.Sort();
				return((DateTime) store[0]);
			}
			else
				return DateTime.MinValue;

		}
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			// The enumerator reads the live list with no version check, so changing the set during
			// a foreach does not throw.
			return new DateSetEnumerator(store);
		}

		public class DateSetEnumerator:IEnumerator
		{
			int current;
			ArrayList store = null;
			public DateSetEnumerator(ArrayList _store)
			{
				store = _store;
				current=-1;
			}

			public void Reset()
			{
				current = -1;
			}

			public object Current
			{
				get
				{
					return store[current]; 
				}
			}

			public bool MoveNext()
			{
				current++;
				return (current < store.Count);
			}
		}
	}
	
	#endregion
}
