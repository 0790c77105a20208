// Stand-in for the TurboDB database engine, the native library behind FenviRia.TurboDB, which can't be had:
// the entry points, constants and helpers FenviRia.TurboDB calls, as a small engine over SQLite (Mono.Data.Sqlite + libsqlite3).
// It takes TurboDB's SQL as the project sends it and translates what SQLite spells differently.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace FenviRia.TurboDB
{
	/// <summary>
	/// Keeps every session, relation, statement and table in one static dictionary under a short
	/// handle, handed out by a counter that wraps past short.MaxValue to 1 and skips taken numbers;
	/// an unknown handle, or one of another kind, gives errHandle (-1), and other failures return a
	/// negative code and leave their message on the session for BuildErrorMessage. A statement must
	/// go through TdbStmtSetSQLText, then TdbStmtPrepare (which fills the SQL that TdbStmtExecute
	/// runs), then its parameters, then TdbStmtExecute, which reads all result rows into memory;
	/// TdbStmtCreateResultTableHdl turns them into a table handle, and TdbTableCreate does the same
	/// for a whole table. Fields are read from the row that TdbTableGetRecord last took, and memo
	/// and blob blocks are read through a shared offset that the Init calls reset.
	/// </summary>
	public static class TurboDBEngine
	{
		// Field types. The numbers FenviRia.TurboDB uses directly: 8 enum, 10 link, 12 relation, 16 integer, 17 date and time,
		// 18 wide string, 19 wide memo.
		public const int dbText = 1, dbWord = 2, dbFloat = 3, dbByte = 4, dbLogical = 5, dbDate = 6, dbMemo = 7,
			dbAutoinc = 9, dbBlob = 11, dbTime = 13, dbRecver = 15, dbGuid = 20;
		const int dbEnum = 8, dbInteger = 16, dbTimestamp = 17;
		// Formats a field is read in; 0 reads a 64-bit integer.
		public const int fmtByte = 1, fmtReal = 2, fmtChar = 3, fmtCharW = 4;
		// Error results
		const short errHandle = -1, errSql = -2, errNotFound = -3, errLocked = -4, errEnd = -5;

		// Engine type of each TurboDBType, in the enum's order.
		static readonly int[] engineTypes = { dbText, dbWord, dbFloat, dbByte, dbLogical, dbDate, dbMemo, dbEnum, dbAutoinc,
			10, dbBlob, 12, dbTime, dbInteger, dbTimestamp, 18, 19, dbRecver, dbGuid };
		static readonly DateTime dayZero = new DateTime(1899, 12, 30);
		static readonly string[] dateFormats = { "dd.MM.yyyy_HH:mm:ss", "dd.MM.yyyy", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "HH:mm:ss", "HH:mm" };

		public struct FieldSpec
		{
			public string Name;
			public int FldType;
			public int No;
			public int Base;
			public int Options;
		}

		class Session
		{
			public SqliteConnection Db;
			public string Error = "";
			public Dictionary<string, short> Relations = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);
		}
		class Relation { public Session S; public string Name; public short LockedBy; }
		class Statement { public Session S; public string Text = "", Sql = ""; public Table Result;
			public Dictionary<string, object> Params = new Dictionary<string, object>(); }
		class Table
		{
			public Session S;
			public Relation R;
			public FieldSpec[] Fields;
			public string[] BaseTables;
			public List<object[]> Rows = new List<object[]>();
			public int Pos = -1, Transfer;
			public object[] Record;
			public string Memo;
			public byte[] Blob;
		}

		#region handles
		static readonly Dictionary<short, object> handles = new Dictionary<short, object>();
		static short lastHandle;

		static short Add(object o)
		{
			lock (handles)
			{
				do lastHandle = (short)(lastHandle == short.MaxValue ? 1 : lastHandle + 1);
				while (handles.ContainsKey(lastHandle));
				handles[lastHandle] = o;
				return lastHandle;
			}
		}

		static T Get<T>(short hdl) where T : class
		{
			object o;
			lock (handles) handles.TryGetValue(hdl, out o);
			return o as T;
		}

		static short Fail(Session s, short err, string message)
		{
			if (s != null) s.Error = message;
			return err;
		}
		#endregion

		#region sessions and databases
		public static short TdbSessCreate()
		{
			return Add(new Session());
		}

		public static short TdbSessDelete(short sessHdl)
		{
			Session s = Get<Session>(sessHdl);
			if (s == null) return errHandle;
			if (s.Db != null) s.Db.Dispose();
			lock (handles)
			{
				foreach (short rltnHdl in s.Relations.Values) handles.Remove(rltnHdl);
				handles.Remove(sessHdl);
			}
			return 0;
		}

		/// <summary>Creates an empty database file; a path with backslashes is mapped to this machine's.</summary>
		public static short TdbDbCreate(short sessHdl, string path)
		{
			try
			{
				SqliteConnection.CreateFile(LocalPath(path));
				return 0;
			}
			catch (Exception e) { return Fail(Get<Session>(sessHdl), errSql, e.Message); }
		}

		/// <summary>Opens an existing database. Flush modes: 0 secure, 1 fast, 2 when the foreground has stopped.</summary>
		public static short TdbSessOpenDb(short sessHdl, string path, bool exclusive, int flushMode)
		{
			Session s = Get<Session>(sessHdl);
			if (s == null) return errHandle;
			string file = LocalPath(path);
			if (!File.Exists(file)) return Fail(s, errNotFound, "Database " + path + " not found");
			try
			{
				s.Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
				s.Db.Open();
				using (SqliteCommand cmd = s.Db.CreateCommand())
				{
					cmd.CommandText = "PRAGMA synchronous=" + new[] { "FULL", "OFF", "NORMAL" }[flushMode]
						+ (exclusive ? "; PRAGMA locking_mode=EXCLUSIVE" : "");
					cmd.ExecuteNonQuery();
				}
				return 0;
			}
			catch (Exception e) { return Fail(s, errSql, Message(e)); }
		}

		static string LocalPath(string path)
		{
			return path.Replace('\\', '/');
		}

		public static short TdbSessFindRltnHdl(short sessHdl, string tableName)
		{
			Session s = Get<Session>(sessHdl);
			if (s == null) return errHandle;
			lock (s)
			{
				short hdl;
				if (s.Relations.TryGetValue(tableName, out hdl)) return hdl;
				using (SqliteCommand cmd = s.Db.CreateCommand())
				{
					cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = :name COLLATE NOCASE";
					cmd.Parameters.Add(new SqliteParameter(":name", tableName));
					if (cmd.ExecuteScalar() == null) return Fail(s, errNotFound, "Table " + tableName + " not found");
				}
				return s.Relations[tableName] = Add(new Relation { S = s, Name = tableName });
			}
		}
		#endregion

		#region statements
		public static short TdbSessCreateStatement(short sessHdl)
		{
			Session s = Get<Session>(sessHdl);
			return s == null ? errHandle : Add(new Statement { S = s });
		}

		public static short TdbStmtSetSQLText(short stmtHdl, string sql)
		{
			Statement st = Get<Statement>(stmtHdl);
			if (st == null) return errHandle;
			st.Text = sql;
			return 0;
		}

		public static short TdbStmtPrepare(short stmtHdl, string dataSource)
		{
			Statement st = Get<Statement>(stmtHdl);
			if (st == null) return errHandle;
			st.Sql = Translate(st.Text);
			return 0;
		}

		/// <summary>Binds a parameter given as text in the engine's notation, converted to the column's type.</summary>
		public static short TdbStmtSetParam(short stmtHdl, string name, string value, int length, int fldType)
		{
			Statement st = Get<Statement>(stmtHdl);
			if (st == null) return errHandle;
			object v = value;
			try
			{
				if (value.Length == 0 && fldType != dbText && fldType != dbMemo && fldType != dbEnum)
					v = DBNull.Value;
				else if (fldType == dbLogical)
					v = value == "1" || value.Equals("True", StringComparison.OrdinalIgnoreCase) ? 1L : 0L;
				else if (fldType == dbDate || fldType == dbTime || fldType == dbTimestamp)
					v = ParseDate(value).ToString(fldType == dbDate ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				else if (fldType == dbWord || fldType == dbByte || fldType == dbInteger || fldType == dbAutoinc || fldType == dbRecver)
					v = long.Parse(value, CultureInfo.InvariantCulture);
				else if (fldType == dbFloat)
					v = double.Parse(value, CultureInfo.InvariantCulture);
			}
			catch (FormatException e) { return Fail(st.S, errSql, "Parameter " + name + ": " + e.Message); }
			st.Params[":" + name.TrimStart(':')] = v;
			return 0;
		}

		/// <summary>Runs the statement. A statement giving rows keeps them as its result table; the return value is
		/// the number of rows read or changed.</summary>
		public static int TdbStmtExecute(short stmtHdl, int mode)
		{
			Statement st = Get<Statement>(stmtHdl);
			if (st == null) return errHandle;
			lock (st.S)
				try
				{
					using (SqliteCommand cmd = st.S.Db.CreateCommand())
					{
						cmd.CommandText = st.Sql;
						foreach (KeyValuePair<string, object> p in st.Params)
							cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value));
						using (SqliteDataReader r = cmd.ExecuteReader())
						{
							Match from = Regex.Match(st.Sql, @"\bFROM\s+""?(\w+)", RegexOptions.IgnoreCase);
							st.Result = r.FieldCount > 0 ? ReadTable(st.S, r, from.Success ? from.Groups[1].Value : "") : null;
							return st.Result != null ? st.Result.Rows.Count : Math.Max(r.RecordsAffected, 0);
						}
					}
				}
				catch (Exception e) { return Fail(st.S, errSql, Message(e)); }
		}

		public static short TdbStmtCreateResultTableHdl(short stmtHdl)
		{
			Statement st = Get<Statement>(stmtHdl);
			if (st == null) return errHandle;
			Table t = st.Result ?? new Table { S = st.S, Fields = new FieldSpec[0], BaseTables = new string[0] };
			st.Result = null;
			return Add(t);
		}

		public static short TdbStmtDelete(short stmtHdl)
		{
			lock (handles) return handles.Remove(stmtHdl) ? (short)0 : errHandle;
		}

		static string Message(Exception e)
		{
			string[] lines = e.Message.Split('\n');
			return lines[lines.Length - 1];
		}
		#endregion

		#region SQL translation
		/// <summary>Turns TurboDB SQL into SQLite's: double-quoted text becomes a string literal (except a quoted
		/// table name), and outside literals dates, booleans, types, index names and ALTER TABLE lists are rewritten.</summary>
		static string Translate(string sql)
		{
			sql = Regex.Replace(sql, @"\bENUM\s*\([^)]*\)", "ENUM", RegexOptions.IgnoreCase);
			StringBuilder o = new StringBuilder();
			string code = "";
			int i = 0;
			while (i < sql.Length)
			{
				char q = sql[i];
				if (q == '\'' || q == '"')
				{
					StringBuilder text = new StringBuilder();
					int j = i + 1;
					for (; j < sql.Length; j++)
					{
						if (sql[j] == q && (j + 1 >= sql.Length || sql[j + 1] != q)) break;
						if (sql[j] == q) j++;
						text.Append(sql[j]);
					}
					bool name = q == '"' && (sql.Substring(Math.Min(j + 1, sql.Length)).TrimStart().StartsWith(".")
						|| Regex.IsMatch(code, @"\b(FROM|INTO|UPDATE|TABLE|JOIN)\s*$", RegexOptions.IgnoreCase));
					o.Append(name ? "\"" + text.Replace("\"", "\"\"") + "\"" : "'" + text.Replace("'", "''") + "'");
					i = j + 1;
				}
				else
				{
					int j = sql.IndexOfAny(new[] { '\'', '"' }, i);
					if (j < 0) j = sql.Length;
					o.Append(code = TranslateCode(sql.Substring(i, j - i)));
					i = j;
				}
			}
			return o.ToString();
		}

		static string TranslateCode(string code)
		{
			RegexOptions ic = RegexOptions.IgnoreCase;
			code = Regex.Replace(code, @"\b(\d\d)\.(\d\d)\.(\d{4})(?:_(\d\d:\d\d:\d\d))?\b",
				m => "'" + m.Groups[3] + "-" + m.Groups[2] + "-" + m.Groups[1] + (m.Groups[4].Success ? " " + m.Groups[4] : "") + "'");
			code = Regex.Replace(code, @"\bTrue\b", "1", ic);
			code = Regex.Replace(code, @"\bFalse\b", "0", ic);
			code = Regex.Replace(code, @"\bAUTOINC\b", "INTEGER PRIMARY KEY AUTOINCREMENT", ic);
			code = Regex.Replace(code, @"\bGUID\b", "GUID COLLATE NOCASE", ic);
			// Index names belong to their table in TurboDB, but to the whole database in SQLite.
			code = Regex.Replace(code, @"\b(CREATE\s+(?:UNIQUE\s+)?INDEX\s+)(\w+)(\s+ON\s+)(\w+)", "$1\"$4.$2\"$3$4", ic);
			// One ADD a statement; a new NOT NULL column needs a value for the rows already there.
			return Regex.Replace(code, @"\bALTER\s+TABLE\s+(\w+)\s+ADD\s+([^;]*)", m =>
			{
				string[] columns = Regex.Split(m.Groups[2].Value.TrimEnd(), @",\s*ADD\s+", ic);
				for (int k = 0; k < columns.Length; k++)
					columns[k] = "ALTER TABLE " + m.Groups[1] + " ADD " + columns[k]
						+ (Regex.IsMatch(columns[k], @"NOT\s+NULL", ic) && !Regex.IsMatch(columns[k], @"\bDEFAULT\b", ic) ? " DEFAULT 0" : "");
				return string.Join("; ", columns);
			}, ic);
		}
		#endregion

		#region tables
		static Table ReadTable(Session s, SqliteDataReader r, string baseTable)
		{
			Table t = new Table { S = s, Fields = new FieldSpec[r.FieldCount], BaseTables = new string[r.FieldCount] };
			string[] declared = new string[r.FieldCount];
			for (int i = 0; i < declared.Length; i++)
				declared[i] = r.GetDataTypeName(i).ToUpperInvariant();
			while (r.Read())
			{
				object[] row = new object[declared.Length];
				for (int i = 0; i < row.Length; i++)
				{
					object v;
					// A value that doesn't read as its declared type is taken as text.
					try { v = r.GetValue(i); }
					catch (Exception) { v = r.GetString(i); }
					row[i] = v is DBNull ? null : v;
				}
				t.Rows.Add(row);
			}
			for (int i = 0; i < declared.Length; i++)
			{
				Match m = Regex.Match(declared[i], @"^(\w*)\s*(?:\((\d+)\))?");
				object sample = t.Rows.Count > 0 ? t.Rows[0][i] : null;
				t.Fields[i] = new FieldSpec { Name = r.GetName(i), No = i + 1, FldType = FieldType(m.Groups[1].Value, sample),
					Base = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 255, Options = 8 };
				t.BaseTables[i] = baseTable;
			}
			return t;
		}

		static int FieldType(string declared, object sample)
		{
			switch (declared)
			{
				case "GUID": return dbGuid;
				case "LONGVARCHAR": case "MEMO": return dbMemo;
				case "BOOLEAN": return dbLogical;
				case "SMALLINT": return dbWord;
				case "BYTE": return dbByte;
				case "INTEGER": case "INT": return dbInteger;
				case "TIMESTAMP": case "DATETIME": return dbTimestamp;
				case "DATE": return dbDate;
				case "TIME": return dbTime;
				case "FLOAT": case "REAL": case "DOUBLE": return dbFloat;
				case "ENUM": return dbEnum;
				case "BLOB": return dbBlob;
				case "": return sample is long ? dbInteger : sample is double ? dbFloat : sample is byte[] ? dbBlob : dbText;
				default: return dbText;
			}
		}

		/// <summary>Opens a table for reading all its rows.</summary>
		public static short TdbTableCreate(short rltnHdl)
		{
			Relation rel = Get<Relation>(rltnHdl);
			if (rel == null) return errHandle;
			lock (rel.S)
				try
				{
					using (SqliteCommand cmd = rel.S.Db.CreateCommand())
					{
						cmd.CommandText = "SELECT * FROM \"" + rel.Name + "\"";
						using (SqliteDataReader r = cmd.ExecuteReader())
						{
							Table t = ReadTable(rel.S, r, rel.Name);
							t.R = rel;
							return Add(t);
						}
					}
				}
				catch (Exception e) { return Fail(rel.S, errSql, Message(e)); }
		}

		public static short TdbTableDelete(short tableHdl)
		{
			TdbTableUnlock(tableHdl, 1);
			lock (handles) return handles.Remove(tableHdl) ? (short)0 : errHandle;
		}

		/// <summary>Locks the table's relation for this handle; another handle's lock makes it fail.</summary>
		public static short TdbTableLock(short tableHdl, int mode, int wait)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null || t.R == null) return errHandle;
			lock (t.R)
			{
				if (t.R.LockedBy != 0 && t.R.LockedBy != tableHdl)
					return Fail(t.S, errLocked, "Table " + t.R.Name + " is locked");
				t.R.LockedBy = tableHdl;
				return 0;
			}
		}

		public static short TdbTableUnlock(short tableHdl, int mode)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null || t.R == null) return errHandle;
			lock (t.R)
				if (t.R.LockedBy == tableHdl) t.R.LockedBy = 0;
			return 0;
		}

		public static int TdbTableFirst(short tableHdl)
		{
			return TdbTableMoveTo(tableHdl, 0);
		}

		public static int TdbTableMoveBy(short tableHdl, int count)
		{
			Table t = Get<Table>(tableHdl);
			return t == null ? errHandle : TdbTableMoveTo(tableHdl, t.Pos + count);
		}

		static int TdbTableMoveTo(short tableHdl, int pos)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null) return errHandle;
			t.Pos = Math.Max(-1, Math.Min(pos, t.Rows.Count));
			return pos >= 0 && pos < t.Rows.Count ? 0 : errEnd;
		}

		public static short TdbTableGetNumFields(short tableHdl)
		{
			Table t = Get<Table>(tableHdl);
			return t == null ? errHandle : (short)t.Fields.Length;
		}

		public static short TdbTableGetFieldSpec(short tableHdl, short fieldNo, out FieldSpec spec)
		{
			Table t = Get<Table>(tableHdl);
			spec = t == null ? new FieldSpec() : t.Fields[fieldNo - 1];
			return t == null ? errHandle : (short)0;
		}

		public static short TdbTableGetBaseField(short tableHdl, short fieldNo, StringBuilder table, int tableSize, StringBuilder column, int columnSize)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null) return errHandle;
			table.Append(t.BaseTables[fieldNo - 1]);
			column.Append(t.Fields[fieldNo - 1].Name);
			return 0;
		}

		public static int TdbTableGetRecordSize(short tableHdl)
		{
			Table t = Get<Table>(tableHdl);
			return t == null ? errHandle : t.Fields.Length;
		}

		/// <summary>Takes the current row as the record its fields are then read from.</summary>
		public static int TdbTableGetRecord(short tableHdl, byte[] record)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null) return errHandle;
			if (t.Pos < 0 || t.Pos >= t.Rows.Count) return Fail(t.S, errEnd, "No current record");
			t.Record = t.Rows[t.Pos];
			return 0;
		}
		#endregion

		#region fields
		static object Field(short tableHdl, int fieldNo, out int notNull)
		{
			Table t = Get<Table>(tableHdl);
			object v = t == null || t.Record == null ? null : t.Record[fieldNo - 1];
			notNull = v == null ? 0 : 1;
			return v;
		}

		static int TypeOf(short tableHdl, int fieldNo)
		{
			return Get<Table>(tableHdl).Fields[fieldNo - 1].FldType;
		}

		public static int TdbTableGetRecordField(short tableHdl, byte[] record, int fieldNo, int format, out int value, int size, out int notNull)
		{
			object v = Field(tableHdl, fieldNo, out notNull);
			value = v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
			return 0;
		}

		public static int TdbTableGetRecordField(short tableHdl, byte[] record, int fieldNo, int format, out long value, int size, out int notNull)
		{
			object v = Field(tableHdl, fieldNo, out notNull);
			value = v == null ? 0 : Convert.ToInt64(v, CultureInfo.InvariantCulture);
			return 0;
		}

		/// <summary>Reads a number; dates and times are days since their base (30.12.1899, or 1.1.0001 for a time).</summary>
		public static int TdbTableGetRecordField(short tableHdl, byte[] record, int fieldNo, int format, out double value, int size, out int notNull)
		{
			object v = Field(tableHdl, fieldNo, out notNull);
			int type = TypeOf(tableHdl, fieldNo);
			if (v != null && (type == dbDate || type == dbTime || type == dbTimestamp))
				value = ((v is DateTime ? (DateTime)v : ParseDate(v.ToString())) - (type == dbTime ? DateTime.MinValue : dayZero)).TotalDays;
			else
				value = v == null ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
			return 0;
		}

		public static int TdbTableGetRecordField(short tableHdl, byte[] record, int fieldNo, int format, StringBuilder value, int size, out int notNull)
		{
			object v = Field(tableHdl, fieldNo, out notNull);
			value.Length = 0;
			if (v is DateTime)
				value.Append(((DateTime)v).ToString(TypeOf(tableHdl, fieldNo) == dbDate ? "dd.MM.yyyy" : "dd.MM.yyyy_HH:mm:ss.fff", CultureInfo.InvariantCulture));
			else if (v is Guid)
				value.Append(((Guid)v).ToString("B").ToUpperInvariant());
			else
				value.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
			return 0;
		}

		public static int TdbTableGetRecordFieldW(short tableHdl, byte[] record, int fieldNo, int format, StringBuilder value, int size, out int notNull)
		{
			return TdbTableGetRecordField(tableHdl, record, fieldNo, fmtChar, value, size, out notNull);
		}

		static Table FieldTable(short tableHdl, string fieldName, out object value)
		{
			Table t = Get<Table>(tableHdl);
			int i = t == null || t.Record == null ? -1 : Array.FindIndex(t.Fields, f => f.Name == fieldName);
			value = i < 0 ? null : t.Record[i];
			if (t != null) t.Transfer = 0;
			return i < 0 ? null : t;
		}

		/// <summary>Starts reading a memo field of the current record; returns its length in characters.</summary>
		public static int TdbTableInitGetMemo(short tableHdl, string fieldName)
		{
			object v;
			Table t = FieldTable(tableHdl, fieldName, out v);
			if (t == null) return errNotFound;
			t.Memo = Convert.ToString(v, CultureInfo.InvariantCulture);
			return t.Memo.Length;
		}

		public static int TdbTableGetMemoBlock(short tableHdl, StringBuilder block, int count)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null || t.Memo == null) return errHandle;
			count = Math.Min(count, t.Memo.Length - t.Transfer);
			block.Length = 0;
			block.Append(t.Memo, t.Transfer, count);
			t.Transfer += count;
			return count;
		}

		public static int TdbTableGetMemoBlock(short tableHdl, byte[] block, int count)
		{
			StringBuilder chars = new StringBuilder();
			count = TdbTableGetMemoBlock(tableHdl, chars, count);
			for (int i = 0; i < count; i++)
				block[i] = (byte)chars[i];
			return count;
		}

		public static short TdbTableDoneGetMemo(short tableHdl)
		{
			Table t = Get<Table>(tableHdl);
			if (t != null) t.Memo = null;
			return 0;
		}

		/// <summary>Starts reading a blob of the current record; the block stream begins with a 2-byte header.
		/// Returns the length of the data after the header.</summary>
		public static int TdbTableInitGetBlob(short tableHdl, string fieldName)
		{
			object v;
			Table t = FieldTable(tableHdl, fieldName, out v);
			if (t == null) return errNotFound;
			byte[] data = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
			t.Blob = new byte[data.Length + 2];
			BitConverter.GetBytes((short)Math.Min(data.Length, short.MaxValue)).CopyTo(t.Blob, 0);
			data.CopyTo(t.Blob, 2);
			return data.Length;
		}

		public static int TdbTableGetBlobBlock(short tableHdl, byte[] block, int count)
		{
			Table t = Get<Table>(tableHdl);
			if (t == null || t.Blob == null) return errHandle;
			count = Math.Min(count, t.Blob.Length - t.Transfer);
			Array.Copy(t.Blob, t.Transfer, block, 0, count);
			t.Transfer += count;
			return count;
		}

		public static int TdbTableGetBlobBlock(short tableHdl, StringBuilder block, int count)
		{
			byte[] bytes = new byte[count];
			count = TdbTableGetBlobBlock(tableHdl, bytes, count);
			block.Length = 0;
			if (count > 0) block.Append(Encoding.Unicode.GetString(bytes, 0, count));
			return count;
		}

		public static short TdbTableDoneGetBlob(short tableHdl)
		{
			Table t = Get<Table>(tableHdl);
			if (t != null) t.Blob = null;
			return 0;
		}
		#endregion

		#region indexes
		static Relation IndexRelation(short rltnHdl, string pragma, string name, List<object[]> rows)
		{
			Relation rel = Get<Relation>(rltnHdl);
			if (rel == null) return null;
			lock (rel.S)
				using (SqliteCommand cmd = rel.S.Db.CreateCommand())
				{
					cmd.CommandText = "PRAGMA " + pragma + "(\"" + name.Replace("\"", "\"\"") + "\")";
					using (SqliteDataReader r = cmd.ExecuteReader())
						while (r.Read())
						{
							object[] row = new object[r.FieldCount];
							r.GetValues(row);
							rows.Add(row);
						}
				}
			return rel;
		}

		/// <summary>Writes the table's index names, separated by commas; returns their number.</summary>
		public static short TdbRltnGetIndexNames(short rltnHdl, StringBuilder names, short size)
		{
			List<object[]> rows = new List<object[]>();
			Relation rel = Get<Relation>(rltnHdl);
			if (rel == null || IndexRelation(rltnHdl, "index_list", rel.Name, rows) == null) return errHandle;
			foreach (object[] row in rows)
			{
				string name = (string)row[1];
				if (names.Length > 0) names.Append(',');
				names.Append(name.StartsWith(rel.Name + ".") ? name.Substring(rel.Name.Length + 1) : name);
			}
			return (short)rows.Count;
		}

		/// <summary>Writes an index's columns, separated by commas; returns 1 for a unique index, 0 for another.</summary>
		public static short TdbRltnGetIndexDesc(short rltnHdl, string indexName, StringBuilder desc, short size, bool fields, bool expression)
		{
			List<object[]> list = new List<object[]>(), columns = new List<object[]>();
			Relation rel = Get<Relation>(rltnHdl);
			if (rel == null || IndexRelation(rltnHdl, "index_list", rel.Name, list) == null) return errHandle;
			object[] index = list.Find(row => (string)row[1] == rel.Name + "." + indexName || (string)row[1] == indexName);
			if (index == null) return Fail(rel.S, errNotFound, "Index " + indexName + " not found");
			IndexRelation(rltnHdl, "index_info", (string)index[1], columns);
			foreach (object[] column in columns)
			{
				if (desc.Length > 0) desc.Append(',');
				desc.Append(column[2]);
			}
			return (short)(Convert.ToInt64(index[2]) != 0 ? 1 : 0);
		}
		#endregion

		#region helpers
		public static string BuildErrorMessage(short sessHdl, string context, short tdbResult)
		{
			Session s = Get<Session>(sessHdl);
			return context + " failed (" + tdbResult + "): " + (tdbResult == errHandle || s == null ? "invalid handle" : s.Error);
		}

		public static string BuildErrorMessage(short sessHdl, short stmtHdl, string context, short tdbResult)
		{
			Statement st = Get<Statement>(stmtHdl);
			return BuildErrorMessage(sessHdl, context, tdbResult) + (st == null ? "" : " in: " + st.Text);
		}

		// TurboDBType lives in FenviRia.TurboDB, which is built on this engine.
		static readonly Type turboDBType = Type.GetType("FenviRia.TurboDB.TurboDBType, FenviRia.TurboDB");

		public static Enum EngineTypeToTurboDBType(int fldType)
		{
			return (Enum)Enum.ToObject(turboDBType, Math.Max(0, Array.IndexOf(engineTypes, fldType)));
		}

		public static int TurboDBTypeToEngineType(Enum type)
		{
			return engineTypes[Convert.ToInt32(type)];
		}

		public static string GetTurboDBTypeName(int fldType)
		{
			return EngineTypeToTurboDBType(fldType).ToString();
		}

		/// <summary>A value as the engine's text: dates dd.MM.yyyy_HH:mm:ss, booleans True/False, GUIDs {...}.</summary>
		public static string ObjectToTurboDBString(object value, Enum type)
		{
			if (value == null || value is DBNull) return "";
			if (value is DateTime) return ((DateTime)value).ToString(dateFormats[0], CultureInfo.InvariantCulture);
			if (value is Guid) return ((Guid)value).ToString("B").ToUpperInvariant();
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static DateTime ParseDate(string text)
		{
			return DateTime.ParseExact(text, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
		}
		#endregion
	}
}
