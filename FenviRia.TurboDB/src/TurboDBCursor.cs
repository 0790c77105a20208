/*
 * Wraps an engine table handle as a forward-only ADO.NET data reader. Open reads every field spec
 * and its base table and column into arrays, and sizes a record buffer. Read moves the engine
 * cursor, to the first record while fresh and one step forward after that, then copies the record
 * into the buffer; the typed getters decode fields from it by 1-based engine number. Memo, blob
 * and type 19 fields are streamed in chunks through one running transfer, which BeginTransfer,
 * TransferBytes/TransferChars and EndTransfer track in shared state, and which Read, NextResult,
 * Close or a request for another field ends. The value getters record the field they read and its
 * null flag, so IsDBNull can answer without reading again, and the enumerator at the end walks
 * rows by rewinding the cursor and calling Read.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FenviRia.TurboDB
{
	/// <summary>
	/// TurboDBCursor provides read only, forward only access to a result set.
	/// </summary>
	[LicenseProvider(typeof(TurboDBLicenseProvider))]
	public class TurboDBCursor : MarshalByRefObject, IDataReader
	{
		/// <summary>
		/// Base table and column that a result column comes from, as reported by the engine in
		/// Open; unique is set only by GetSchemaTable, when a single-column unique index of that
		/// table covers the column.
		/// </summary>
		private struct BaseField
		{
			public String tableName;
			public String columnName;
			public bool unique;
		}

		/// <summary>
		/// Upper bound on each chunk pulled from the engine during memo and blob transfers; it is
		/// assigned to Int16 chunk counters, so it must stay below 32768.
		/// </summary>
		private const int maxBlockSize = 4096;
		private CommandBehavior commandBehavior = 0;
		private int depth = 0;
		/// <summary>
		/// Stays -1 unless Open is given another count.
		/// </summary>
		private int recordsAffected = -1;
		private BaseField[] baseFields = null;

		// When reading ByteArrays or Text fields, this storage information is used.
		private int      currentTransferField = 0;
		/// <summary>
		/// Total length the engine reported when the transfer started; for type 19, GetChars halves
		/// it to get a character count.
		/// </summary>
		private int      currentTransferSize = 0;
		/// <summary>
		/// Position where the next chunk will start; TransferBytes and TransferChars refuse any
		/// other offset, so a field can only be read sequentially.
		/// </summary>
		private int      currentTransferPos = 0;

		protected TurboDBConnection connection = null;
		/// <summary>
		/// Zero or negative means there is no result set, which IsClosed and Read treat as closed.
		/// </summary>
		protected short tableHdl = 0;                                   // Opened Table
		protected short fieldCount = 0;                                 // Field count of table
		protected TurboDBEngine.FieldSpec[] fieldDefs = null;		// Field descriptions
		/// <summary>
		/// Raw bytes of the current record, sized in Open from the engine's record size and
		/// refilled by ReadRecord on each successful Read.
		/// </summary>
		private byte[] buffer = null;
		/// <summary>
		/// Null flag of the field last read by a value getter; IsDBNull returns it.
		/// </summary>
		private bool wasNull = false;
		/// <summary>
		/// While true, the next Read moves to the first record instead of stepping forward.
		/// </summary>
		private bool fresh = false;
		/// <summary>
		/// Index of the field that wasNull describes; Read resets it to -1, so the first IsDBNull
		/// call on a new row reads the field again.
		/// </summary>
		private int  lastField = 0;

		/// <summary>
		/// Lets the enumerator rewind the cursor: setting it to true makes the next Read start
		/// again at the first record.
		/// </summary>
		internal bool Fresh
		{
			set
			{
				fresh = value;
			}
			get
			{
				return fresh;
			}
		}

		/// <summary>
		/// Starts streaming field i. The engine's init call returns the field length, with negative
		/// values being error codes, and that length plus a zero position become the running
		/// transfer. Only memo, blob and type 19 fields can be streamed, and any other type throws;
		/// type 19 uses the blob calls.
		/// </summary>
		private void BeginTransfer(int i)
		{
			if (fieldDefs[i].FldType == TurboDBEngine.dbMemo
				|| fieldDefs[i].FldType == 19
				|| fieldDefs[i].FldType == TurboDBEngine.dbBlob)
			{
				int length;
				if (fieldDefs[i].FldType == TurboDBEngine.dbMemo)
				{
					length = TurboDBEngine.TdbTableInitGetMemo(tableHdl, fieldDefs[i].Name);

					if (length < 0)
						throw new TurboDBException(SessionHandle, "Starting transfer from memo", (short) length);
				}
				else
				{
					length = TurboDBEngine.TdbTableInitGetBlob(tableHdl, fieldDefs[i].Name);

					if (length < 0)
						throw new TurboDBException(SessionHandle, "Starting transfer from blob", (short) length);
				}

				currentTransferField = i;
				currentTransferSize = length;
				currentTransferPos = 0;
			}
			else
				throw new ApplicationException("GetChars and GetBytes not allowed for fields other than memos and blobs");
		}

		/// <summary>
		/// Copies length bytes of the running transfer into buffer at bufferoffset, pulling at most
		/// maxBlockSize bytes per engine call into a scratch array. For example, length 10000 is
		/// read as chunks of 4096, 4096 and 1808, and currentTransferPos grows by each chunk, so
		/// the next call must pass 10000 as fieldoffset.
		/// </summary>
		private void TransferBytes(long fieldoffset, byte[] buffer, int bufferoffset, int length)
		{
			if (fieldoffset != currentTransferPos)
				throw new ApplicationException("TransferBytes must continue where it stopped last time");

			if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbMemo
				|| fieldDefs[currentTransferField].FldType == 19
				|| fieldDefs[currentTransferField].FldType == TurboDBEngine.dbBlob)
			{
				int subresult;
				int buffersize = length;
				int bufferspos = bufferoffset;

				byte[] largeBuffer = new byte[maxBlockSize];

				while (buffersize > 0)
				{
					Int16 chunk = maxBlockSize;
					if (chunk > buffersize)
						chunk = (Int16) buffersize;

					if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbMemo)
					{
						subresult = TurboDBEngine.TdbTableGetMemoBlock(tableHdl, largeBuffer, chunk);
						if (subresult < 0)
							throw new TurboDBException(SessionHandle, "Transfering blob data", (short) subresult);
					}
					else
					{
						// On the first block of a blob, two bytes are read and dropped before the
						// data, so the bytes returned start after them.
						if (currentTransferPos == 0 && fieldDefs[currentTransferField].FldType == TurboDBEngine.dbBlob)
							TurboDBEngine.TdbTableGetBlobBlock(tableHdl, largeBuffer, 2);

						subresult = TurboDBEngine.TdbTableGetBlobBlock(tableHdl, largeBuffer, chunk);
						if (subresult < 0)
							throw new TurboDBException(SessionHandle, "Transfering memo data", (short) subresult);
					}

					Array.Copy(largeBuffer, 0, buffer, bufferspos, chunk);

					bufferspos += chunk;
					buffersize -= chunk;
					currentTransferPos += chunk;
				}
			}
		}

		/// <summary>
		/// Character counterpart of TransferBytes for memo and type 19 fields: chunks are read into
		/// a StringBuilder and copied char by char. For type 19 each chunk requests twice as many
		/// bytes as characters. For any other field type it returns without copying.
		/// </summary>
		private void TransferChars(long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			if (fieldoffset != currentTransferPos)
				throw new ApplicationException("GetChars must continue where it stopped last time");

			if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbMemo
				|| fieldDefs[currentTransferField].FldType == 19)
			{
				int subresult;
				int buffersize = length;
				int bufferspos = bufferoffset;
				StringBuilder largeBuffer = new StringBuilder(TurboDBCursor.maxBlockSize);

				while (buffersize > 0)
				{
					Int16 chunk = TurboDBCursor.maxBlockSize;
					if (chunk > buffersize)
						chunk = (Int16) buffersize;

					if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbMemo)
					{
						subresult = TurboDBEngine.TdbTableGetMemoBlock(tableHdl, largeBuffer, chunk);
						if (subresult < 0)
							throw new TurboDBException(SessionHandle, "Transfering memo data", (short) subresult);
					}
					else
					{
						subresult = TurboDBEngine.TdbTableGetBlobBlock(tableHdl, largeBuffer, chunk * 2);
						if (subresult < 0)
							throw new TurboDBException(SessionHandle, "Transfering memo data", (short) subresult);
					}

					for (Int16 i = 0; i < chunk; i++)
						buffer[bufferspos + i] = largeBuffer[i];							

					bufferspos += chunk;
					buffersize -= chunk;
					currentTransferPos += chunk;
				}
			}
		}

		/// <summary>
		/// Reads a whole memo or type 19 field in two steps. A GetChars call with a null buffer
		/// starts the transfer and returns the length; the second call at offset 0 then continues
		/// that same transfer, because its position is still 0, and fills the array.
		/// </summary>
		private string GetMemoString(int i)
		{
			long length = GetChars(i, 0, null, 0, 0);
			char[] chars = new char[length];
			GetChars(i, 0, chars, 0, (int) length);
			wasNull = false;
			return new String(chars);
		}

		/// <summary>
		/// Releases the engine's memo or blob read state and marks that no transfer is running
		/// (field -1), so the next GetBytes or GetChars starts a new one at position 0.
		/// </summary>
		private void EndTransfer()
		{
			if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbMemo)
				TurboDBEngine.TdbTableDoneGetMemo(tableHdl);
			else if (fieldDefs[currentTransferField].FldType == TurboDBEngine.dbBlob
				|| fieldDefs[currentTransferField].FldType == 19)
				TurboDBEngine.TdbTableDoneGetBlob(tableHdl);

			currentTransferField = -1;
			currentTransferPos = 0;
			currentTransferSize = 0;
		}

		private bool TransferRunning()
		{
			return currentTransferField >= 0;
		}

		/// <summary>
		/// Returns the index of the first field whose name matches exactly, case-sensitive, or -1
		/// when none does.
		/// </summary>
		internal int FindField(String fieldName)
		{
			int result = -1;

			for (int i = 0; i < fieldDefs.Length; i++)
			{
				if (fieldDefs[i].Name == fieldName)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Turns a negative engine result into a TurboDBException that carries the code and the
		/// session's error text; zero and positive results pass through.
		/// </summary>
		protected void Check(int tdbResult, String context)
		{
			if (tdbResult < 0)
				throw new TurboDBException(SessionHandle, context, (short) tdbResult);
		}

		protected void ReadRecord()
		{
			Check(TurboDBEngine.TdbTableGetRecord(tableHdl, buffer), "Reading record");
		}

		protected short SessionHandle
		{
			get
			{
				return connection.Handle;
			}
		}

		/// <summary>
		/// Only autoincrement fields are reported as read-only.
		/// </summary>
		protected bool IsReadOnly(int i)
		{
			return fieldDefs[i].FldType == TurboDBEngine.dbAutoinc;
		}

		/// <summary>
		/// Binds the cursor to a table handle that has already been executed, and must run before
		/// any other member. Engine field numbers are 1-based, so array entry i is engine field i +
		/// 1. Base table and column names are read into 255-character buffers. A handle of zero or
		/// less gives a cursor with no fields and no buffer.
		/// </summary>
		protected void Open(TurboDBConnection connection, short aTableHdl, int recordsAffected, CommandBehavior commandBehavior)
		{
			this.connection = connection;
			tableHdl = aTableHdl;
			this.recordsAffected = recordsAffected;
			this.commandBehavior = commandBehavior;

			depth = 1;
			fresh = true;

			// -1 marks that no transfer is running; with the initializer's 0, TransferRunning
			// would report a transfer on field 0.
			currentTransferField = -1;

			if (tableHdl > 0)
			{
				fieldCount = TurboDBEngine.TdbTableGetNumFields(tableHdl);

				fieldDefs = new TurboDBEngine.FieldSpec[fieldCount];
				baseFields = new BaseField [fieldCount];

				short i;

				for (i = 0; i < fieldCount; i++)
				{
					TurboDBEngine.TdbTableGetFieldSpec(tableHdl, (short) (i + 1), out fieldDefs[i]);
					
					StringBuilder tableName = new StringBuilder(255);
					StringBuilder columnName = new StringBuilder(255);
                    TurboDBEngine.TdbTableGetBaseField(tableHdl, (short) (i + 1), tableName, 255, columnName, 255);
					baseFields[i].tableName = tableName.ToString();
					baseFields[i].columnName = columnName.ToString();
				}

				int recordSize = TurboDBEngine.TdbTableGetRecordSize(tableHdl);
				buffer = new byte[recordSize];
			}
			else
			{
				fieldCount = 0;
				fieldDefs = null;
				buffer = null;
			}
		}

		/// <summary>
		/// Fields keep their defaults until a derived class calls Open.
		/// </summary>
		public TurboDBCursor()
		{
		}

		#region IDataReader Members

		/// <summary>
		/// Close the IDataReader Object
		/// </summary>
		public void Close()
		{
			// Any running transfer is ended first, while the table handle it uses is still valid.
			if (currentTransferField >= 0)
				EndTransfer();

			TurboDBEngine.TdbTableDelete(tableHdl);
			tableHdl = 0;

			// The connection is closed only when the command asked for
			// CommandBehavior.CloseConnection; otherwise the reader just drops its reference to
			// it.
			if (connection != null && (commandBehavior & CommandBehavior.CloseConnection) == CommandBehavior.CloseConnection)
				connection.Close();
			connection = null;
		}

		/// <summary>
		/// Builds the standard schema table with one row per result field. Uniqueness comes from
		/// the base tables' indexes: each distinct base table is queried once, every index whose
		/// description names a single column adds "table.column", and fields whose base table and
		/// column match such an entry are flagged. Precision 10 and scale 2 are written for every
		/// field.
		/// </summary>
		public DataTable GetSchemaTable()
		{		
			if (connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The TurboDBDataReader is closed.");

			DataTable result = new DataTable();
			StringCollection uniqueIndizes = new StringCollection();

			// First read all unique indizes.
			for (int i = 0; i < baseFields.Length; i++)
			{
				// First look whether that table has been read before.
				bool alreadyRead = false;
				// Checking earlier entries keeps each base table from being queried twice.
				for (int j = 0; j < i; j++)
				{
					if (baseFields[j].tableName == baseFields[i].tableName)
					{
						alreadyRead = true;
						break;
					}
				}

				if (!alreadyRead)
				{
					short relationHdl = TurboDBEngine.TdbSessFindRltnHdl(connection.Handle, baseFields[i].tableName);

					StringBuilder indexNames = new StringBuilder(1023);
					short token = TurboDBEngine.TdbRltnGetIndexNames(relationHdl, indexNames, (short) indexNames.Capacity);

					// Splits the comma-separated name list in place. For "A,B", pos 0 finds the
					// comma at 1 and takes "A"; pos 2 finds no comma, so nextpos becomes 3 and
					// takes "B"; pos 4 then ends the loop.
					int pos = 0;
					do
					{
						// Search for ", " as indexes are separated this way. If no comma
						// is found, the indexnames is over. Only then -1 is < 0.
						int nextpos = indexNames.ToString().IndexOf(',', pos);
						if (nextpos < 0)
							nextpos = indexNames.Length;

						StringBuilder desc = new StringBuilder(255);
						token = TurboDBEngine.TdbRltnGetIndexDesc(relationHdl, indexNames.ToString().Substring(pos, nextpos - pos), desc, (short) desc.Capacity, true, false);

						// An Index is unique, if its name is in the indexnames AND its
						// description is a simple name without any comma.
						if (token == 1 && desc.ToString().IndexOf(',') < 0)
							uniqueIndizes.Add(baseFields[i].tableName + '.' + desc.ToString());

						pos = nextpos + 1;
					} while (pos < indexNames.Length);
				}
			}

			// Then mark all fields as unique which are specified as such
			for (int i = 0; i < baseFields.Length; i++)
			{
				// Flags a field when its table.column appears among the single-column unique
				// indexes collected above.
				if (uniqueIndizes.IndexOf(baseFields[i].tableName + '.' + baseFields[i].columnName) >= 0)
					baseFields[i].unique = true;
			}

			result.Columns.Add("ColumnName", typeof(string));
			result.Columns.Add("ColumnOrdinal", typeof(int));
			result.Columns.Add("ColumnSize", typeof(int));
			result.Columns.Add("NumericPrecision", typeof(Int16));
			result.Columns.Add("NumericScale", typeof(Int16));
			result.Columns.Add("DataType", typeof(Type));
			result.Columns.Add("ProviderType", typeof(TurboDBType));
			result.Columns.Add("IsLong", typeof(bool));
			result.Columns.Add("AllowDBNull", typeof(bool));
			result.Columns.Add("IsReadOnly", typeof(bool));
			result.Columns.Add("IsRowVersion", typeof(bool));
			result.Columns.Add("IsUnique", typeof(bool));
			result.Columns.Add("IsKey", typeof(bool));
			result.Columns.Add("IsAutoIncrement", typeof(bool));
			result.Columns.Add("BaseSchemaName", typeof(string));
			result.Columns.Add("BaseCatalogName", typeof(string));
			result.Columns.Add("BaseTableName", typeof(string));
			result.Columns.Add("BaseColumnName", typeof(string));
			result.Columns.Add("TurboDBType", typeof(TurboDBType));
			
			// Write all column meta data
			for (int i = 0; i < fieldCount; i++)
			{
				// Elements follow the order of the 19 columns added above.
				object[] row = new object[19];
				row[  0] = fieldDefs[i].Name;
				row[  1] = fieldDefs[i].No;

				// Text and type 18 report their declared size from Base, memo, type 19 and blob
				// report Int32.MaxValue, and every other type reports 40.
				switch(fieldDefs[i].FldType)
				{
					case TurboDBEngine.dbText:
					case 18:
						row[  2] = fieldDefs[i].Base;
						break;
					case TurboDBEngine.dbMemo:
						row[  2] = Int32.MaxValue;
						break;
					case 19:
						row[  2] = Int32.MaxValue;
						break;
					case TurboDBEngine.dbBlob:
						row[  2] = Int32.MaxValue;
						break;
					default:
						row[  2] = 40;
						break;
				}

				row[  3] = 10;
				row[  4] = 2;
				row[  5] = GetFieldType(i);
				row[  6] = TurboDBEngine.EngineTypeToTurboDBType(fieldDefs[i].FldType);
				row[  7] = fieldDefs[i].FldType == TurboDBEngine.dbBlob || fieldDefs[i].FldType == TurboDBEngine.dbMemo;
				// A field allows null when it is a blob or memo, or when bit value 8 is set in its
				// Options.
				row[  8] = fieldDefs[i].FldType == TurboDBEngine.dbBlob
					|| fieldDefs[i].FldType == TurboDBEngine.dbMemo
					|| ((fieldDefs[i].Options & 8) == 8) ? true : false;
				row[  9] = IsReadOnly(i);
				// Autoincrement fields are flagged as row version, key and auto-increment at once,
				// and always as unique.
				row[ 10] = fieldDefs[i].FldType == TurboDBEngine.dbAutoinc;
				row[ 11] = baseFields[i].unique || (fieldDefs[i].FldType == TurboDBEngine.dbAutoinc);
				row[ 12] = fieldDefs[i].FldType == TurboDBEngine.dbAutoinc;
				row[ 13] = fieldDefs[i].FldType == TurboDBEngine.dbAutoinc;
				// Schema and catalog names are left null.
				row[ 14] = null;
				row[ 15] = null;
				row[ 16] = baseFields[i].tableName;
				row[ 17] = baseFields[i].columnName;
				row[ 18] = TurboDBEngine.EngineTypeToTurboDBType(fieldDefs[i].FldType);
				result.Rows.Add(row);
			}

			return result;
		}

		/// <summary>
		/// There is only one result set, so this ends any running transfer and reports that no next
		/// one exists.
		/// </summary>
		public bool NextResult()
		{
			if (TransferRunning())
				EndTransfer();

			return false;
		}

		/// <summary>
		/// Advances to the next row and loads it into buffer. A negative engine result from the
		/// move returns false without reading a record, and a closed cursor always returns false.
		/// </summary>
		public bool Read()
		{
			bool result;
			if (tableHdl <= 0)
		        result = false;
			else
			{
				if (TransferRunning())
					EndTransfer();
				// Clears the cached null state so it cannot describe the previous row.
				lastField = -1;

				if (fresh)
				{
					result = TurboDBEngine.TdbTableFirst(tableHdl) >= 0;
					fresh = false;
				}
				else
					result = TurboDBEngine.TdbTableMoveBy(tableHdl, 1) >= 0;

				if (result)
					ReadRecord();
			}
			return result;
		}

		/// <summary>
		/// Gets the depth of nesting for the current row - Always returns 1
		/// </summary>
		public int Depth
		{
			get
			{
				return depth;
			}
		}

		/// <summary>
		/// Returns whether the Data Reader is closed
		/// </summary>
		public bool IsClosed
		{
			get
			{
				return tableHdl <= 0;
			}
		}

		/// <summary>
		/// Number of records affected.
		/// </summary>
		public int RecordsAffected
		{
			get
			{
				return recordsAffected;
			}
		}

		#endregion

		#region IDataRecord Members

		/// <summary>
		/// Return a Boolean value - reads the raw value from the buffer 
		/// </summary>
		/// <param name="i">Zero indexed field number.</param>
		/// <returns>Value.</returns>
		public bool GetBoolean(int i)
		{
			// Reads the field in byte format into a 4-byte int, and any nonzero value counts as
			// true. The engine reports null by setting null_ to 0.
			int result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtByte, out result, 4, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return (result != 0);
		}

		/// <summary>
		/// Return a byte value - reads the raw value from the buffer 
		/// </summary>
		/// <param name="i">Zero indexed field number.</param>
		/// <returns>Value.</returns>
		public byte GetByte(int i)
		{
			// Read into an int like the other integer getters, then cast to byte.
			int result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtByte, out result, 4, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return (byte) result;
		}

		/// <summary>
		/// Keeps Track of data being transmitted. Data can only be transnmitted one field
		/// at a time. If another field is requested, the transfer has to stop.
		/// </summary>
		/// <param name="i">field number (zero based)</param>
		/// <param name="fieldOffset">Must be the next readposition</param>
		/// <param name="buffer">May be null to look up the field length</param>
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			// First do we need to stop another transfer?
			if (currentTransferField >= 0 && (currentTransferField != i || currentTransferPos != fieldOffset))
				EndTransfer();

			// If there is no transfer, we need to start one.
			if (currentTransferField < 0)
				BeginTransfer(i);

			// A transfer on the same field at the same position continues; any other combination
			// ends it and starts a new one at 0 on field i, so fieldOffset must be 0 or the
			// position already reached.
			long result;

			if (buffer == null)
			{
				// With a null buffer only the total length is returned, and the transfer stays
				// open at its current position.
				result = currentTransferSize;
			}
			else
			{
				// Reads at most what remains: length 500 with 300 bytes left reads 300, and the
				// return value is the count read.
				result = Math.Min(length, currentTransferSize - currentTransferPos);
				TransferBytes(fieldOffset, buffer, bufferoffset, (int) result);
			}

			lastField = i;
			wasNull = false;
			return result;
		}

		/// <summary>
		/// Returns the first character of the string form; an empty string throws
		/// IndexOutOfRangeException.
		/// </summary>
		public char GetChar(int i)
		{
			return GetString(i)[0];
		}

		/// <summary>
		/// Sets up a transfer of Data into client memory in blocks of managable size.
		/// </summary>
		/// <param name="i">Memo field (zero based)</param>
		/// <param name="fieldoffset">Must be the next readposition (zero based)</param>
		/// <param name="buffer">may be null - when called in order to lookup length</param>
		/// <param name="length">Chars to read from Source</param>
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			// First do we need to stop another transfer?
			if ((currentTransferField >= 0 && currentTransferField != i) || currentTransferPos != fieldoffset)
				EndTransfer();

			// If there is no transfer, we need to start one.
			if (currentTransferField < 0)
				BeginTransfer(i);

			// The result is the number of characters left from the current position, not the
			// number copied; the copy uses length as given. For type 19, 200 remaining bytes give
			// 100 characters.
			long result;

			// Unicode workaround... Because the TurboDB-buffermanager seems to not
			// start a transfer unless there has been read a byte of data (and not
			// only looked up for its size), we cannot know the true length. So we
			// just "divide" the buffersize to receive the true length.
			if (fieldDefs[i].FldType == 19)
			{
				result = (currentTransferSize - currentTransferPos) / 2;
				if(buffer != null)
					TransferChars(fieldoffset, buffer, bufferoffset, length);
			}
			else
			{
				result = currentTransferSize - currentTransferPos;
				if(buffer != null)
					TransferChars(fieldoffset, buffer, bufferoffset, length);
			}

			lastField = i;
			wasNull = false;
			return result;
		}

		/// <summary>
		/// Not supported yet.
		/// </summary>
		public IDataReader GetData(int i)
		{
			// Always returns null.
			return null;
		}

		public string GetDataTypeName(int i)
		{
			return TurboDBEngine.GetTurboDBTypeName(fieldDefs[i].FldType);
		}

		public DateTime GetDateTime(int i)
		{
			// The value is a day count, with the fraction as time of day, added to a base date:
			// 1.5 on a date field gives noon of the day after the base. Time fields use the year-1
			// base. A null field returns the base date itself, and any other type throws.
			DateTime result;
			
			if (fieldDefs[i].FldType == TurboDBEngine.dbTime)
				result = new DateTime(1, 1, 1);
			// Both offsets are 1899-12-30
			else if (fieldDefs[i].FldType == TurboDBEngine.dbDate || fieldDefs[i].FldType == 17)
				result = new DateTime(1899, 12, 30);
			else
				throw new Exception("Unexpected field type in TurboDBDataReader.GetDateTime");
			
			double fields = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtReal, out fields, 8, out null_);

			lastField = i;
			wasNull = null_ == 0;

			if (!wasNull)
				result = result.AddDays(fields);

			return result;
		}

		public decimal GetDecimal(int i)
		{
			// Read as a double and converted to decimal.
			double result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtReal, out result, 8, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return (decimal) result;
		}

		public double GetDouble(int i)
		{
			double result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtReal, out result, 8, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return result;
		}

		/// <summary>
		/// Maps the engine type code to the CLR type reported for the field; codes not listed give
		/// null.
		/// </summary>
		public Type GetFieldType(int i)
		{
			Type result;

			switch (fieldDefs[i].FldType)
			{
				case TurboDBEngine.dbText:
					result = typeof(string);
					break;
				case TurboDBEngine.dbDate:
					result = typeof(DateTime);
					break;
				case TurboDBEngine.dbTime:
					result = typeof(DateTime);
					break;
				case TurboDBEngine.dbLogical:
					result = typeof(bool);
					break;
				case TurboDBEngine.dbFloat:
					result = typeof(double);
					break;
				case 16:
					result = typeof(int);
					break;
				case TurboDBEngine.dbWord:
					result = typeof(Int16);
					break;
				case TurboDBEngine.dbByte:
					result = typeof(byte);
					break;
				case TurboDBEngine.dbMemo:
					result = typeof(string);
					break;
				case TurboDBEngine.dbBlob:
					result = typeof(Byte[]);
					break;
				case TurboDBEngine.dbAutoinc:
					result = typeof(Int32);
					break;
				case 17:
					result = typeof(DateTime);
					break;
				case 8:
					result = typeof(string);
					break;
				case 10:
					result = typeof(string);
					break;
				case 12:
					result = typeof(string);
					break;
				case 19:
					result = typeof(string);
					break;
				case 18:
					result = typeof(string);
					break;
				case TurboDBEngine.dbRecver:
					result = typeof(Int64);
					break;
				case TurboDBEngine.dbGuid:
					result = typeof(Guid);
					break;
				default:
					result = null;
					break;
			}
			
			return result;
		}

		public float GetFloat(int i)
		{
			double result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtReal, out result, 8, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return (float) result;
		}

		public Guid GetGuid(int i)
		{
			// The GUID is read as text into a 256-character buffer. Empty text, or text that Guid
			// cannot parse, returns Guid.Empty and counts as null.
			StringBuilder result = new StringBuilder(255);
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtChar, result, 256, out null_);
			lastField = i;
			if(result.Length == 0)
			{
				wasNull = true;
				return Guid.Empty;
			}
			else
			{
				try
				{
					wasNull = null_ == 0;
					return new Guid(result.ToString());
				}
				catch
				{
					wasNull = true;
					return Guid.Empty;
				}
			}
		}

		public Int16 GetInt16(int i)
		{
			// Read in byte format into a 4-byte int, then truncated to 16 bits.
			Int32 result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtByte, out result, 4, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return (Int16) result;
		}

		public Int32 GetInt32(int i)
		{
			Int32 result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtByte, out result, 4, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return result;
		}

		public Int64 GetInt64(int i)
		{
			Int64 result = 0;
			int null_;
			TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, 0, out result, 8, out null_);

			lastField = i;
			wasNull = null_ == 0;

			return result;
		}

		public String GetName(int i)
		{
			return fieldDefs[i].Name;
		}

		/// <summary>
		/// Same lookup as FindField but bounded by fieldCount; returns -1 when no name matches, and
		/// the first match wins if names repeat.
		/// </summary>
		public int GetOrdinal(String name)
		{
			int result = -1;
			for (short i = 0; i < fieldCount; i++)
			{
				if (fieldDefs[i].Name == name)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		public string GetString(int i)
		{
			// First Memofields need to be handled differently, because they 
			// can be of variable size.
			if (fieldDefs[i].FldType == TurboDBEngine.dbMemo
				|| fieldDefs[i].FldType == 19)
				return GetMemoString(i);

			// Else we assume a normal kind of field.
			{
				StringBuilder result;
				int null_;

				// Wide text fields are read with the wide character format.
				if (fieldDefs[i].FldType == 18)
				{
					result = new StringBuilder(255);
					TurboDBEngine.TdbTableGetRecordFieldW(tableHdl, buffer, i + 1, TurboDBEngine.fmtCharW, result, 512, out null_);

					lastField = i;
					// String getters never report null.
					wasNull = false;

					return result.ToString();
				}
				else
				{
					result = new StringBuilder(255);
					TurboDBEngine.TdbTableGetRecordField(tableHdl, buffer, i + 1, TurboDBEngine.fmtChar, result, 256, out null_);
					// For type 17 with at least 4 characters, underscores become spaces and the
					// last 4 characters are dropped, so "ab_cdefg" becomes "ab cd". For float
					// fields the decimal point becomes a comma, so "1.5" is returned as "1,5".
					if(fieldDefs[i].FldType == 17 && result.Length >= 4)
						result = result.Replace('_', ' ').Remove(result.Length - 4,4);
					else if (fieldDefs[i].FldType == TurboDBEngine.dbFloat)
						result = result.Replace('.', ',');
				}

				lastField = i;
				wasNull = false;

				return result.ToString();
			}
		}

		public object GetValue(int i)
		{
			// Dispatches on the engine type to the matching typed getter, then calls IsDBNull,
			// which reuses the null flag that getter just set because lastField now equals i, and
			// returns null in place of a null field's value. Blobs are read in full with a length
			// lookup followed by one read.
			object result;

			switch (fieldDefs[i].FldType)
			{
				case TurboDBEngine.dbText:
					result = GetString(i);
					break;
				case TurboDBEngine.dbWord:
					result = GetInt16(i);
					break;
				case TurboDBEngine.dbFloat:
					result = GetDouble(i);
					break;
				case TurboDBEngine.dbByte:
					result = GetByte(i);
					break;
				case TurboDBEngine.dbLogical:
					result = GetBoolean(i);
					break;
				case TurboDBEngine.dbDate:
					result = GetDateTime(i);
					break;
				case TurboDBEngine.dbMemo:
					result = GetString(i);
					break;
				case TurboDBEngine.dbBlob:
					int recordsize = (int) GetBytes(i, 0, null, 0, 0);
					byte[] buffer = new byte[recordsize];
					result = buffer;
					GetBytes(i, 0, buffer, 0, recordsize);
					break;
				case TurboDBEngine.dbAutoinc:
					result = GetInt32(i);
					break;
				case 10:
					result = GetInt32(i);
					break;
				case 16:
					result = GetInt32(i);
					break;
				case TurboDBEngine.dbTime:
					result = GetDateTime(i);
					break;
				case 12:
					result = GetString(i);
					break;
				case 17:
					result = GetDateTime(i);
					break;
				case 18:
					result = GetString(i);
					break;
				case 19:
					result = GetString(i);
					break;
				case 8:
					result = GetString(i);
					break;
				case TurboDBEngine.dbRecver:
					result = GetInt64(i);
					break;
				case TurboDBEngine.dbGuid:
					result = GetGuid(i);
					break;
				default:
					result = null;
					break;
			}

			if (IsDBNull(i))
				result = null;

			return result;
		}

		public int GetValues(object[] values)
		{
			// Fills values[0] to values[FieldCount - 1], so the array must hold at least
			// FieldCount elements; the return value is FieldCount.
			for (int i = 0; i < this.FieldCount; i++)
				values[i] = GetValue(i);

			return this.FieldCount;
		}

		public bool IsDBNull(int i)
		{
			// We make sure, the value was read.
			if (lastField != i)
				GetValue(i);
			
			// Returns the flag set by whichever getter last read field i.
			return wasNull;
		}

		/// <summary>
		/// Number of fields in the Fields array.
		/// </summary>
		public int FieldCount
		{
			get
			{
				return fieldCount;
			}
		}

		/// <summary>
		/// Indexer for data access. Gets the object with the given field name.
		/// </summary>
		public object this[string name]
		{
			get
			{
				return GetValue(GetOrdinal(name));
			}
		}

		/// <summary>
		/// Indexer for data access. Gets the object from a given column index.
		/// </summary>
		public object this[int i]
		{
			get
			{
				return GetValue(i);
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Disposing closes the reader in the same way as Close.
			this.Close();
		}

		#endregion
	}

	/// <summary>
	/// Adapts the reader to IEnumerator. Creating it rewinds the cursor, so enumeration starts at
	/// the first record even after earlier Reads. MoveNext is Read, and Current builds an array of
	/// all field values.
	/// </summary>
	public sealed class TurboDBCursorEnumerator : IEnumerator
	{
		private TurboDBCursor cursor;

		public TurboDBCursorEnumerator(TurboDBCursor cursor)
		{
			this.cursor = cursor;
			Reset();
		}

		public object Current
		{
			get
			{
				// A new array is built on each access, so rows the caller keeps are not
				// overwritten by later rows.
				object[] row = new object[cursor.FieldCount];
				cursor.GetValues(row);
				return row;
			}
		}

		public void Reset()
		{
			cursor.Fresh = true;
		}

		public bool MoveNext()
		{
			return cursor.Read();
		}
	}
}
