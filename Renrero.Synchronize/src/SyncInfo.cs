namespace Renrero.Synchronize
{
	using System;
	using System.Data;

	using Renrero.Shared.Diagnostics;



	// Summary description for SyncInfo.
	public class SyncInfo:Renrero.Synchronize.ISynchronizeBeans.ISyncInfoBean,ISyncInfoDirty,IDirty
	{

		// Types of sync
		public enum SyncType
		{
			Calendar,
			Contact,
			None,
		};

		//Unique identifier for device that are not possible
		public const string emptyDeviceID = "nothing";


		//True if the item has the correct boolean set
		public bool Deleteable
		{
			get
			{
				// A deleted flag only counts for a side that has a real ID; a flag set on a side
				// still holding emptyDeviceID is ignored.
				if(PalmID.Equals(emptyDeviceID) == false)
				{
					if(palmDeleted == true)
					{
						return true;
					}
				}
				if(OutlookID.Equals(emptyDeviceID) == false)
				{
					if(outlookDeleted == true)
					{
						return true;
					}
				}
				return false;
			}
		}

		//True if there is any need for to do any
		//synchornisation
		public bool HasBeenSynced
		{
			get
			{
				// True once either side has an ID; both IDs at emptyDeviceID means the record has
				// never been matched to a device.
				if(!outlookID.Equals(emptyDeviceID)
				   || !palmID.Equals(emptyDeviceID)
				  )
				{
					return true;
				}
				return false;
			}
		}
		
		// Mark the structure that the database is dirty(no changes have occured but this
		// record needs to be saved).
		public bool All
		{
			get
			{
				// Database is included, so a record with only ID or deleted changes still reports
				// All as true.
				return Database | Palm | Outlook |OutlookExpress;
			}
			set
			{
				dirty.All = value;
			}
		}
		
		// Say that no changes have occured for this record.
		public bool Database
		{
			get
			{
				return dirty.Database;
			}
			set
			{
				dirty.Database = value;
			}
		}
		
		// Is the palm side dirty.
		public bool Palm
		{
			get
			{
				return dirty.Palm;
			}
			set
			{
				// Changing a side's flag also marks the database row, so the new flag gets saved;
				// setting the same value again marks nothing.
				if(dirty.Palm != value)
				{
					dirty.Palm = value;
					dirty.Database = true;
				}
			}
		}
		
		// Is the Outlook side dirty.
		public bool Outlook
		{
			get
			{
				return dirty.Outlook;
			}
			set
			{
				if(dirty.Outlook != value)
				{
					dirty.Outlook = value;
					dirty.Database = true;
				}
			}
		}
		
		// Is the OutlookExpress side dirty.
		public bool OutlookExpress
		{
			get
			{
				return dirty.OutlookExpress;
			}
			set
			{
				if(dirty.OutlookExpress != value)
				{
					dirty.OutlookExpress = value;
					dirty.Database = true;
				}
			}
		}
		
		// Indicats that record has been deleted by Palm
		public bool PalmDeleted
		{
			get
			{
				if(palmDeleted == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if(palmDeleted != value)
				{
					palmDeleted = value;
					dirty.Database = true;
				}
			}
		}
		
		// Indicats that record has been deleted in Outlook
		public bool OutlookDeleted
		{
			get
			{
				if(outlookDeleted == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if(outlookDeleted != value)
				{
					outlookDeleted = value;
					dirty.Database = true;
				}
			}
		}
		
		// Set the palm id
		public string PalmID
		{
			get
			{
				return palmID;
			}
			set
			{
				if(palmID != value)
				{
					palmID = value;
					dirty.Database = true;
				}
			}
		}
		
		// Set the Outlook ID
		public string OutlookID
		{
			get
			{
				return outlookID;
			}
			set
			{
				if(outlookID != value)
				{
					outlookID = value;
					dirty.Database = true;
				}
			}
		}
		
		// Set the last time the Outlook record was modified
		public DateTime OutlookLastModified
		{
			get
			{
				return outlookLastModified;
			}
			set
			{
				if(outlookLastModified != value)
				{
					outlookLastModified = value;
					dirty.Database = true;
				}
			}
		}

		/// <summary>
		/// The fields start at the same defaults the DataRow constructor restores, so both
		/// constructors begin from one state.
		/// </summary>
		private bool palmDeleted = false;
		private bool outlookDeleted = false;
		private string palmID = emptyDeviceID;
		private string outlookID = emptyDeviceID;
		private DateTime outlookLastModified = DateTime.MinValue;
		private SynchroniseRequired dirty = new SynchroniseRequired();
		
		// Setuo the default SyncInfo object
		public SyncInfo(SyncType type)
		{
		}
		
		// Set up the SyncInfo object from a DataRow 
		public SyncInfo(DataRow row)
		{
			
			
			// Defaults are reset before reading the row so a missing or null column leaves the
			// record looking never synced.
			palmDeleted = false;
			
			outlookDeleted = false;
			
			palmID = emptyDeviceID;
			
			outlookID = emptyDeviceID;
			
			outlookLastModified = DateTime.MinValue;
			
			
			dirty = new SynchroniseRequired();
			// Every column must be present or the indexer throws; a column holding DBNull or
			// another type keeps the default set just above.
			if(row["palmDeleted"] is System.Boolean){palmDeleted = (bool)row["palmdeleted"];}
			if(row["outlookDeleted"] is System.Boolean){outlookDeleted = (bool)row["outlookdeleted"];}
			if(row["palmid"] is string){palmID = (string)row["palmid"];}
			if(row["outlookid"] is string){outlookID = (string)row["outlookid"];}
			if(row["outlookmodified"] is System.DateTime){outlookLastModified = ((System.DateTime)row["outlookmodified"]);}
		}
		
		// is this an outlook item
		public bool IsOutlookItem()
		{
			// emptyDeviceID is the sentinel for no ID, so any other string, even an empty one,
			// counts as an item.
			if(outlookID.Equals(emptyDeviceID))
			{
				return false;
			}
			return true;
		}
		
		// Is it an palm item
		public bool IsPalmItem()
		{
			if(palmID.Equals(emptyDeviceID))
			{
				return false;
			}
			return true;
		}
		public enum DeviceName
		{
			Palm,
			Outlook,
			OutlookExpress,
			PALM = Palm,
		}

		/// <summary>
		/// Imports the PDA 
		/// </summary>
		/// <param name="palmItem"></param>
		public void Import(Renrero.Synchronize.AddressRec palmItem)
		{
			Log.WriteLine(LogLevel.DETAIL,"Entered Import for Palm");
			
			if(palmItem.IsDirty == true)
			{
				Palm = true;
			}
			else
			{
				Palm = false;
			}
			// The Outlook side is always marked dirty so the imported handheld record gets pushed
			// across, whatever Palm's own dirty flag says.
			Outlook = true;
			// Deleted flag and ID are written to the fields, not the properties, so these two
			// changes alone do not set Database.
			palmDeleted = palmItem.IsDeleted;
			palmID = palmItem.UniqueId;
		}
		
		/// <summary>
		/// Imports the PDA 
		/// </summary>
		/// <param name="palmItem"></param>
		public void Import(Renrero.Synchronize.DateBookRec palmItem)
		{
			Log.WriteLine(LogLevel.DETAIL,"Entered Import for Palm");
			
			if(palmItem.IsDirty == true)
			{
				Palm = true;
			}
			else
			{
				Palm = false;
			}
			Outlook = true;
			palmDeleted = palmItem.IsDeleted;
			palmID = palmItem.UniqueId;
		}
		/// <summary>
		/// output a string description of the syncronisation state.
		/// </summary>
		/// <returns>
		/// string - that describes the current synchronisation status.
		/// </returns>
		public override string ToString()
		{
			// Fields are joined by spaces, e.g. "False False 12 nothing"; Trim drops the leading
			// space.
			string output=" ";
			output += palmDeleted + " " + outlookDeleted + " " + palmID + " " + outlookID;
			return output.Trim();
		}
	}
	
}
