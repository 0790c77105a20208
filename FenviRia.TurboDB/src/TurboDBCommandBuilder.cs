/*
 * Builds DELETE, INSERT and UPDATE commands for a TurboDB data adapter from the schema of its
 * select command, and supplies them while the adapter writes rows back. Setting an adapter hooks
 * its RowUpdating event and calls RefreshSchema at once, so the select command and its connection
 * must already be set. RefreshSchema reads the result-set schema, picks key columns, and writes
 * the text and parameters of all three commands into the fields. OnRowUpdating then hands out a
 * stored command only when the adapter has none, filling its parameters from the row being saved.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;

namespace FenviRia.TurboDB
{
	#region TurboDBCommandBuilder Class
	[ToolboxItem(false)]
	public sealed class TurboDBCommandBuilder : Component
	{
		#region Member Variables
		/// <summary>
		/// The adapter whose RowUpdating event is hooked; every command built here reads its table
		/// and columns from this adapter's select command.
		/// </summary>
		private TurboDBDataAdapter dataAdapter=null;
		/// <summary>
		/// These three hold the commands last built by RefreshSchema; they are set back to null
		/// when the adapter is unregistered.
		/// </summary>
		private TurboDBCommand deleteCommand=null;
		private TurboDBCommand insertCommand=null;
		private TurboDBCommand updateCommand=null;
		#endregion

		#region Contructors
		public TurboDBCommandBuilder()
		{
		}
		public TurboDBCommandBuilder(IDbDataAdapter dataAdapter)
		{
			// The cast in RegisterDataAdapter throws InvalidCastException unless the adapter is a
			// TurboDBDataAdapter.
			RegisterDataAdapter(dataAdapter);
		}
		#endregion

		#region Private Methods
		private void RegisterDataAdapter(IDbDataAdapter dataAdapter)
		{
			this.dataAdapter=(TurboDBDataAdapter)dataAdapter;
			// Hooking the event before RefreshSchema runs means that if schema reading throws, the
			// handler stays attached.
			DataAdapter.RowUpdating+=new TurboDBRowUpdatingEventHandler(OnRowUpdating);
			RefreshSchema();
		}
		private void UnregisterDataAdapter()
		{
			// Detaches the handler, so a replaced or disposed builder no longer supplies commands
			// to this adapter.
			dataAdapter.RowUpdating-=new TurboDBRowUpdatingEventHandler(OnRowUpdating);
			deleteCommand=null;
			insertCommand=null;
			updateCommand=null;
		}
 		private void RetrieveParameterValues(IDbCommand command, DataRow row)
		{
			foreach(IDbDataParameter parameter in command.Parameters)
			{
				// Each parameter reads its column in the row version it was built with: Current
				// for SET and VALUES, Original for WHERE.
				parameter.Value=row[parameter.SourceColumn,parameter.SourceVersion];
			}
		}
		/// <summary>
		/// Only fills in a command when the adapter has none for this statement type, so commands
		/// set on the adapter take precedence; other statement types pass through untouched.
		/// </summary>
		private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
		{
			switch(e.StatementType)
			{
				case StatementType.Insert:
					if(e.Command==null)
					{
						e.Command=insertCommand;
						RetrieveParameterValues(e.Command,e.Row);
					}
					break;
				case StatementType.Update:
					if(e.Command==null)
					{
						e.Command=updateCommand;
						RetrieveParameterValues(e.Command,e.Row);
					}
					break;
				case StatementType.Delete:
					if(e.Command==null)
					{
						e.Command=deleteCommand;
						RetrieveParameterValues(e.Command,e.Row);
					}
					break;
			}
		}
		#endregion

		#region Public Methods
		public TurboDBDataAdapter DataAdapter
		{
			get {return dataAdapter;}
			set 
			{ 
				// Unregistering first keeps the old adapter from holding a second handler into
				// this builder.
				if(dataAdapter!=null)
					UnregisterDataAdapter();
				if(value==null)
					dataAdapter=null;
				else
					RegisterDataAdapter(value);
			}
		}
		public static void DeriveParameters(TurboDBCommand command)
		{
		}
		public TurboDBCommand GetDeleteCommand()
		{
			return deleteCommand;
		}
		public TurboDBCommand GetInsertCommand()
		{
			return insertCommand;
		}
		public TurboDBCommand GetUpdateCommand()
		{
			return updateCommand;
		}
		/// <summary>
		/// Returns the first row-version or unique column on its own, or else a comma list of key
		/// columns. For rows key A, key B, unique C the result goes "A", then "A, B", then becomes
		/// "C" and the loop stops. An empty string means no usable key was found.
		/// </summary>
		private string FindIdFields(DataTable schemaTable)
		{
			string result="";
			int keyKind=0;
			foreach(DataRow row in schemaTable.Rows)
			{
				if((bool)row["IsRowVersion"])
				{
					// prefer RowVersion field 
					keyKind=3;
					result=(string)row["ColumnName"];
					break;
				}
				else if((bool)row["IsUnique"])
				{
					//prefer strict unique field
					keyKind=2;
					result=(string)row["ColumnName"];
					break;
				}
				else if((bool)row["IsKey"])
				{	
					// Once a key column is found, keyKind stays 1 and later key columns are appended.
					if(keyKind==0)
					{
						keyKind=1;
						result=(string)row["ColumnName"];
					}
					else if(keyKind==1)
					{
						result+=", "+row["ColumnName"];
					}
				}
			}
			return result;
		}
		public void RefreshSchema()
		{
			// Schema is read through a new command and connection built from the select command's,
			// so the adapter's own connection is not opened here.
			TurboDBConnection connection=new TurboDBConnection((TurboDBConnection)dataAdapter.SelectCommand.Connection);
			TurboDBCommand command=new TurboDBCommand(dataAdapter.SelectCommand);
			command.Connection=connection;
			connection.Open();
			IDataReader reader=command.ExecuteReader();
			DataTable schemaTable=reader.GetSchemaTable();
			reader.Close();
			command.Dispose();
			connection.Dispose();
			
			string tableName="";
			// All columns must come from one base table, compared without regard to case, or no
			// commands can be built.
			foreach(DataRow row in schemaTable.Rows)
			{
				if(tableName=="")
					tableName=row["BaseTableName"].ToString();
				else if(String.Compare(tableName,row["BaseTableName"].ToString(),true) != 0)
					throw new Exception("Cannot build commands for result set with more than one base table.");
			}
			// A ".dat" file path is cut to its bare name, so "C:\data\Orders.dat" becomes Orders;
			// any other name is wrapped in double quotes.
			if(Path.GetExtension(tableName).ToLower().Equals(".dat")==false)
				tableName='\"'+tableName+'\"';
			else
				tableName=Path.GetFileNameWithoutExtension(tableName);
			string keyFields=FindIdFields(schemaTable);
			// With no key in the selected columns, the full table schema is read instead, and the
			// key columns found there are spliced into the select text.
			if(keyFields=="")
			{
				connection=new TurboDBConnection((TurboDBConnection)dataAdapter.SelectCommand.Connection);
				connection.Open();
				command=new TurboDBCommand("SELECT * FROM "+String.Format("{0}",tableName),connection);
				reader=command.ExecuteReader();
				schemaTable=reader.GetSchemaTable();
				reader.Close();
				command.Dispose();
				connection.Close();
				keyFields=FindIdFields(schemaTable);
				if(keyFields=="")
					throw new Exception("Cannot build commands for table without key information.");
				// Pos 0 is treated as not found. For "SELECT Name FROM t" and key Id, pos is 11
				// and the new text is "SELECT Name, Id FROM t".
				int pos=dataAdapter.SelectCommand.GetNativeCommandText().ToLower().IndexOf(" from ");
				if(pos <=0) pos=dataAdapter.SelectCommand.GetNativeCommandText().ToLower().IndexOf("\r\nfrom ");
				if(pos <=0) pos=dataAdapter.SelectCommand.GetNativeCommandText().ToLower().IndexOf("\tfrom ");
				if(pos<=0)
					throw new Exception("Could not find FROM clause. Statement might be invalid.");
				dataAdapter.SelectCommand.CommandText=dataAdapter.SelectCommand.GetNativeCommandText().Substring(0,pos)+", "+
														keyFields+dataAdapter.SelectCommand.GetNativeCommandText().Substring(pos);
			}

			TurboDBParameter parameterDeleteWhere;
			TurboDBParameter parameterUpdateSet;
			TurboDBParameter parameterUpdateWhere;
			
			// DELETE COMMAND
			if(dataAdapter.DeleteCommand==null)
			{
				// An adapter's existing command object is reused and has its text and parameters
				// replaced; otherwise a new one shares the select command's connection.
				deleteCommand=new TurboDBCommand();
				deleteCommand.Connection=dataAdapter.SelectCommand.Connection;
			}
			else
				deleteCommand=dataAdapter.DeleteCommand;

			deleteCommand.Parameters.Clear();
			deleteCommand.CommandText="DELETE FROM "+tableName+" WHERE ";
			foreach(DataRow row in schemaTable.Rows)
			{
                TurboDBType turbodbType = (TurboDBType)row["TurboDBType"];
                if (turbodbType != TurboDBType.Blob && turbodbType != TurboDBType.Memo && turbodbType != TurboDBType.WideMemo)
				{						
						// Each condition matches when the column equals its original value or both
						// are null; Blob, Memo and WideMemo columns are left out of the
						// comparison.
						deleteCommand.CommandText=deleteCommand.CommandText+
						"("+tableName+"."+row["ColumnName"]+" = :Original_"+row["ColumnName"]+" OR "+
						tableName+"."+row["ColumnName"]+" IS NULL AND :Original_"+row["ColumnName"]+" IS NULL) AND ";
					parameterDeleteWhere=new TurboDBParameter("Original_"+row["ColumnName"], turbodbType);
					parameterDeleteWhere.Size=(int)row["ColumnSize"];
					parameterDeleteWhere.SourceColumn=row["BaseColumnName"].ToString();
					parameterDeleteWhere.SourceVersion=DataRowVersion.Original;
					deleteCommand.Parameters.Add(parameterDeleteWhere);					
				}
			}
            // Cuts the trailing " AND " of five characters.
            deleteCommand.CommandText = deleteCommand.CommandText.Substring(0, deleteCommand.CommandText.Length - 5);

			DeriveParameters(deleteCommand);

			// INSERT COMMAND
			if(dataAdapter.InsertCommand==null)
			{
				insertCommand=new TurboDBCommand();
				insertCommand.Connection=dataAdapter.SelectCommand.Connection;
			}
			else
				insertCommand=dataAdapter.InsertCommand;

			insertCommand.Parameters.Clear();
			insertCommand.CommandText="INSERT INTO "+tableName+" (";
			foreach(DataRow row in schemaTable.Rows)
			{
                TurboDBType turbodbType = (TurboDBType)row["TurboDBType"];
                // AutoInc columns are left out of INSERT, so the database supplies their values.
                if (turbodbType != TurboDBType.AutoInc)
				{
					insertCommand.CommandText=insertCommand.CommandText+tableName+"."+row["ColumnName"].ToString()+", ";
				}
			}
            // Cuts the trailing ", " and opens the VALUES list; this loop and the next must skip
            // the same columns so names and values line up.
            insertCommand.CommandText = insertCommand.CommandText.Substring(0, insertCommand.CommandText.Length - 2) + ") VALUES(";
			foreach(DataRow row in schemaTable.Rows)
			{
                TurboDBType turbodbType = (TurboDBType)row["TurboDBType"];
                if (turbodbType != TurboDBType.AutoInc)
				{
					insertCommand.CommandText=insertCommand.CommandText+":Current_"+row["ColumnName"].ToString()+", ";
					parameterUpdateSet=new TurboDBParameter("Current_"+row["ColumnName"].ToString(), turbodbType);
					parameterUpdateSet.Size=(int)row["ColumnSize"];
					parameterUpdateSet.SourceColumn=row["BaseColumnName"].ToString();
					parameterUpdateSet.SourceVersion=DataRowVersion.Current;
					insertCommand.Parameters.Add(parameterUpdateSet);
				}
			}
            insertCommand.CommandText = insertCommand.CommandText.Substring(0, insertCommand.CommandText.Length - 2) + ")";
			
			// UPDATE COMMAND
			if(dataAdapter.UpdateCommand==null)
			{
				updateCommand=new TurboDBCommand();
				updateCommand.Connection=dataAdapter.SelectCommand.Connection;
			}
			else
				updateCommand=dataAdapter.UpdateCommand;

			updateCommand.Parameters.Clear();
			// The SET list uses Current_ parameters and the WHERE list uses Original_ ones, so one
			// command carries both row versions.
			updateCommand.CommandText="UPDATE "+tableName+" SET ";
			foreach(DataRow row in schemaTable.Rows)
			{
                TurboDBType turbodbType = (TurboDBType)row["TurboDBType"];
                if (turbodbType != TurboDBType.AutoInc)
				{
					updateCommand.CommandText=updateCommand.CommandText+tableName+"."+row["ColumnName"].ToString()+" = :Current_"+row["ColumnName"].ToString()+", ";
					parameterUpdateSet=new TurboDBParameter("Current_"+row["ColumnName"].ToString(), turbodbType);
					parameterUpdateSet.Size=(int)row["ColumnSize"];
					parameterUpdateSet.SourceColumn=row["BaseColumnName"].ToString();
					parameterUpdateSet.SourceVersion=DataRowVersion.Current;
					updateCommand.Parameters.Add(parameterUpdateSet);
				}
			}
            updateCommand.CommandText = updateCommand.CommandText.Substring(0, updateCommand.CommandText.Length - 2) + " WHERE ";
			foreach(DataRow row in schemaTable.Rows)
			{
                TurboDBType turbodbType = (TurboDBType)row["TurboDBType"];
                if (turbodbType != TurboDBType.Blob && turbodbType != TurboDBType.Memo && turbodbType != TurboDBType.WideMemo)
				{		
						updateCommand.CommandText=updateCommand.CommandText+
						"("+tableName+"."+row["ColumnName"]+" = :Original_"+row["ColumnName"]+" OR "+
						tableName+"."+row["ColumnName"]+" IS NULL AND :Original_"+row["ColumnName"]+" IS NULL) AND ";
					parameterUpdateWhere=new TurboDBParameter("Original_"+row["ColumnName"].ToString(), turbodbType);
					parameterUpdateWhere.Size=(int)row["ColumnSize"];
					parameterUpdateWhere.SourceColumn=row["BaseColumnName"].ToString();
					parameterUpdateWhere.SourceVersion=DataRowVersion.Original;
					updateCommand.Parameters.Add(parameterUpdateWhere);					
				}
			}
            // Cuts the trailing " AND " as for the delete command.
            updateCommand.CommandText = updateCommand.CommandText.Substring(0, updateCommand.CommandText.Length - 5);
		}
		#endregion

		#region Idispose implementation

		protected override void Dispose (bool disposing)
		{
			// Detaches from the adapter before the base disposal so the event no longer refers to
			// this builder.
			if(dataAdapter!=null)
				UnregisterDataAdapter();
			base.Dispose(disposing);
		}

		#endregion

	}
	#endregion
}
