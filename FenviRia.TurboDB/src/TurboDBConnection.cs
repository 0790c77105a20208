namespace FenviRia.TurboDB
{
	using System;
	using System.ComponentModel;
	using System.Data;

	/// <summary>
	/// TurboDB specific implementation of the <see cref="IDbConnection"/> interface: one engine session
	/// on the database file named by <see cref="DataSource"/>.
	/// </summary>
	[LicenseProvider(typeof(TurboDBLicenseProvider))]
	public sealed class TurboDBConnection : Component, IDbConnection
	{
		private short handle = 0;
		private string dataSource = "";
		private bool exclusive = false;
		private TurboDBFlushMode flushMode = TurboDBFlushMode.Secure;

		public TurboDBConnection()
		{
			LicenseManager.Validate(typeof(TurboDBConnection), this);
		}

		public TurboDBConnection(string dataSource) : this()
		{
			this.dataSource = dataSource;
		}

		/// <summary>
		/// A new, closed connection with the same settings as another.
		/// </summary>
		public TurboDBConnection(TurboDBConnection connection) : this(connection.dataSource)
		{
			exclusive = connection.exclusive;
			flushMode = connection.flushMode;
		}

		/// <summary>
		/// Gets or sets the path of the database file.
		/// </summary>
		public string DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// Gets or sets whether Open takes the database for this connection alone.
		/// </summary>
		public bool Exclusive
		{
			get { return exclusive; }
			set { exclusive = value; }
		}

		public TurboDBFlushMode FlushMode
		{
			get { return flushMode; }
			set { flushMode = value; }
		}

		public ConnectionState State
		{
			get { return handle > 0 ? ConnectionState.Open : ConnectionState.Closed; }
		}

		/// <summary>
		/// The engine session of the open connection (0 when closed).
		/// </summary>
		internal short Handle
		{
			get { return handle; }
		}

		/// <summary>
		/// The engine's handle of a table of this database.
		/// </summary>
		internal short GetRltnHdl(string tableName)
		{
			short rltnHdl = TurboDBEngine.TdbSessFindRltnHdl(handle, tableName);
			if (rltnHdl <= 0)
				throw new TurboDBException(handle, "Opening table " + tableName, rltnHdl);
			return rltnHdl;
		}

		public void Open()
		{
			if (handle > 0)
				throw new TurboDBException("The connection is already open.");
			short sessHdl = TurboDBEngine.TdbSessCreate();
			short err = TurboDBEngine.TdbSessOpenDb(sessHdl, dataSource, exclusive, (int)flushMode);
			if (err < 0)
			{
				TurboDBException e = new TurboDBException(sessHdl, "Opening database " + dataSource, err);
				TurboDBEngine.TdbSessDelete(sessHdl);
				throw e;
			}
			handle = sessHdl;
		}

		public void Close()
		{
			if (handle > 0)
				TurboDBEngine.TdbSessDelete(handle);
			handle = 0;
		}

		/// <summary>
		/// Creates a new, empty database file at <see cref="DataSource"/>.
		/// </summary>
		public void CreateDatabase()
		{
			short sessHdl = TurboDBEngine.TdbSessCreate();
			short err = TurboDBEngine.TdbDbCreate(sessHdl, dataSource);
			TurboDBException e = err < 0 ? new TurboDBException(sessHdl, "Creating database " + dataSource, err) : null;
			TurboDBEngine.TdbSessDelete(sessHdl);
			if (e != null)
				throw e;
		}

		/// <summary>
		/// Starts a transaction, which holds the tables locked through it until it commits.
		/// </summary>
		public TurboDBTransaction BeginTransaction()
		{
			return new TurboDBTransaction(this);
		}

		IDbTransaction IDbConnection.BeginTransaction()
		{
			return BeginTransaction();
		}

		IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il)
		{
			return BeginTransaction();
		}

		void IDbConnection.ChangeDatabase(string databaseName)
		{
			Close();
			dataSource = databaseName;
			Open();
		}

		IDbCommand IDbConnection.CreateCommand()
		{
			return new TurboDBCommand("", this);
		}

		string IDbConnection.ConnectionString
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		int IDbConnection.ConnectionTimeout
		{
			get { return 0; }
		}

		string IDbConnection.Database
		{
			get { return dataSource; }
		}

		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}
	}
}
