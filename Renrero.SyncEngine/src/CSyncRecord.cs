/*
 * Runs one sync pass between a handheld database, reached through an IAdapter, and a PC-side
 * store, reached through an ISyncFactory. SyncRecords stores the factory and its adapter in
 * fields, reads the requested sync type from Control.Instance(), and dispatches to FastSync,
 * SlowSync, HHtoPC or PCtoHH. Those branches share the fields data, items, item and device, so
 * they must only run after SyncRecords has set them. Each branch reads handheld records and
 * matches them by id with PC items, queuing items to export. It then persists through the factory,
 * purges deleted handheld records and clears modified flags. Any exception from a branch is shown
 * in a message box, logged, and turned into a false return.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PDDirectLib;
using PDStandardLib;
using Renrero.Synchronize; 
using Renrero.Shared.Diagnostics;
using Renrero.Shared;


namespace Renrero.SyncEngine
{
	/// <summary>
	/// Summary description for CSyncRecord.
	/// </summary>
	public class CSyncRecord: IDisposable
	{
		private IAdapter        adapter;
		private IData           data;
		/// <summary>
		/// Shared working state: items holds the PC items loaded by the current branch, item holds
		/// the one being matched, and data holds the handheld record last read from the adapter.
		/// </summary>
		private ISyncList       items;
		private ISync           item;
		private ISyncFactory        factory;
		private string          db;
		/// <summary>
		/// Holds the last COM error code cast to EPDDirectErrors, used only to choose which failure
		/// message to show.
		/// </summary>
		private EPDDirectErrors error;
		/// <summary>
		/// The handheld side as seen by the factory, passed to GetItem, LoadModified and
		/// SetDirtyDevice.
		/// </summary>
		private SyncDevice      device;

		public CSyncRecord()
		{
			device = new SyncDevice(SyncInfo.DeviceName.PALM);
		}

		/// <summary>
		/// Returns true whenever the chosen branch finishes without throwing, including an
		/// unrecognized sync type, which only logs a warning.
		/// </summary>
		public bool SyncRecords( ISyncFactory _factory, string _db)
		{
			Log.WriteLine(LogLevel.TRACE," Entered SyncRecords ");
			try
			{
				factory = _factory;	
				adapter = factory.Adapter;
				db	= _db;

				ESyncTypes syncType = Control.Instance().GetSyncType();

				switch (syncType)
				{
					case ESyncTypes.eSyncFast:
						FastSync(adapter);						
						break;

					case ESyncTypes.eSyncSlow:
						SlowSync(adapter);
						break;

					case ESyncTypes.eHandheldToPC:
						HHtoPC(adapter);
						break;

					case ESyncTypes.eChooseCopyPCtoHandheld:
						PCtoHH(adapter);
						break;

					default:
						Log.WriteLine(LogLevel.WARN,"Sync requested is  " + Control.Instance().HSInfo.SyncType);
						break;
				}
				return true;
			}
			catch (COMException e)	     
			{
				error = (EPDDirectErrors)e.ErrorCode;
				if (error.Equals (EPDDirectErrors.PD_E_NORAISE_ILLEGAL_STATE))
				{
					SMessageBox.Show("Palm Entered Illegal State, please try syncing again  " + e.Message, "Palm Entered Illegal State", MessageBoxButtons.OK, MessageBoxIcon.Stop);

				}
				else
				{
					SMessageBox.Show("Synchronization Failed, " + e.Message, "Synchronization Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				Log.WriteLine(LogLevel.ERROR, "COM Error in SyncRecords \n\t palm error code: " + error.ToString() +
					" \n\t error message: " + e.Message + " \n\t stacktrace: " + e.StackTrace);
				return false;
			} 
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Error in SyncRecords \n\t error message: " + e.Message + "\n\t stacktrace: " + e.StackTrace);

				// The adapter wraps COM failures in a plain Exception with the COMException as its
				// inner exception, so the code is unwrapped here to pick the same messages.
				if ( e.InnerException is COMException)
				{
					COMException ce = (COMException)e.InnerException;
					error = (EPDDirectErrors)ce.ErrorCode;

					if (error.Equals (EPDDirectErrors.PD_E_NORAISE_ILLEGAL_STATE))
					{
						SMessageBox.Show("Palm Entered Illegal State, please try syncing again " + e.Message, "Palm Entered Illegal State", MessageBoxButtons.OK, MessageBoxIcon.Stop);

						Log.WriteLine(LogLevel.ERROR, "COM Error in SyncRecords \n\t palm error code: " + error.ToString() +
							"\n\t error message: " + ce.Message);
					}
					else
					{
						SMessageBox.Show("Synchronization Failed, " + e.Message, "Synchronization Failed", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					SMessageBox.Show("Synchronization Failed, " + e.Message, "Synchronization Failed", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
		}

		/// <summary>
		/// Imports the handheld record into item, clears its dirty flag for the device and returns
		/// the same item, so callers can add it to a list in one expression.
		/// </summary>
		private ISync CreateItem(ISync item, IData data)
		{
			Log.WriteLine(LogLevel.TRACE, " Entered Createitem ");
			item.Import(data);
			device.SetDirtyDevice(item.SyncInfo, false);
			return item;
		}

		/// <summary>
		/// Entries are string ids, converted back to handheld record ids before removal.
		/// </summary>
		private void RemoveHH(IAdapter adapter, ArrayList hhRec2Delete)
		{
			foreach (string strID in hhRec2Delete)
			{
				adapter.Remove(Control.Instance().Utility.StringToRecordId(strID));
			}
		}

		public void ExportItems(IAdapter adapter, ArrayList exportList)
		{
			foreach (ISync item in exportList)
			{
				item.Export(adapter);
			}
		}

		/// <summary>
		/// Works in two phases: first it walks only the handheld records flagged as modified, then
		/// it pushes PC items the factory reports as modified for this device.
		/// </summary>
		private void FastSync(IAdapter adapter)
		{
			Log.WriteLine(LogLevel.TRACE,"Entered FastSync");
			Log.WriteLine(LogLevel.TRACE,"number of items to sync from Palm is " + adapter.RecordCount);
			string id;
			ArrayList exportList = new ArrayList();

			if (adapter.RecordCount > 0)
			{
				adapter.IterationIndex = 0;
				data = adapter.NextModified();
				// NextModified returns null when nothing matches, so an empty modified set skips
				// the first phase entirely.
				if ((data != null )&&(adapter.EOF != true))
				{
					//using itemslist to store deleted records for deletion
					ISyncList itemsToDelete  = factory.CreateList();  
					do
					{
						if(data != null)
						{
							id = data.UniqueId;
							item = factory.GetItem(id, device);

							// A GetID result of "nothing" is treated as an item not yet linked to
							// a handheld record.
							string strID= item.GetID(SyncInfo.DeviceName.PALM);
							if (data.IsDeleted)
							{
								// A deleted handheld record is acted on only when the PC item is
								// linked and not already marked deleted on the PALM side.
								if(!strID.Equals("nothing") &&(!item.IsDeleted(SyncInfo.DeviceName.PALM)))
								{
									// With SyncInfo.Palm set, the item is re-exported as an
									// existing record; otherwise it is marked deleted on the PALM
									// side.
									if(item.SyncInfo.Palm == true)
									{
										item.NewRecord = false;
										exportList.Add(item);
										device.SetDirtyDevice(item.SyncInfo, false);
										itemsToDelete.Add(item);
									}
									else
									{
										item.SetDeleted(SyncInfo.DeviceName.PALM, true);
										device.SetDirtyDevice(item.SyncInfo, false);
										itemsToDelete.Add(item);
									}
								}
							}
							else
							{
								if (data.IsDirty)
								{
									if (strID.Equals("nothing"))
									{
										itemsToDelete.Add(CreateItem(item, data));
									}
									else
									{
										if (item.SyncInfo.Palm == true)
										{
											// Both sides changed and differ: the PC item is
											// exported back as a new handheld record and the
											// handheld data is imported into a fresh PC item, so
											// both versions are kept.
											if(!item.Equals(data))
											{
												// If Item is not deleted, a conflict has occured
												if(!item.IsDeleted(SyncInfo.DeviceName.PALM))
												{
													device.SetDirtyDevice(item.SyncInfo, false);
													item.NewRecord = true;
													exportList.Add(item);
													itemsToDelete.Add(item);
													ISync newItem = factory.CreateItem();
													itemsToDelete.Add(CreateItem(newItem, data));
												}
												else // The item has been deleted, set to not dirty
												{
													itemsToDelete.Add(CreateItem(item, data));
												}
											}
										}	
										else
										{
											itemsToDelete.Add(CreateItem(item, data));
										}
	
									}
								}
							}
						}
						data = adapter.NextModified();
					}
					while(!adapter.EOF);
					// Purging deleted records and clearing modified flags after the loop keeps
					// these records out of the next fast sync.
					adapter.RemoveSet( ERemoveSetType.eRemoveDeleted, 0 );
					adapter.ResetAllModifiedFlags();

					if(!factory.Delete(itemsToDelete))
					{
						Log.WriteLine(LogLevel.ERROR, "Failed to Delete items from database " );
					}
					if(!factory.SaveAll(itemsToDelete))
					{
						Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
					}
					itemsToDelete = null;

				}
			}

			// If a modified record shows up as unmodified, the following code will take care of it.
			items = factory.CreateList();
			factory.LoadModified(items, device);
			foreach (ISync item in items)
			{
				object strID = Control.Instance().Utility.StringToRecordId(item.GetID(SyncInfo.DeviceName.PALM)); 
				// A null id or an id of "0" means no handheld record is linked;
				// DateBookAdapter.WriteRec returns "0" when a write fails.
				if((strID == null) || (strID.ToString().Equals("0")))
				{
					item.NewRecord = false;
					exportList.Add(item);
				}
				else
				{
					data = adapter.GetById(strID);
					if(item.IsDeleted(SyncInfo.DeviceName.PALM))
					{
						// A handheld record is removed for a PC-side deletion only if the handheld
						// has not also changed or deleted it.
						if((data != null) && (data.IsDirty != true) && (data.IsDeleted != true))
						{
							data.IsDeleted = true;
							adapter.Remove(strID);
						}
					} 
					else 
					{
						if(item.SyncInfo.Palm)
						{
							// Because && binds tighter than ||, this reads: data is null, or it is
							// neither dirty nor deleted.
							if((data == null) || (data.IsDirty != true) && (data.IsDeleted != true) )
							{
								item.NewRecord = false;
								exportList.Add(item);
							}
						}
					}
				}
				// Every loaded item has its dirty flag for the device cleared, whichever branch it
				// took.
				device.SetDirtyDevice(item.SyncInfo, false);
			}
			ExportItems(adapter, exportList);	
			if(!factory.Delete(items))
			{
				Log.WriteLine(LogLevel.ERROR, "Failed to Delete items from database " );
			}
			if(!factory.SaveAll(items))
			{
				Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
			}
			
            // Repeated here because the removals and exports above change the handheld records
            // again.
            adapter.RemoveSet( ERemoveSetType.eRemoveDeleted, 0 );
            adapter.ResetAllModifiedFlags();
		}

		/// <summary>
		/// Compares every handheld record with all PC items. When one side is empty, it copies the
		/// other side over whole, and it returns at once when both are empty.
		/// </summary>
		private void SlowSync(IAdapter adapter)
		{
			string id;
			ArrayList itemsToDelete = new ArrayList();
			ArrayList exportList = new ArrayList();
			Log.WriteLine(LogLevel.INFO,"Entered SlowSync");

			items = factory.CreateList();
			factory.LoadAll(items);
			Log.WriteLine(LogLevel.TRACE,"number of items to sync is " + items.Count);

			if (items.Count == 0 && adapter.RecordCount == 0)
				return;
			else if (items.Count == 0)
				HHtoPC(adapter);
			else if (adapter.RecordCount == 0)
				PCtoHH(adapter, items);
			else
			{
				adapter.IterationIndex = 0;
				data = adapter.Next();
				if( data != null)
				{
					do
					{
						if (data != null) 
						{
							id = data.UniqueId;

							// Looks the id up in the loaded list rather than through the factory;
							// null means the PC has no matching item.
							item = items.GetItem(id, device);

							if(data.IsDeleted)
							{                   
								if(item != null)
								{
                                    // A handheld deletion is applied to the PC item only if it is
                                    // already deleted there or SyncInfo.Palm is not set.
                                    if ((item.IsDeleted(SyncInfo.DeviceName.PALM) || (!item.SyncInfo.Palm)))
									{
										item.SetDeleted(SyncInfo.DeviceName.PALM, true);
									}
								}

							}
							else
							{
								if (data.IsDirty)
								{
									if(item == null)
									{
										ISync newItem = factory.CreateItem();
										items.Add(CreateItem(newItem, data));
									}
									else
									{
										if (item.SyncInfo.Palm && !item.IsDeleted(SyncInfo.DeviceName.PALM))
										{
											// Conflict: SyncInfo.Palm is cleared and the PC item
											// is exported as a new record, while the handheld data
											// becomes a separate new PC item.
											if (!item.Equals(data))
											{
												item.SyncInfo.Palm = false;
												item.NewRecord = true;
												exportList.Add(item);
												ISync newItem = factory.CreateItem();
												items.Add(CreateItem(newItem, data));
											}
										}
										else
										{
											CreateItem(item, data);
										}

									}
				
								}
								else
								{
									if((data.IsDirty != true)&&(data.IsDeleted != true))
									{
										if(item == null)
										{
											ISync newItem = factory.CreateItem();
											newItem.NewRecord = true;
											CreateItem(newItem, data);
											items.Add(CreateItem(newItem,data));
										}
									else
									{
										if(item.IsDeleted(SyncInfo.DeviceName.PALM))
										{
											// An unchanged handheld record whose PC item was
											// deleted is queued by id and removed by RemoveHH
											// after the loop.
											if(item.Equals(data))
											{
												data.IsDeleted = true;
												itemsToDelete.Add(data.UniqueId);
											}
											else
											{
												item.NewRecord = false;
												CreateItem(item,data);
											}
										}
										else
										{
											if(item.SyncInfo.Palm)
											{
												if(!item.Equals(data))
												{
													item.NewRecord = false;
													exportList.Add(item);
												}
											}
											else
											{
												if(!item.SyncInfo.Palm && !item.Equals(data))
												{
													item.NewRecord = false;
													CreateItem(item,data);
												}
											}
										}
									}
									}
								}

							}
			
						}
						data = adapter.Next();
					}
					while(!adapter.EOF);
					adapter.RemoveSet( ERemoveSetType.eRemoveDeleted, 0 );
					adapter.ResetAllModifiedFlags();

					RemoveHH(adapter, itemsToDelete);
					itemsToDelete = null;
					
					if(!factory.Delete(items))
					{
						Log.WriteLine(LogLevel.ERROR, "Failed to Delete items from database " );
					}
					if(!factory.SaveAll(items))
					{
						Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
					}

				}

				// Second pass over all items: unlinked items are exported as new records, and
				// linked ones are checked against the handheld copy.
				foreach(ISync item in items)
				{
					object strID = Control.Instance().Utility.StringToRecordId(item.GetID(SyncInfo.DeviceName.PALM)); 
					if((strID == null) || (strID.ToString().Equals("0")))
					{
						item.NewRecord = true;
						exportList.Add(item);
					}
					else
					{
						data = adapter.GetById(strID);
						if(item.SyncInfo.Palm)
						{
							if(data == null)
							{
								//this is a really weired case, don't really know what to do with this one
								item.NewRecord = false;
								exportList.Add(item);
							}
						}
						else
						{
							// A linked item without SyncInfo.Palm whose handheld record is gone or
							// deleted is marked deleted on the PALM side.
							if(!item.SyncInfo.Palm && (!item.IsDeleted(SyncInfo.DeviceName.PALM)))
							{
								if((data == null)||(data.IsDeleted == true))
								{
									item.SetDeleted(SyncInfo.DeviceName.PALM, true);
								}
							}
						}
					}
					device.SetDirtyDevice(item.SyncInfo, false);
				}
				ExportItems(adapter, exportList);

				// Persisted again so the flags and deletion marks set in the second pass are
				// stored.
				if(!factory.Delete(items))
				{
					Log.WriteLine(LogLevel.ERROR, "Failed to Delete items from database " );
				}
				if(!factory.SaveAll(items))
				{
					Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
				}
				adapter.ResetAllModifiedFlags();


			}
		}
		/// <summary>
		/// Replaces the PC store with the handheld contents. If clearing fails, it throws, and
		/// SyncRecords returns false.
		/// </summary>
		private void HHtoPC(IAdapter adapter)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered HHtoPC " );

			items = factory.CreateList();
			if(!factory.DeleteAll(items))
			{
				throw new Exception("Error deleting items");
			}

			adapter.IterationIndex = 0;
			data = adapter.Next();
			if( data != null)
			{
				do
				{
					if (data != null)
					{
						// Deleted handheld records are skipped, so they never reach the PC store.
						if(data.IsDeleted != true)
						{
                            item = factory.CreateItem();
							item.Import(data);
							device.SetDirtyDevice(item.SyncInfo, false);
							items.Add(item);
							data.IsDirty = false;
						}
					}
					data = adapter.Next();
				}
				while(!adapter.EOF);

				// Saving and purging happen only when the first read returned a record.
				if(!factory.SaveAll(items))
				{
					Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
				}
				
                adapter.RemoveSet( ERemoveSetType.eRemoveDeleted, 0 );
				adapter.ResetAllModifiedFlags();
			}
		}

		/// <summary>
		/// Loads every PC item and does nothing when the store is empty.
		/// </summary>
		private void PCtoHH(IAdapter adapter)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered PCtoHH " );
			items = factory.CreateList();
			factory.LoadAll(items);

			if (items.Count > 0)
				PCtoHH(adapter, items);
		}

		/// <summary>
		/// Wipes the handheld when it holds records, then exports each item not marked deleted on
		/// the PALM side.
		/// </summary>
		private void PCtoHH(IAdapter adapter, ISyncList items)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered PCtoHH " );
            if ( adapter.RecordCount > 0 ){ 
                adapter.RemoveSet( ERemoveSetType.eRemoveAll, 0 );
            }

			foreach(ISync item in items)
			{
				// Every item, exported or not, has NewRecord cleared before export and before
				// saving.
				item.NewRecord = false;
				if (!item.IsDeleted(SyncInfo.DeviceName.PALM) )
				{
					item.Export(adapter);
				}
			}
			adapter.RemoveSet( ERemoveSetType.eRemoveDeleted, 0 );
            adapter.ResetAllModifiedFlags();
            // Unlike the other branches, this one saves before deleting.
            if(!factory.SaveAll(items))
			{
				Log.WriteLine(LogLevel.ERROR, "Failed to Save items to database " );
			}
			if(!factory.Delete(items))
			{
				Log.WriteLine(LogLevel.ERROR, "Failed to Delete items from database " );
			}
			
		}

		#region IDisposable Members

		/// <summary>
		/// Only drops references, so a disposed instance cannot sync again because factory and
		/// device are null.
		/// </summary>
		public void Dispose()
		{
			adapter = null;
			data	= null;
			items	= null;
			item	= null;
			factory = null;
			db		= null;
			device	= null;
		}

		#endregion
	}
}
