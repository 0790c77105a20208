namespace FenviRia.TurboDB
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Design;

	/// <summary>
	/// TurboDB specific implementation of the <see cref="IDbCommand"/> interface.
	/// </summary>
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof(TurboDBCommand))]
	[Designer("FenviRia.TurboDB.Design.TurboDBCommandDesigner, FenviRia.TurboDB.Design")]
	public sealed class TurboDBCommand : Component, ICloneable, IDbCommand
	{
		private string				commandText ;
		private int					commandTimeout;
		private System.Data.CommandType		commandType ;
		private TurboDBConnection	connection;
		private System.Data.UpdateRowSource	updatedRowSource;
		private TurboDBParameterCollection	parameters;
		private short				handle = 0;
		private bool				designTimeVisible = false;

		/// <summary>
		/// TableDirect opens the named table directly. Text runs the SQL statement and wraps its
		/// result table in a reader. Any other command type throws.
		/// </summary>
		TurboDBDataReader DoExecuteReader(CommandBehavior commandBehavior)
		{
			if (connection == null)
				throw new TurboDBException("Command needs connection to execute");

			if( commandType ==  CommandType.TableDirect) { /* Direct Table access */
				// TableDirect ignores Parameters. The command text is used only as a table name.
				short rltnHdl = connection.GetRltnHdl(commandText) ;
				short tableHdl = TurboDBEngine.TdbTableCreate(rltnHdl) ;
				return new TurboDBDataReader(connection,tableHdl, -1, commandBehavior) ;
			}

			else if (commandType == CommandType.Text) {		
				// If the caller has not prepared the statement, it is prepared here and released
				// again afterwards. A statement the caller prepared stays prepared.
				bool hadPrepare = Prepared ;
				if( !hadPrepare ) Prepare() ;

				int cnt = Execute();
				// The result table handle must be taken before Unprepare deletes the statement.
				short resTableHdl =	TurboDBEngine.TdbStmtCreateResultTableHdl(handle) ;

				if( !hadPrepare ) Unprepare() ;
				// The error check runs after Unprepare so that a temporary statement is released
				// even when no result set can be created.
				if( resTableHdl < 0 ) throw new TurboDBException(connection.Handle, "Creating result set", resTableHdl) ;
										
				// The row count from Execute is passed to the reader along with the result table
				// handle.
				TurboDBDataReader dbDataReader = new TurboDBDataReader(connection, resTableHdl, cnt, commandBehavior) ;

				return dbDataReader;
			}
			else
				throw new System.ArgumentNullException() ;
		}

		#region Prepared / Unprepare / Execute
		bool Prepared {
			// A handle of zero means no engine statement exists. Unprepare and a failed Prepare
			// both reset it to zero.
			get{ return (handle != 0);	}
		}

		void Unprepare()
		{
			if (handle == 0)
				throw new TurboDBException("Command is not prepared.");

			TurboDBEngine.TdbStmtDelete(handle);
			handle = 0;
		}

		/// <summary>
		/// Binds all parameters and runs the statement. The return value is the count reported by
		/// the engine, and a negative count is an error.
		/// </summary>
		int Execute()
		{
			bool hadPrepare = Prepared ;
			// Execute only prepares and unprepares if the command was not already prepared. When
			// DoExecuteReader calls it, the statement is already prepared, so it stays alive for
			// the result table.
			if( !hadPrepare ) Prepare() ;

			foreach (TurboDBParameter p in parameters) {
				string value = p.GetValueAsString();
				// Each parameter is passed as a string. The length is given as characters times 2,
				// so a value of 5 characters is passed as 10.
				short err = TurboDBEngine.TdbStmtSetParam(handle,
					p.ParameterName, value, value.Length * 2,
					TurboDBEngine.TurboDBTypeToEngineType(p.TurboDBType));
				if (err < 0) 
					throw new TurboDBException(connection.Handle, handle,
						"Setting parameter " + p.ParameterName, err);
			}

			int cnt = TurboDBEngine.TdbStmtExecute(handle, 1 ) ;
			
			// If this throws, a statement prepared only for this call is not released.
			if ( cnt < 0) 
				throw new TurboDBException(connection.Handle, handle, "Executing statement", 
					(short)cnt ) ;

			if( !hadPrepare ) Unprepare() ;
			return cnt ;
		}
		#endregion

		#region Constructor
		/// <overloads>
		/// Initializes an instance of a <see cref="TurboDBCommand"/>.
		/// </overloads>
		/// <summary>
		/// Initializes an instance of an empty <see cref="TurboDBCommand"/>.
		/// </summary>
		/// <remarks>
		/// Erstellt eine neue, leere <see cref="TurboDBCommand"/>-Instanz
		/// </remarks>
		public TurboDBCommand()
		{
			Initialize() ;
			commandText = "" ;
			commandType = CommandType.Text;
			connection = null;
		}

		/// <summary>
		/// Initializes an instance of a <see cref="TurboDBCommand"/> for a dedicated CommandText.
		/// </summary>
		/// <remarks>
		/// Erstellt eine neue <see cref="TurboDBCommand"/>-Instanz für CommandText
		/// </remarks>
		public TurboDBCommand(string cmdText)
		{
			Initialize() ;
			commandText = cmdText ;
			commandType = CommandType.Text;
			connection = null;
		}
		///	<summary>
		/// Initializes an instance of a <see cref="TurboDBCommand"/> for a connection for a dedicated CommandText.
		/// </summary>
		/// <remarks>
		/// Erstellt eine neue <see cref="TurboDBCommand"/>-Instanz für eine Verbindung und CommandText
		///	</remarks>
		public TurboDBCommand(string cmdText, TurboDBConnection connection)
		{
			Initialize() ;
			commandText = cmdText;
			commandType = CommandType.Text;
			this.connection = connection;
		}
		/// <summary>
		/// Initializes an instance of a <see cref="TurboDBCommand"/> by reference to another object.
		/// </summary>
		/// <remarks>
		/// Erstellt eine neue <see cref="TurboDBCommand"/>-Instanz als Referenz auf ein anderes Objekt
		/// </remarks>
		public TurboDBCommand(TurboDBCommand value)
		{
			Initialize();
			commandText = value.commandText;
			commandType = value.commandType;
			connection = value.connection;
		}
		#endregion

		#region Implementation
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Disposes the <see cref="TurboDBCommand"/>.
		/// </summary>
		/// <remarks>
		/// Gibt alle Resourcen, welche von der <see cref="TurboDBCommand"/> reserviert wurden, wieder frei
		/// </remarks>
		protected override void Dispose(bool disposing)
		{
			// Releases the engine statement when the component is disposed, so its handle does not
			// outlive the command.
			if ( Prepared ) Unprepare();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Members: This method is required for Windows.Forms Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region substation of IDbCommand
	
		public object Clone()
		{
			// The copy shares the connection, but it gets its own empty parameter list and starts
			// unprepared.
			return new TurboDBCommand(this);
		}

		/// <summary>
		/// Cancels a running statement (not implemented, performs a <b>NOP</b>).
		/// </summary>
		/// <remarks>
		/// Bricht das Ausführen eines Befehls ab (nicht implementiert => <b>NOP</b>).
		/// </remarks>
		public void Cancel()
		{
		}
		
		///<summary>
		/// Creates a new <see cref="IDbDataParameter"/>.
		///</summary>
		///<remarks>
		/// Erstellt eine<see cref="IDbDataParameter"/> 
		///</remarks>
		public IDbDataParameter CreateParameter()
		{
			return new TurboDBParameter();
		}

		///<summary>
		/// Executes a statement that does not deliver a datasset.
		///</summary>
		///<remarks>
		/// Führt einen Befehl aus, der kein Datenset zurückliefert.
		///</remarks>
		public int ExecuteNonQuery()
		{
			return Execute();
		}
		
		/// <summary>
		/// Executes a specific query returning a <see cref="IDataReader"/>.
		/// </summary>
		/// <remarks>
		/// Führt den Befehl aus, der einen <see cref="IDataReader"/> zurückliefert.
		///</remarks>
		///<seealso cref="TurboDBCommand.ExecuteReader(CommandBehavior)"/>
		public TurboDBDataReader ExecuteReader()
		{
			return DoExecuteReader(CommandBehavior.Default);
		}

		
		/// <summary>
		/// Executes a specific query returning a <see cref="IDataReader"/>.
		/// </summary>
		///<remarks>
		/// Führt den Befehl aus, der einen <see cref="IDataReader"/> zurückliefert.
		///</remarks>
		///<seealso cref="TurboDBCommand.ExecuteReader()"/>
		public TurboDBDataReader ExecuteReader(CommandBehavior behavior)
		{
			return DoExecuteReader(behavior);
		}

		/// <summary>
		/// Executes a specific query returning an object.
		/// </summary>
		/// <remarks>
		/// Führt den Befehl aus, der ein Member zurückliefert.
		///</remarks>
		public object ExecuteScalar()
		{
			// The reader is closed before returning. Only the first column of the first row is returned,
			// and null means there were no rows.
			using (IDataReader r = ExecuteReader()) {
				if (r.Read())
					return r[0];
				return null;
			}
		}

		/// <summary>
		/// Prepares the statement.
		/// </summary>
		///<remarks>
		/// Diese Funktion bereitet den Befehl vor
		///</remarks>
		public void Prepare()
		{
			if (handle != 0)
				throw new TurboDBException("Command is already prepared.");

			// This line assumes a connection has been set. If connection is null, it throws
			// NullReferenceException instead of a TurboDBException.
			if (connection.State != ConnectionState.Open)
				throw new TurboDBException("Open the connection before you execute a command on it.");

			// The handle from creating the statement is used without a check. If setting the SQL
			// text then fails, the handle stays set and is not deleted.
			handle = TurboDBEngine.TdbSessCreateStatement( connection.Handle );
			short err = TurboDBEngine.TdbStmtSetSQLText(handle, commandText);
			if (err < 0) 
				throw new TurboDBException(connection.Handle, handle, "Setting statement", err);
			// If the prepare step fails, the statement is deleted and handle is reset to zero, so
			// the command is left unprepared before the error is rethrown.
			try {
					
				err = TurboDBEngine.TdbStmtPrepare(handle, connection.DataSource);
				if (err < 0) 
					throw new TurboDBException(connection.Handle, handle, "Preparing statement", err);
			} catch {
				TurboDBEngine.TdbStmtDelete(handle);
				handle = 0;
				throw;
			}
		}
		#endregion

		#region real properties

		/// <summary>
		/// Gets or sets the statement (<see cref="CommandType"/>=<b>Tabelle</b>) or SQL-Statement (<see cref="CommandType"/>=<b>Text</b>) the database should read.
		/// </summary>
		///<remarks>
		/// Gibt den String der Datenbanktabele (<see cref="CommandType"/>=<b>Tabelle</b>) oder das SQL (<see cref="CommandType"/>=<b>Text</b>) für den Zugriff auf die Datenbank an.
		///</remarks>
		[Editor( "FenviRia.TurboDB.Design.TurboDBQueryEditor, FenviRia.TurboDB.Design",
					 "System.Drawing.Design.UITypeEditor, System.Drawing"),
		Category("Data"),
		DescriptionAttribute("Tabellenname (CommandType == TableDirect) oder SQL-Anweisung (CommandType == Text) für die Ergebnismenge"),
		DefaultValueAttribute("")]
		public string CommandText 
		{ 
			// Reading CommandText replaces CRLF with spaces. Use GetNativeCommandText to get the
			// exact stored text.
			get{ return commandText.Replace( "\r\n", " " ) ; }
			set{
				// Changing the text releases any prepared statement, so the next execution
				// prepares the new SQL.
				if( Prepared ) Unprepare() ;
				commandText = value;
			}
		}

		/// <summary>
		/// Gets the original statement (<see cref="CommandType"/>=<b>Tabelle</b>) or SQL-Statement (<see cref="CommandType"/>=<b>Text</b>) the database should read.
		/// </summary>
		public string GetNativeCommandText()
		{
			return commandText ;
		}

		/// <summary>
		/// Timeout for connection (ignored).
		/// </summary>
		///<remarks>
		/// Verbindungsabbruchszeit (wird ignoriert).
		///</remarks>
		[DefaultValueAttribute(30),
		Description("Zeitdauer, nach der die Ausführung abgebrochen wird, wenn keine Antwort kommt")]
		public int CommandTimeout 
		{ 
			set{ commandTimeout = value ;	}
			get{ return commandTimeout ;	}
		}

		/// <summary>
		/// Gets or sets the type of query: is <see cref="CommandText"/> a TABLE (<see cref="CommandType"/>=<b>Tabelle</b>) or plain SQL (<see cref="CommandType"/>=<b>Text</b>)?
		/// </summary>
		[Category("Data"),
		Description("Bei 'Text' ist der CommandText eine SQL-Anweisung, bei 'TableDirect' eine Tabellenname."),
		DefaultValueAttribute( CommandType.Text )]
		public System.Data.CommandType CommandType { 
			get{ return commandType;	}
			set{ commandType = value;	} 
		}

		/// <summary>
		/// Gets or sets the <see cref="TurboDBConnection"/> to use with this instance.
		/// </summary>
		[Category("Behavior"),
		DefaultValue((string)null),
		Description("TurboDBConnection to use for this command")]
		public System.Data.IDbConnection Connection {
			get{return connection;	}
			set{ connection = (TurboDBConnection)value;	}
		}


		IDataParameterCollection IDbCommand.Parameters {
			get{ return (IDataParameterCollection)parameters ;	}
		}

		/// <summary>
		/// Gets or sets the <see cref="IDbTransaction"/> which currently is active within this context (not implemented yet; performs a <b>NOP</b>).
		/// </summary>
		[Browsable(false)]
		public System.Data.IDbTransaction Transaction 
		{ 
			get { return null; }
			set{ }
		}

		/// <summary>
		/// Gets or sets a value specifying how changes in an updated row will be replied (not implemented yet).
		/// </summary>
		[Category("Behavior"),
		Description("Gibt an, wie Ergebnisse von Abfragebefehlen auf die aktualisierte Zeile angewendet werden."),
		DefaultValue(UpdateRowSource.Both)]
		public System.Data.UpdateRowSource UpdatedRowSource {
			get{ return updatedRowSource;}
			set{ updatedRowSource = value;}
		}

		/// <summary>
		/// Gets the <see cref="TurboDBParameterCollection"/> associated with this instance.
		/// </summary>
		[Description("Liste der Parameter für das Kommando"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Data")]
		public TurboDBParameterCollection Parameters {
			get{ return parameters;}
		}
		#endregion

		void Initialize()
		{
			InitializeComponent();
			this.parameters = new TurboDBParameterCollection() ;
			// The timeout is stored but never used during execution.
			this.CommandTimeout = 30 ;
			this.UpdatedRowSource = System.Data.UpdateRowSource.Both ;
			this.DesignTimeVisible = false ;
		}

		IDataReader System.Data.IDbCommand.ExecuteReader(CommandBehavior behavior)
		{
			return DoExecuteReader(behavior);
		}

		IDataReader System.Data.IDbCommand.ExecuteReader()
		{
			return DoExecuteReader(CommandBehavior.Default) ;
		}

		/// <summary>
		/// Gets or sets whether the command is visible in a designer.
		/// </summary>
		/// <remarks>
		/// Gibt an, ob der Befehl im Designer sichtbar ist.
		/// </remarks>
		[Browsable(false), DefaultValue(false)]
		public bool DesignTimeVisible { 
			get { return designTimeVisible ; }
			set { 
				designTimeVisible = value ;
				// Refresh makes the designer reread this component's properties after the
				// visibility changes.
				TypeDescriptor.Refresh( this ) ;
			}
		}
	}
}
