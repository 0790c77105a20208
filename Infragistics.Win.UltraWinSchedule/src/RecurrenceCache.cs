using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Renrero.Shared.Utilities;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// RecurrenceCache provides storage for recurring appointment instances.
	/// </summary>
	public class RecurrenceCache : IEnumerable
	{
		private SortedList		 recCache;
		/// <summary>
		/// Maps a root appointment to a Hashtable whose keys are the months already generated for
		/// that root.
		/// </summary>
		private Hashtable		monthsGenerated;

		/// <summary>
		/// Constructor.
		/// </summary>
		public RecurrenceCache()
		{
			// Roots are kept ordered by AppointmentComparer, so every root key must be comparable
			// by it. Each root maps to a Hashtable used as a set of its generated instances.
			this.recCache = new SortedList( new AppointmentComparer() );
			this.monthsGenerated = new Hashtable( );
		}

		/// <summary>
		/// Returns the collection of recurrence roots.
		/// </summary>
		public ICollection RootRecurrences 
		{
			get { return this.recCache.Keys; }
		}

		/// <summary>
		/// Returns an <see cref="IEnumerator"/> object that may be used to iteratate over the recurrence roots in the RecurrenceCache.
		/// </summary>
		/// <returns>An Iterator for the RecurrenceCache</returns>
		public IEnumerator GetEnumerator()
		{
			// Enumerates the keys of a shallow copy, so callers can Add or Remove roots while
			// iterating without invalidating the enumerator. The Appointment objects themselves
			// are shared, not copied.
			return ((SortedList)this.recCache.Clone()).Keys.GetEnumerator();
		}

		/// <summary>
		/// Returns the collection of recurrences that reference the specified recurring root.
		/// </summary>
		/// <param name="rootRecurrence">The root recurrence for which you want the collection of recurrences</param>
		/// <returns>An <see cref="ICollection"/> of recurrences.</returns>
		public ICollection GetRecurrences( Appointment rootRecurrence )
		{
			Hashtable recurrences = (Hashtable)this.recCache[rootRecurrence];

			if ( recurrences == null )
			{
				recurrences = new Hashtable();
				this.recCache[rootRecurrence] = recurrences;
			}
			// Returns the keys of a copy, so later Add, Remove or Clear calls do not change a
			// collection the caller already holds. Looking up an unknown root has a side effect:
			// it registers that root with an empty set.
			return ((Hashtable)recurrences.Clone()).Keys;
		}

		/// <summary>
		/// Removes the specified recurrence from the cache.
		/// </summary>
		/// <param name="recurrence">The recurring instance to remove from the cache</param>
		public void Remove( Appointment recurrence )
		{
			// Don't want to call IsRecurringInstance because that is a soft test
			if ( recurrence.IsRecurrence )
			{
				// An instance is found through the root it references via Recurrence. An instance
				// whose root has no entry is ignored.
				Hashtable recurrences = (Hashtable)this.recCache[recurrence.Recurrence];

				if ( recurrences != null )
					recurrences.Remove( recurrence );
			}
			else if( recurrence.Recurs )
			{
				// It's a recurring root occurance removal.
				this.recCache.Remove( recurrence );
				// Removing a root also drops its month flags, so a root added again later starts
				// with nothing generated.
				this.monthsGenerated.Remove( recurrence );
			}
		}

		/// <summary>
		/// Adds the specified recurrence to the cache.
		/// </summary>
		/// <param name="recurrence">The recurrence to add to the cache</param>
		public void Add( Appointment recurrence )
		{
			// Don't want to call IsRecurringInstance because that is a soft test
			if ( recurrence.IsRecurrence )
			{
				Hashtable recurrences = (Hashtable)this.recCache[recurrence.Recurrence];

				if ( recurrences == null )
				{
					recurrences = new Hashtable();
					this.recCache[recurrence.Recurrence] = recurrences;
				}
				// The Hashtable serves as a set. Only the key matters and the value is always
				// null.
				recurrences[ recurrence ] = null;
			}
			else if( recurrence.Recurs )// It's a recurring root occurance addition.
			{
				// SortedList.Add throws ArgumentException if the root is already cached. The
				// instance branch above uses the indexer instead, so re-adding an instance only
				// overwrites it.
				this.recCache.Add( recurrence, new Hashtable() );
			}
		}

		/// <summary>
		/// Clears the cache of recurring instances.
		/// </summary>
		/// <param name="rootRecurrence">The root of the recurrences we want to clear</param>
		public void ClearRecurrences( Appointment rootRecurrence )
		{
			Hashtable recurrences = (Hashtable)this.recCache[rootRecurrence];

			if ( recurrences != null )
			{
				// The root stays registered with an empty set. Month flags are cleared only when
				// the root has an entry in recCache.
				recurrences.Clear();
				Hashtable months = (Hashtable)monthsGenerated[ rootRecurrence ];
				if ( months != null ) months.Clear();
			}
		}

		/// <summary>
		/// Clears the cache of all the recurring instances.
		/// </summary>
		public void Clear()
		{
            this.recCache.Clear();
			this.monthsGenerated.Clear();
		}

		/// <summary>
		/// Sets the recurrences to be generated for the specified month.
		/// </summary>
		/// <param name="rootRecurrence">The root object on which to set the month flag</param>
		/// <param name="period">The month that you won't to set as generated as a DateTime object</param>
		public void SetGenMonth( Appointment rootRecurrence, DateTime period )
		{     
			Hashtable months = (Hashtable)monthsGenerated[ rootRecurrence ];
			if ( months == null ) 
			{
				months = new Hashtable();
				monthsGenerated[ rootRecurrence ] = months;
			}
			// Keyed by a new FastMonth, so lookups depend on FastMonth's equality and hashing
			// rather than on the exact DateTime passed in.
			months[ new FastMonth(period) ] = null;
		}

		/// <summary>
		/// Clears the month generated flag for the specified month.
		/// </summary>
		/// <param name="rootRecurrence">The root object on which to clear the month flag</param>
		/// <param name="period">The month that you won't to clear the generated flag for as a DateTime object</param>
		public void ClearGenMonth( Appointment rootRecurrence, DateTime period )
		{
			Hashtable months = (Hashtable)monthsGenerated[ rootRecurrence ];
			if ( months != null ) months.Remove( new FastMonth(period) );
		}

		/// <summary>
		/// Clears the month generated flag for all months.
		/// </summary>
		/// <param name="rootRecurrence">The root object on which to clear the month flag</param>
		public void ClearGenMonth( Appointment rootRecurrence )
		{
			Hashtable months = (Hashtable)monthsGenerated[ rootRecurrence ];
			if ( months != null ) months.Clear();
		}

		/// <summary>
		/// Returns the value of the generated flag for the specified month.
		/// </summary>
		/// <param name="rootRecurrence">The root object from which to get the month flag</param>
		/// <param name="period">The month for which you want to check the generated flag value as a DateTime object</param>
		/// <returns>True if the month has been generated.</returns>
		public bool IsMonthGenerated( Appointment rootRecurrence, DateTime period )
		{
			Hashtable months = (Hashtable)monthsGenerated[ rootRecurrence ];
			// Returns false for a root that never had a month set.
			if ( months != null ) return months.Contains( new FastMonth(period) );
			return false;
		}
	}
}
