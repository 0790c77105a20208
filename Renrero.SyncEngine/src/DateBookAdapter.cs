using System;
using System.Runtime.InteropServices;

using PDStandardLib;
using PDDirectLib;
using Renrero.Synchronize;
using Renrero.Shared.Diagnostics;


namespace Renrero.SyncEngine
{
	/// <summary>
	/// Summary description for DateBookAdapter.
	/// </summary>
	public class DateBookAdapter : IAdapter, IDisposable
	{
		private PDDateBookDbHHRecordAdapter2 adapter;
		private PDDatabaseQuery             dbQuery;
		private DateBookRec                 dateBook;
		private EPDDirectErrors             error;

		#region Properties

		public PDDateBookDbHHRecordAdapter2 PalmAdapter
		{
			set
			{
				adapter = value;
			}
		}

		public int RecordCount
		{
			get
			{
				return adapter.RecordCount;
			}
		}

		public int IterationIndex
		{
			get
			{
				return adapter.IterationIndex;
			}
			set
			{
				adapter.IterationIndex = value;
			}
		}

		public bool EOF
		{
			get
			{
				return adapter.EOF;
			}
		}

		#endregion

	#region constructor

		public DateBookAdapter()
		{
			dateBook = new DateBookRec();
			
			adapter	  = new PDDateBookDbHHRecordAdapter2Class();

			dbQuery = new PDDatabaseQueryClass();


			try
			{
				// The constructed adapter is replaced by the one opened here; only the opened
				// database is used afterwards.
				adapter = (PDDateBookDbHHRecordAdapter2) dbQuery.OpenRecordDatabase("DatebookDB", "PDStandard.PDDateBookDbHHRecordAdapter2", EAccessModes.eRead | EAccessModes.eWrite);

				if(adapter == null)
					Log.WriteLine(LogLevel.ERROR, "Failed to create connection with Palm DateBook Database ");

				// The line runs even after a null result is logged, so a null adapter fails here
				// and ends up in SyncRecords' general handler.
				adapter.CloseOptions	= EUpdateDbDates.eAccessOptionsMask;
			}
			catch (COMException ex)
			{
				error = (EPDDirectErrors)ex.ErrorCode;

				// If Not raising described error condition. Ignore command and return normally.
				if (error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
				{
					throw new Exception(" Could not find Palm DateBook, please ensure it exists before proceeding with Synchronization ");
				}
				else
				{
					throw new Exception("error connecting to palm database ", ex);
				}
		
			}
		}

	#endregion

		// reads a next modified record off the palm pilot
		public IData NextModified()
		{
			try
			{
				// A single DateBookRec is reused for every read, so the returned IData is
				// overwritten by the next read. Callers must finish with it before reading again.
				dateBook.PalmRecord = (PDDateBookDbHHRecord2) adapter.ReadNextModified();
				return dateBook;
			}
			catch(COMException ex)
			{
				error = (EPDDirectErrors)ex.ErrorCode;
				// An attempt was made to get an exact record, but there is no
				// matching record in the database, in CSynchRec, we decide whether this is correct
				if ( error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
				{
					return null;
				}
				else
				{
					Log.WriteLine(LogLevel.TRACE, "Hotsync Version is " + Control.Instance().HSInfo.Version);
					throw new Exception("error getting next modified record on palm ", ex);

				}
			}
		}// End of  Next Modified

		// reads the next record and returns it as a type DateBookRec
		public IData Next()
		{
			try
			{
				dateBook.PalmRecord = (PDDateBookDbHHRecord2) adapter.ReadNext();
				return dateBook;
			}
			catch(COMException ex)
			{
		
				error = (EPDDirectErrors)ex.ErrorCode;

				// this isn't necessarily an error
				if ( error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
				{
					return null;
				}
				else
				{
					Log.WriteLine(LogLevel.TRACE, "Hotsync Version is " + Control.Instance().HSInfo.Version);
					throw new Exception("error getting next record on palm ", ex);
				}
			}
		}// End of  Next Iteration

		// returns the record at specified index, wired it up
		public  IData GetByIndex(int i)
		{
			dateBook.PalmRecord = (PDDateBookDbHHRecord2) adapter.ReadByIndex( i );

			return dateBook;
		} // End of GetByIndex

		// returns the record that has the specified id, this id is the palm DatebookDB uniqueId
		public IData GetById(object id)
		{
			try
			{
				dateBook.PalmRecord = (PDDateBookDbHHRecord2) adapter.ReadById( id );
				return dateBook;
			}
			catch(COMException ex)
			{
				error = (EPDDirectErrors)ex.ErrorCode;
				
				//No record was found
				if (error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
				{
					return null;
				}
				else
				{
					Log.WriteLine(LogLevel.TRACE, "Hotsync Version is " + Control.Instance().HSInfo.Version);
					throw new Exception(" error in GetByID " , ex);
				}
			}
		}

		// writes a record to the DatebookDB
		public string WriteRec(IData data)
		{
			// This replaces the shared record instance with the caller's data, which later reads
			// will then overwrite.
			dateBook = (DateBookRec) data;

			object id = adapter.Write(dateBook.PalmRecord);

			if(id != null)
				return Control.Instance().Utility.RecordIdToString(id);
			else
			{
				Log.WriteLine(LogLevel.ERROR, "Unable to write palm datebook record, error is " + error.ToString() + ", record is " + dateBook.ToString());
				Log.WriteLine(LogLevel.TRACE, "Hotsync Version is " + Control.Instance().HSInfo.Version);
				
				// "0" is the no-id value that the sync code treats as never written to the
				// handheld.
				return "0";
			}

		}

		// removes a set from the database by either attribute or all, 
		// can pass in defualt as null and enum as an int if you want to remove all records.
		public void RemoveSet(ERemoveSetType type, int category)
		{
			// The category argument is not passed on; only the removal type is used.
			try
			{
				adapter.RemoveSet(type);
			}
			catch(COMException ex)
			{
				error = (EPDDirectErrors)ex.ErrorCode;

				// If Not raising described error condition. Ignore command and return normally.
				if (error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
				{
					Log.WriteLine(LogLevel.ERROR, "No records found to remove ");
				} 
				else 
				{
					Log.WriteLine(LogLevel.TRACE, "Hotsync Version is " + Control.Instance().HSInfo.Version);
					throw new Exception("error removing record set on palm ", ex);

				}
			}

		}

		// removes a record from the palm DatebookDB based on uniqueId
		public void Remove(object uniquePCID)
		{
			adapter.Remove(uniquePCID);
		}

		// clears the modified flags on all records in the DatebookDB
		public void ResetAllModifiedFlags()
		{
			// Skipped on an empty database so no reset call is made when there are no records.
			if (adapter.RecordCount > 0){

				try
				{
					adapter.ResetAllModifiedFlags();
				}
				catch(COMException ex)
				{
					error = (EPDDirectErrors)ex.ErrorCode;
					
					//If there no records to update
					if (error.Equals (EPDDirectErrors.PD_E_NORAISE_NO_MATCH))
						Log.WriteLine(LogLevel.ERROR, "No records found to update ");
					else
						throw new Exception("error resetting records on palm ", ex);
				}
			}
		}


		#region IDisposable Members

		public void Dispose()
		{
			adapter = null;
			dbQuery = null;
			dateBook = null;
			// Forces a collection so the dropped COM wrappers can be finalized before the conduit
			// ends.
			GC.Collect();
		}

		#endregion
	}
}
