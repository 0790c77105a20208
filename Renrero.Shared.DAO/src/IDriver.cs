using System.Data;

namespace Renrero.Shared.DAO
{
	/// <summary>Interface for a class that encapsulates either an ODBC driver or an ADO data provider statement</summary>
	/// <remarks> Unfortunately TurboDB does not implement ADO, and there are technical reasons why it was simpler to declare a new interface
	/// rather than derive from an ADO interface
	/// </remarks>
	public interface IDriver
	{
		/// <summary>
		/// Callers use this connection directly for anything the interface methods do not cover.
		/// </summary>
		System.Data.IDbConnection Connection{get;}
		/// <summary> Execute the command </summary>
		/// <returns> rows affected</returns>
		int ExecuteCommand(string command);

		/// <summary> A simple select command</summary>
		System.Data.DataTable Select(string selectCommand);

		/// <summary> Load all records from the specified table (or query)</summary>
		System.Data.DataTable LoadTable(string tableName);

		/// <summary> Load all records from the specified tables</summary>
		System.Data.DataSet LoadTables(params string[] tableNames);

		/// <summary>Delete all rows in the table</summary>
		bool ClearTable(string tableName);

		/// <summary>LastError - Return the last update error encountered.</summary>
		string LastError { get;}

		/// <summary>
		/// Dispose is declared here instead of deriving from IDisposable, so a using block over an
		/// IDriver reference will not compile.
		/// </summary>
		void Dispose();
	}
}
