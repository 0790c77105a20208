namespace Renrero.Synchronize
{
	using System;
	using Renrero.Synchronize.ISynchronizeBeans;

	/// <summary>
	/// Summary description for ISync.
	/// </summary>
	public interface ISync
	{
		/// <summary>
		/// Holds the per-device ids, deleted flags and change flags.
		/// </summary>
		SyncInfo SyncInfo{get; set;}

		void Import(IData data);

		/// <summary>
		/// Sets the automatically allocated unique synchronisation
		/// ID for one of the devices, e.g. SyncInfo.UniqueDevice.Palm
		/// 
		/// </summary>
		/// <param name="name">The device the preferred id is associated with</param>
		/// <param name="id">the preferred value (most efficient(?) if item already has this ID for the device)</param>
		void SetID(SyncInfo.DeviceName name, string id);
		
		/// <summary>
		/// Gets the automatically allocated unique synchronisation
		/// ID for one of the devices, e.g. SyncInfo.UniqueDevice.PDA
		/// 
		/// </summary>
		/// <param name="name">The device the preferred id is associated with</param>
		/// <returns>the unique ID for this item on the device</returns>
		string GetID(SyncInfo.DeviceName name);

		/// <summary>
		/// Returns the last modified date of the item
		/// May be changed from the actual modified date if Importing
		/// values of an equal modified date from one device to another
		/// gurantees the synchronise appears redundant next cycle
		/// </summary>
		/// <returns>The modified date</returns>
		DateTime GetModified();
		
		/// <summary>
		/// Whether or not the item has been deleted on a device
		/// </summary>
		bool IsDeleted(SyncInfo.DeviceName name);

		/// <summary>
		/// Sets whether or not the item has been deleted on a device
		/// </summary>
		/// <param name="name">Whether it is deleted - SyncInfo.DeviceName</param>
		/// <param name="flag">true if deleted</param>
		void SetDeleted(SyncInfo.DeviceName name, bool flag);

		/// <summary>
		/// True until the item has been saved for the first time.
		/// </summary>
		bool NewRecord
		{
			get; set;
		}
		
		/// <summary>
		/// Exports a record to an IAdapter
		/// </summary>
		/// <param name="adapter">An adapter</param>
		void Export(IAdapter adapter);

		/// <summary>
		/// Equalls two records, same as syncInfo.SyncTypeRequired
		/// </summary>
		/// <param name="data">The record to compare to</param>
		/// <returns>True is =</returns>
		bool Equals(IData data); // for safety's sake
	}
}
