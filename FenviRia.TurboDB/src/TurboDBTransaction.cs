namespace FenviRia.TurboDB
{
	using System;
	using System.Data;
	using System.Collections;

	/// <summary>
	/// TurboDB specific implementation of the <see cref="IDbTransaction"/> interface.
	/// </summary> 
	/// <remarks>
	/// <b>TurboDB</b>-spezifische Implementierung des <see cref="IDbTransaction"/>-Interface.
	/// </remarks>
	public sealed class TurboDBTransaction : MarshalByRefObject, IDbTransaction
	{
		/// <summary>
		/// Handles of tables locked by this transaction. Commit releases them.
		/// </summary>
		private System.Collections.ArrayList tableHdls = new System.Collections.ArrayList(10);
		/// <summary>
		/// Dispose commits while this flag is true. Nothing in this class ever sets it to false, so
		/// Dispose always commits.
		/// </summary>
		private bool open = true;

		internal TurboDBTransaction(TurboDBConnection connection)
		{
			this.connection = connection;
		}

		private TurboDBConnection connection;

		/// <summary>
		/// Commit only unlocks and deletes the table handles collected by LockTable. It does not
		/// undo or write any data. After the list is cleared, calling Commit again does nothing.
		/// </summary>
		public void Commit()
		{
			foreach (short tableHdl in tableHdls) {
				TurboDBEngine.TdbTableUnlock(tableHdl, 1);
				TurboDBEngine.TdbTableDelete(tableHdl);
			}
			tableHdls.Clear();
		} //end ADO/DB Commit() [v2.0]
		/// <summary>
		/// Gets the corresponding <see cref="TurboDBConnection"/> object.
		/// </summary>
		/// <remarks>
		/// Das entsprechende <see cref="TurboDBConnection"/> Objekt.
		/// </remarks>

		public System.Data.IDbConnection Connection 
		{
			get { return connection; }
		}

		/// <summary>
		/// Gets the isolation level of the transaction (always Serializable).
		/// </summary>
		public System.Data.IsolationLevel IsolationLevel 
		{
			get {  return IsolationLevel.Serializable;  }
		}

		/// <summary>
		/// Not supported; always throws an exception.
		/// </summary>
		/// <remarks>
		/// Nicht unterstützt; löst immer eine Ausnahme aus.
		/// </remarks>
		public void Rollback()
		{
			// There is no rollback. Changes made while tables are locked cannot be undone here.
			throw new Exception("TurboDB does not transactions and rollbacks.");
		}

		public void Dispose()
		{
			if (open) Commit();
			GC.SuppressFinalize(this);
		}

		#region own methods

		public bool LockTable(string tableName, TurboDBLockType lockType)
		{
			short rltnHdl = TurboDBEngine.TdbSessFindRltnHdl(connection.Handle, tableName);
			// A relation handle of zero or less means the table was not found. That value is
			// passed on as the error code.
			if (rltnHdl <= 0)
				throw new TurboDBException( connection.Handle, "Locking table " + tableName, rltnHdl);

			// Each call creates a new table handle. If the handle is already in the list, no
			// second lock is taken.
			short tableHdl = TurboDBEngine.TdbTableCreate(rltnHdl);

			if (tableHdls.IndexOf(tableHdl) < 0) {
				short err = TurboDBEngine.TdbTableLock(tableHdl, 1, 1) ;
				// Only an error code of exactly 0 counts as success. If locking fails, the new
				// handle is not kept in the list and is not deleted.
				if( err == 0 ) {
					tableHdls.Add(tableHdl);
					return true;
				}
				return false;
			}

			return true;		
		}

		#endregion

	} //end class DbTransaction

}
