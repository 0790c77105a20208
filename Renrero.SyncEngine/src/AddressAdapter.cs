/*
 * Wraps a COM record adapter for the handheld "AddressDB" database behind IAdapter, so sync code
 * can read, write and remove address records. Each read method loads the fetched COM record into
 * one shared AddressRec and returns that same object, so a record kept by the caller is
 * overwritten by the next read. COM failures are mapped to EPDDirectErrors codes. Some codes
 * become a null return or a logged error, and the rest are rethrown as plain exceptions carrying
 * the code and message.
 */
namespace Renrero.SyncEngine
{
	using System;
	using Renrero.Synchronize;

	using PDStandardLib;
	using PDDirectLib;
	using System.Runtime.InteropServices;

	public class AddressAdapter: IAdapter
	{
		private PDAddressDbHHRecordAdapter adapter;
		private PDDatabaseQuery            dbQuery;
		/// <summary>
		/// Shared record buffer filled by every read. WriteRec reassigns it to the caller's record,
		/// so later reads overwrite that caller's object.
		/// </summary>
		IData address;
		private PDUtilityClass utility;
		private EPDDirectErrors error;

		/// <summary>
		/// Replaces the adapter that the constructor opened.
		/// </summary>
		public PDAddressDbHHRecordAdapter PalmAdapter                      { set { adapter = value; }}
		public int RecordCount                                             { get { return adapter.RecordCount;}}
		public int IterationIndex { get { return adapter.IterationIndex; } set{ adapter.IterationIndex = value; }}
		public bool EOF { get { return adapter.EOF; } }
     
		public AddressAdapter()
		{
			dbQuery  = new PDDatabaseQueryClass();
			address  = new AddressRec();
			utility  = new PDUtilityClass();
			adapter  = new PDAddressDbHHRecordAdapterClass();
			// Opens the database read-write and replaces the adapter object created on the
			// previous line.
			adapter  =(PDStandardLib.PDAddressDbHHRecordAdapter)dbQuery.OpenRecordDatabase("AddressDB", 
				"PDStandard.PDAddressDbHHRecordAdapter", EAccessModes.acmReadWrite);
		}

		public IData NextModified()
		{
			((AddressRec)address).PalmRecord = (PDAddressDbHHRecord)adapter.ReadNextModified();

			return address;
		}

		public IData Next()
		{
			((AddressRec)address).PalmRecord = (PDAddressDbHHRecord)adapter.ReadNext();

			return address;
		}

		public IData GetByIndex(int i)
		{
			((AddressRec)address).PalmRecord = (PDAddressDbHHRecord)adapter.ReadByIndex(i);

			return address;
		}

		public IData GetById(object id)
		{
			// A missing id returns null instead of throwing, so callers can test for null. Any
			// other COM error is rethrown with only its code in the message.
			try
			{
				((AddressRec)address).PalmRecord = (PDAddressDbHHRecord)adapter.ReadById(id);
				return address;
			}
			catch (COMException exc)
			{
				error = (EPDDirectErrors)exc.ErrorCode;
				if (error.Equals(EPDDirectErrors.kPDDirectErrorRecordNotFound))
					return null;
				else
					throw new Exception(" error in GetByID " + error.ToString());
			}
		}

		public string WriteRec(IData data)
		{
			try
			{
				// Casting throws InvalidCastException if data is not an AddressRec. That exception
				// is not caught here.
				address = (AddressRec)data;
				object tempRec = adapter.Write(((AddressRec)address).PalmRecord);
				// Write returns the record's id as a COM object, and the utility converts it to a
				// string.
				return utility.RecordIdToString(tempRec);
			}
			catch (COMException exc)
			{
				error = (EPDDirectErrors)exc.ErrorCode;
                throw new Exception("error writing record to palm \n\t error code is "
                    + error.ToString() + "\n\t error message is " + exc.Message + "\n\t stacktrace " + exc.StackTrace + "\n");
			}
		}

		public void RemoveSet(ERemoveSetType type, int category)
		{
			try
			{
				adapter.RemoveSet(type, category);
			}
			catch (COMException exc)
			{
				error = (EPDDirectErrors)exc.ErrorCode;
				// Read-only and not-found are logged and swallowed, so the caller continues as if
				// the removal succeeded. Every other code throws.
				if (error.Equals(EPDDirectErrors.kPDDirectErrorDestinationReadonly))
					Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.ERROR, "Palm db in read only mode, records could not be removed on Palm ");
				else if (error.Equals(EPDDirectErrors.kPDDirectErrorRecordNotFound))
					Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.ERROR, "No records found to remove ");
				else
                    throw new Exception("error writing record to palm \n\t error code is "
                        + error.ToString() + "\n\t error message is " + exc.Message + "\n\t stacktrace " + exc.StackTrace + "\n");
			}
		}

		public void Remove(object uniquePCID)
		{
			try
			{
				adapter.Remove(uniquePCID);
			}
			catch (COMException exc)
			{
				error = (EPDDirectErrors)exc.ErrorCode;
				// Only read-only is tolerated here. Unlike RemoveSet, a missing record id throws.
				if (error.Equals(EPDDirectErrors.kPDDirectErrorDestinationReadonly))
					Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.ERROR, "Palm db in read only mode, record could not be removed from Palm ");
				else
                    throw new Exception("error writing record to palm \n\t error code is "
                        + error.ToString() + "\n\t error message is " + exc.Message + "\n\t stacktrace " + exc.StackTrace + "\n");
			}
		}

		public void ResetAllModifiedFlags()
		{
			try
			{
				adapter.ResetAllModifiedFlags();
			}
			catch (COMException exc)
			{
				error = (EPDDirectErrors)exc.ErrorCode;
				// Same tolerance as RemoveSet: read-only and not-found are only logged, so
				// unflagged records stay flagged on the handheld.
				if (error.Equals(EPDDirectErrors.kPDDirectErrorDestinationReadonly))
					Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.ERROR, "Palm db in read only mode, record could not be updated on Palm ");
				else if (error.Equals(EPDDirectErrors.kPDDirectErrorRecordNotFound))
					Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.ERROR, "No records found to update ");
				else
                    throw new Exception("error writing record to palm \n\t error code is "
                        + error.ToString() + "\n\t error message is " + exc.Message + "\n\t stacktrace " + exc.StackTrace + "\n");
			}
		}
	}
}
