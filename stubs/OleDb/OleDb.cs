// Stand-in for System.Data.OleDb with the Jet OLE DB provider (an Access .mdb database), which
// Mono does not implement (every member throws NotImplementedException) and which is not on Linux.
// The types the code names hand on to SQLite (Mono.Data.Sqlite): the .mdb named by "Data Source"
// is one SQLite file. Kept from Jet: `?` and `@name` parameters bound by position, SELECT
// @@IDENTITY, 32-bit integers (Jet has no 64-bit ones), case-insensitive text columns, and the
// Jet DDL the code runs (WITH COMPRESSION, IDENTITY, DEFAULT 'mm/dd/yyyy', DROP INDEX i ON t).
// Compiled from source into each assembly that names these types, so they win over Mono's (CS0436).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Routes the OleDb types to SQLite. Each execution builds a new SqliteCommand from the
    /// rewritten Jet SQL, with parameters numbered by position, and the reader narrows 64-bit
    /// integers that fit into Int32. Unlike System.Data.OleDb, which has many OleDbType members,
    /// this enum has only Date.
    /// </summary>
    public enum OleDbType
    {
        Date = 7
    }

    public sealed class OleDbFactory : DbProviderFactory
    {
        public static readonly OleDbFactory Instance = new OleDbFactory();

        public override DbConnection CreateConnection() { return new OleDbConnection(); }
        public override DbCommand CreateCommand() { return new OleDbCommand(); }
        public override DbParameter CreateParameter() { return new OleDbParameter(); }
    }

    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder() { }
        public OleDbConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string DataSource
        {
            get { object v; return TryGetValue("Data Source", out v) ? (string)v : ""; }
            set { this["Data Source"] = value; }
        }
    }

    public sealed class OleDbConnection : DbConnection
    {
        internal SqliteConnection Inner;
        private string _connectionString = "";

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { _connectionString = connectionString; }

        public override string ConnectionString { get { return _connectionString; } set { _connectionString = value ?? ""; } }
        public override string Database { get { return ""; } }
        public override string DataSource { get { return new OleDbConnectionStringBuilder(_connectionString).DataSource; } }
        public override string ServerVersion { get { return Inner != null ? Inner.ServerVersion : ""; } }
        public override ConnectionState State { get { return Inner != null ? Inner.State : ConnectionState.Closed; } }

        public override void Open()
        {
            // Like Jet, the database file must exist. The Windows path's backslashes are separators.
            string file = DataSource;
            if (Path.DirectorySeparatorChar == '/') file = file.Replace('\\', '/');
            var builder = new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true };
            Inner = new SqliteConnection(builder.ConnectionString);
            Inner.Open();
            using (var cmd = new SqliteCommand("PRAGMA foreign_keys = ON;", Inner)) cmd.ExecuteNonQuery();
        }

        public override void Close()
        {
            if (Inner != null) Inner.Close();
        }

        public new OleDbTransaction BeginTransaction() { return (OleDbTransaction)BeginDbTransaction(IsolationLevel.Unspecified); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // If Open was never called, Inner is null and this throws NullReferenceException,
            // where System.Data.OleDb throws InvalidOperationException.
            return new OleDbTransaction(this, isolationLevel == IsolationLevel.Unspecified ? Inner.BeginTransaction() : Inner.BeginTransaction(isolationLevel));
        }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { return new OleDbCommand(null, this); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        internal readonly SqliteTransaction Inner;
        private readonly OleDbConnection _connection;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner) { _connection = connection; Inner = inner; }

        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public sealed class OleDbParameter : DbParameter
    {
        private DbType? _dbType;

        public OleDbParameter() { }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
            // Only Date is mapped. Otherwise DbType reads as Object here, while System.Data.OleDb
            // infers it from Value.
            if (dataType == OleDbType.Date) _dbType = DbType.DateTime;
        }

        public override DbType DbType { get { return _dbType ?? DbType.Object; } set { _dbType = value; } }
        public override void ResetDbType() { _dbType = null; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        internal SqliteParameter ToSqlite()
        {
            var p = new SqliteParameter();
            if (_dbType.HasValue) p.DbType = _dbType.Value;
            p.Value = Value;
            return p;
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> _items = new List<OleDbParameter>();

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }
        public override int Add(object value) { _items.Add((OleDbParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        /// <summary>
        /// An unknown name gives index -1, so the list throws ArgumentOutOfRangeException, where
        /// System.Data.OleDb throws IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) { return _items[IndexOf(parameterName)]; }
        public override int IndexOf(object value) { return _items.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { _items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { _items.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand() { }
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }
        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OleDbConnection)value; } }
        public new OleDbParameterCollection Parameters { get { return _parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }
        public new OleDbTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { Transaction = (OleDbTransaction)value; } }

        /// <summary>
        /// Both bodies are empty here, while System.Data.OleDb cancels or prepares the command
        /// through the provider.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

        public new OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            var cmd = ToSqlite();
            return new OleDbDataReader(cmd, cmd.ExecuteReader(behavior));
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

        public override int ExecuteNonQuery()
        {
            using (var cmd = ToSqlite()) return cmd.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var cmd = ToSqlite()) return OleDbDataReader.JetValue(cmd.ExecuteScalar());
        }

        private SqliteCommand ToSqlite()
        {
            var cmd = new SqliteCommand(JetToSqlite(CommandText), Connection.Inner, Transaction != null ? Transaction.Inner : null);
            for (int i = 0; i < _parameters.Count; i++)
            {
                var p = ((OleDbParameter)_parameters[i]).ToSqlite();
                p.ParameterName = (i + 1).ToString(); // Mono.Data.Sqlite matches `?N` by "N"
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        // Jet SQL to SQLite, only the idioms the code's SQL uses. Outside quotes and brackets every
        // `?` and `@name` becomes a numbered `?N`: Jet binds parameters by position, whatever their
        // names, and a name used again in the statement is the same parameter.
        internal static string JetToSqlite(string sql)
        {
            var sb = new StringBuilder();
            var names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            char close = '\0';
            // For example, `a = @x AND b = ? AND c = @X` becomes `a = ?1 AND b = ?2 AND c = ?1`.
            // Each `?` is keyed by its position, so it always gets a new number.
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (close != '\0') { if (c == close) close = '\0'; }
                else if (c == '\'' || c == '"') close = c;
                else if (c == '[') close = ']';
                else if (c == '@' && i + 1 < sql.Length && sql[i + 1] == '@') { sb.Append("@@"); i++; continue; }
                else if (c == '?') { sb.Append('?').Append(names.Count + 1); names.Add("?" + i, names.Count + 1); continue; }
                else if (c == '@')
                {
                    int start = i;
                    while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_')) i++;
                    string name = sql.Substring(start, i - start + 1);
                    int n;
                    if (!names.TryGetValue(name, out n)) names.Add(name, n = names.Count + 1);
                    sb.Append('?').Append(n);
                    continue;
                }
                sb.Append(c);
            }
            // `SELECT @@IDENTITY FROM [t]` becomes `SELECT last_insert_rowid()`. The loop copies
            // `@@` unchanged so that this match can still find it.
            string s = Regex.Replace(sb.ToString(), @"@@IDENTITY(\s+FROM\s+\[?\w+\]?)?", "last_insert_rowid()", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"^(\s*DROP\s+INDEX\s+\S+)\s+ON\s+\S+", "$1", RegexOptions.IgnoreCase);
            if (Regex.IsMatch(s, @"^\s*(CREATE\s+TABLE|ALTER\s+TABLE)\s", RegexOptions.IgnoreCase))
            {
                s = Regex.Replace(s, @"\s+WITH\s+COMPRESSION", "", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bIDENTITY\b", "INTEGER", RegexOptions.IgnoreCase);
                // The atomic group keeps the match from giving back the length. So `VARCHAR(50)
                // COLLATE BINARY` is left alone instead of getting COLLATE NOCASE inserted before
                // `(50)`.
                s = Regex.Replace(s, @"\b(?>(TEXT|MEMO|VARCHAR|CHAR)\b(\s*\(\s*\d+\s*\))?)(?!\s*COLLATE)", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
                // Groups are read as month, day and year, then written year first with a two-digit
                // month and day, the form SQLite's date functions read.
                s = Regex.Replace(s, @"DEFAULT\s+'(\d{1,2})/(\d{1,2})/(\d{4})'",
                    m => string.Format("DEFAULT '{0}-{1:D2}-{2:D2}'", m.Groups[3].Value, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)),
                    RegexOptions.IgnoreCase);
            }
            return s;
        }
    }

    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteCommand _command;
        private readonly SqliteDataReader _inner;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader inner) { _command = command; _inner = inner; }

        // SQLite gives Int64 for every integer expression; Jet's integers are 32-bit.
        internal static object JetValue(object value)
        {
            return value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue ? (object)(int)(long)value : value;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return _inner.Depth; } }
        public override int FieldCount { get { return _inner.FieldCount; } }
        public override bool HasRows { get { return _inner.HasRows; } }
        public override bool IsClosed { get { return _inner.IsClosed; } }
        public override int RecordsAffected { get { return _inner.RecordsAffected; } }
        /// <summary>
        /// Closing the reader also disposes the SqliteCommand that ExecuteReader built for it.
        /// </summary>
        public override void Close() { _inner.Close(); _command.Dispose(); }
        public override bool Read() { return _inner.Read(); }
        public override bool NextResult() { return _inner.NextResult(); }
        public override DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }
        public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { var t = _inner.GetFieldType(ordinal); return t == typeof(long) ? typeof(int) : t; }
        public override object GetValue(int ordinal) { return JetValue(_inner.GetValue(ordinal)); }
        public override int GetValues(object[] values)
        {
            int n = _inner.GetValues(values);
            for (int i = 0; i < n; i++) values[i] = JetValue(values[i]);
            return n;
        }
        public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
        public override bool GetBoolean(int ordinal) { return _inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return _inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override DateTime GetDateTime(int ordinal) { return _inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _inner.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return _inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return _inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return _inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return _inner.GetInt64(ordinal); }
        public override string GetString(int ordinal) { return _inner.GetString(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }
}
