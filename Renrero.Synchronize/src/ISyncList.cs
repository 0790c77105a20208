using System;
using System.Collections;

namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for ISyncList.
	/// </summary>
	public interface  ISyncList : IEnumerable
	{
		/// <summary>
		/// Add an object to the list
		/// </summary>
		/// <param name="obj">Object to Add</param>
		/// <returns>Success, the position of the object in the list. -1 if unsuccessful</returns>
		int Add(object obj);

		/// <summary>
		/// Equals the number of records (positions) in the list
		/// </summary>
		int Count{get;}

		/// <summary>
		/// Finds an item by the id the given device uses for it, as in ISyncFactory.GetItem.
		/// </summary>
		ISync GetItem(string syncID, SyncDevice device);
	}

}
