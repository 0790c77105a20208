using System;
using System.Collections;

namespace Renrero.Shared.Collections
{
	/// <summary>
	/// AutoCompletionCollection is a special collection class that
	/// is usually bound to a combobox or textbox.  It acts as an IList
	/// that can cull itself dynamically as as user types.  For example,
	/// ig you have a list of names:  Tommy, Timmy, Tammah, Tone
	/// As you type and set Seed, the indexed collection represents the
	/// items in the list that fits the seed.  Here's some examples:
	/// Seed = "T", indexed collection = 4 items:  Tommy, Timmy, Tammah, Tone
	/// Seed = "To", indexed collection = 2 items:  Tommy, Tone
	/// Seed = "Ti", indexed collection = 1 item:  Timmy
	/// Seed = "Ta", indexed collection = 1 item:  Tammah
	/// Seed = "Tom", indexed collection = 1 item:  Tommy
	/// Note that this collection is read-only and must be initialized
	/// to a base collection.
	/// </summary>
	public class AutoCompletionCollection:IList
	{
		/// <summary>
		/// Holds every item given at construction in enumeration order; never changes after the
		/// constructor, so a full rebuild can always start from it.
		/// </summary>
		private ArrayList baseCollection;
		/// <summary>
		/// The items matching the current seed, kept in base order; every IList and ICollection
		/// member reads from this list.
		/// </summary>
		private ArrayList result;
		private string seed;
		private ObjectSeedMatchDelegate seedDel;

		/// <summary>
		/// AutoCompletionCollection is created by passing in a base collection.
		/// Clients can change the Seed property of this class, and the
		/// indexed IList of this collection will cull itself down to the
		/// items in the base collection who's ToString() method STARTS WITH
		/// the collection.  See the class overview for clearner remark
		/// </summary>
		/// <param name="basedOn">
		/// The ICollection that contains all the elements of this list.
		/// </param>
		public AutoCompletionCollection(ICollection basedOn)
			: this(basedOn, null)
		{
		}

		/// <summary>
		/// AutoCompletionCollection is created by passing in a base collection.
		/// Clients can change the Seed property of this class, and the
		/// indexed IList of this collection will cull itself down to the
		/// items in the base collection who's ToString() method STARTS WITH
		/// the collection.  See the class overview for clearner remark
		/// </summary>
		/// <param name="basedOn">
		/// The ICollection that contains all the elements of this list.
		/// </param>
		/// <param name="seedDelegate">
		/// This allows self-determination of the match criteria as the seed
		/// value changes.  
		/// </param>
		public AutoCompletionCollection(ICollection basedOn, ObjectSeedMatchDelegate seedDelegate)
		{
			// May be null, in which case IsMatch falls back to a case-insensitive prefix test on
			// ToString().
			this.seedDel = seedDelegate;

			this.baseCollection = new ArrayList();
			this.result = new ArrayList();

			// we need a seperate collection to maintain the original list
			// because we need to be able to look at the full list every
			// time the seed value goes back to a letter it was previously 
			// and could be inaccurate if we overwrote the original collection
			// as we narrow the search
			foreach (object o in basedOn)
			{
				// Only the references are copied, so later changes to the source collection do not
				// alter this list, but changes inside the items themselves still do.
				this.baseCollection.Add(o);
				// With the empty starting seed every item counts as a match, so the result list
				// begins equal to the base list.
				this.result.Add(o);
			}

			// Starting empty makes the first assignment to Seed always take the full rebuild path.
			this.seed = "";
		}

		/// <summary>
		/// Changes the state of this collection based on a new seed value.
		/// Returned from client as string.
		/// The state of the indexed IList of this collection will cull itself 
		/// down to the items in the initialization collection who's ToString() 
		/// method STARTS WITH the seed.  See the class overview for clearner remark.
		/// </summary>
		public string Seed
		{
			get { return seed; }

			set
			{
				// if we think we can shrink, then shrink
				if (seed.Length > 0 && value.StartsWith(seed))
				{
					// The seed check is case-sensitive while the default match is not, so going
					// from "to" to "To" rebuilds instead of shrinking. The result is the same
					// either way.
					ShrinkList(value);
				}
					// nope, back track so completely rebuild
				else
				{
					// Used when the seed is cleared, shortened, or replaced by a string that does
					// not extend it. A null value throws before this point, because it calls
					// value.StartsWith on the old seed and that fails.
					BuildList(value);
				}

				// Assigned only after filtering, so the shrink test above always compares against
				// the seed the current result was built from.
				seed = value;
			}
		}


		/// <summary>
		/// Builds the indexed IList to nest the search results of the 
		/// new seed value.
		/// </summary>
		/// <param name="newSeed"></param>
		private void BuildList(string newSeed)
		{
			// Cleared in place, so the same list object is kept here, while ShrinkList swaps in a
			// new one.
			result.Clear();

			foreach (object o in baseCollection)
			{
				if (IsMatch(o, newSeed))
				{
					result.Add(o);
				}
			}
		}

		/// <summary>
		/// Performs an incremental shrink of the results ArrayList.  This
		/// method is much faster than building the list from the beginning.
		/// </summary>
		/// <param name="subSeed"></param>
		private void ShrinkList(string subSeed)
		{

			// An empty result cannot narrow any further and is left as it is.
			if (result.Count > 0)
			{
				ArrayList refinedResult = new ArrayList();

				// set it to the narrow search
				foreach (object o in result)
				{
					if (IsMatch(o, subSeed))
					{
						refinedResult.Add(o);
					}
				}

				// A new list is swapped in instead of removing items from result while enumerating
				// it, which would throw. Enumerators taken earlier still see the old list.
				result = refinedResult;

			}
		}

		private bool IsMatch(object item, string searchString)
		{
			// no delegate to match by, so do the standard startswith
			if (seedDel == null)
			{
				// ToLower() uses the current culture, so matching on the same seed can differ
				// between locales. An item whose ToString() returns null throws here.
				return item.ToString().ToLower().StartsWith(searchString.ToLower());
			}
			// use the seed matching delegate
			else
			{
				// The delegate receives the raw seed with no case folding applied.
				return seedDel(item, searchString);
			}

		}
		#region Explicitly Implemented IList


		/// <summary>
		/// As per IList, because this collection can never be
		/// altered by clients it is read only
		/// </summary>
		public bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// As per IList, this member cannot set a value
		/// because this collection cannot be altered by clients.
		/// </summary>
		public object this[int index]
		{
			get { return result[index]; }
			// The getter reads the filtered result, so an index is only valid until the next Seed
			// change. For example, with seed "Tomato" index 1 holds "Tomato Soup".
			set { throw new InvalidOperationException("Cannot modify an AutoCompletionCollection."); }

		}

		/// <summary>
		/// Cannot remove a value because this collection cannot
		/// be altered by a client. 
		/// </summary>
		public void RemoveAt(int index)
		{
			throw new InvalidOperationException("Cannot modify an AutoCompletionCollection.");
		}

		/// <summary>
		/// Cannot insert a new value because this collection cannot
		/// be altered by a client. 
		/// </summary>
		public void Insert(int index, object value)
		{
			throw new InvalidOperationException("Cannot modify an AutoCompletionCollection.");
		}

		/// <summary>
		/// Cannot remove a new value because this collection cannot
		/// be altered by a client. 
		/// </summary>
		public void Remove(object value)
		{
			throw new InvalidOperationException("Cannot modify an AutoCompletionCollection.");
		}

		/// <summary>
		/// Determines if the indexed collection contains the value,
		/// that IS, does the collection contain the value in the 
		/// currently selected seeded form.
		/// </summary>
		/// <param name="value"></param>
		/// <returns>true z= result contains the object</returns>
		public bool Contains(object value)
		{
			return result.Contains(value);
		}

		/// <summary>
		/// Cannot remove a new value because this collection cannot
		/// be altered by a client. 
		/// </summary>
		public void Clear()
		{
			throw new InvalidOperationException("Cannot modify an AutoCompletionCollection.");
		}


		/// <summary>
		/// Returns the index of a certain object. -1 returned if
		/// the object is not found in the collection.
		/// </summary>
		/// <param name="value">the obj to index</param>
		/// <returns>index of the object, or -1 if not found</returns>
		public int IndexOf(object value)
		{
			return result.IndexOf(value);
		}

		/// <summary>
		/// Cannot remove a new value because this collection cannot
		/// be altered by a client. 
		/// </summary>
		public int Add(object value)
		{
			throw new InvalidOperationException("Cannot modify an AutoCompletionCollection.");
		}

		/// <summary>
		/// As per IList, always false.
		/// </summary>
		public bool IsFixedSize
		{
			// It reports a variable size because the Count changes whenever Seed is set, even
			// though clients cannot add or remove items.
			get { return false; }
		}
		#endregion

		#region Explicitly Implemented ICollection

		/// <summary>
		/// As per ICollection, not thread safe.
		/// </summary>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// As per ICollection, returns the size of the state of the
		/// enumeration as per the seed value.
		/// </summary>
		public int Count
		{
			get { return result.Count; }
		}

		/// <summary>
		/// Copies the contents of the result collection eas per the current
		/// seed value.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			result.CopyTo(array, index);
		}

		/// <summary>
		/// As per ICollection.
		/// </summary>
		public object SyncRoot
		{
			// This comes from the current result list, which ShrinkList may replace, so locks
			// taken on an earlier SyncRoot do not cover the new list.
			get { return result.SyncRoot; }
		}
		#endregion

		#region Implemented IEnumerable

		/// <summary>
		/// As per IEnumerable.  Returns the enumerator of the current result.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// A later Seed change made through BuildList clears this same list and invalidates the
			// enumerator. A change through ShrinkList leaves it running over the old contents.
			return result.GetEnumerator();
		}

		#endregion

	}


}
