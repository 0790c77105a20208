using System;

using Renrero.Synchronize.ISynchronizeBeans;

namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for ISyncFactory.
	/// </summary>
	public interface ISyncFactory: IDisposable
	{ //is IDisposable because it has an AVA (adapter) that should be disposed of
		
		/// <summary>
		/// Sets or gets the device/association the this adpapter is 
		/// attached to
		/// </summary>
		IAdapter Adapter{get; set;} 
		
		
		/// <summary>
		/// Sets or gets the device/association the this adpapter is 
		/// attached to
		/// </summary>
		SyncInfo.DeviceName Device{get; set;}
		
		/// <summary>
		/// Fills the given list with every item from the store.
		/// </summary>
		void LoadAll(ISyncList list);

		/// <summary>
		/// Gets a new item (actually gets an item in the list with the
		/// default create guid)
		/// </summary>
		/// <returns></returns>
		ISync CreateItem();
		
		/// <summary>
		/// Gets a new item in the list with the 
		/// </summary>
		/// <returns></returns>
		ISync CreateItem(Guid id);
		
		/// <summary>
		/// Fills the list with only the items flagged as changed for the given device.
		/// </summary>
		void LoadModified(ISyncList list, SyncDevice device);

		ISyncList CreateList();

		/// <summary>
		/// Looks an item up by the id the given device knows it by.
		/// </summary>
		ISync GetItem(string syncid, SyncDevice device);

		/// <summary>
		/// Returns false when the save fails.
		/// </summary>
		bool SaveAll(ISyncList list);

		bool Delete(ISyncList list);

		bool DeleteAll(ISyncList list);
	}
}
