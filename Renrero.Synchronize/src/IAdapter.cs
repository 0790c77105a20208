using Renrero.Synchronize.ISynchronizeBeans;

namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for IAdapter.
	/// </summary>
	public interface IAdapter
	{

		/// <summary>
		/// Equals the available record in the list
		/// </summary>
		/// <returns>The number of records in the list</returns>  
		int RecordCount{get;}

		/// <summary>
		/// Is equal to the current position in the data list and
		/// starts at 0 (no record selected)
		/// </summary>
		int IterationIndex{get; set;}
				
		/// <summary>
		/// Ends when the end of the list has been reached
		/// otherwise returns the next record in the list
		/// </summary>
		/// <returns></returns>
		bool EOF{get;}

		/// <summary>
		/// Gets the next modified record from the list
		/// </summary>
		/// <returns>The next modified record</returns>
		IData NextModified();
		
		/// <summary>
		/// Gets the next record from the list
		/// </summary>
		/// <returns>The next record</returns>
		IData Next();

		/// <summary>
		/// Gets a record by its index in the list
		/// </summary>
		/// <param name="i">The index in the list</param>
		/// <returns>The requested record</returns>
		IData GetByIndex(int i);
		
		/// <summary>
		/// Gets a record by its ID
		/// </summary>
		/// <param name="id">The unique palm id</param>
		/// <returns>The requested record</returns>
		IData GetById(object id);

		/// <summary>
		/// Writes/updates a record in the list in memory
		/// </summary>
		/// <param name="data">The record to write</param>
		/// <returns>The record's unique ID</returns>
		string WriteRec(IData data);
		
		/// <summary>
		/// Only used for Palm Access. Will Delete all records in
		/// the database. 
		/// </summary>
		/// <param name="type">Not sure if this is used</param>
		/// <param name="category">The Palm Category ofr the records to be removed</param>
		void RemoveSet(PDStandardLib.ERemoveSetType type, int category);

		/// <summary>
		/// Deletes an individual record
		/// </summary>
		/// <param name="uniquePCID">The records' ID</param>
		void Remove(object uniquePCID);

		/// <summary>
		/// Not used
		/// </summary>
		void ResetAllModifiedFlags();
	}
}
