// STAND-IN for the Access/Jet OLE DB engine (Microsoft.Jet.OLEDB.4.0), which Mono does not have
// (its System.Data.OleDb throws "OleDb is not implemented"). These are the System.Data.OleDb
// classes and the ADOX catalog that the project calls, handing the work to SQLite through
// Mono.Data.Sqlite: an .mdb file here is an SQLite file. Compiled into the service and the UI,
// where they take precedence over the framework's types (CS0436). The database password is not
// checked. Jet SQL that the project uses and SQLite lacks is rewritten: Format(value, 'yyyy/mm/dd
// hh:mm:ss'), SELECT * INTO, the AUTOINCREMENT column type, @name placeholders bound by position.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { VarChar, Integer, Numeric, Date }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }

        public ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        /// <summary>Opens the file named by Data Source. A missing Data.mdb is created from the
        /// schema script Data.sql beside it, as the installer's empty database would be; any other
        /// missing file fails as it does in Jet.</summary>
        public void Open()
        {
            string file = Jet.DataSource(ConnectionString);
            string script = Path.Combine(Path.GetDirectoryName(file), "Data.sql");
            bool create = !File.Exists(file);
            if (create && !(Path.GetFileName(file) == "Data.mdb" && File.Exists(script)))
                throw new FileNotFoundException("Could not find file '" + file + "'.", file);
            Inner = Jet.Connect(file);
            if (create)
                using (var cmd = new OleDbCommand(File.ReadAllText(script), this)) cmd.ExecuteNonQuery();
        }

        public void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        public void Dispose() { Close(); }

        public OleDbTransaction BeginTransaction() { return new OleDbTransaction(Inner.BeginTransaction()); }

        /// <summary>The user tables, one row each with TABLE_NAME.</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var table = new DataTable("Tables");
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            using (var cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", Inner))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read()) table.Rows.Add(reader.GetString(0), "TABLE");
            return table;
        }
    }

    public sealed class OleDbTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner) { Inner = inner; }

        public void Commit() { Inner.Commit(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType type) { ParameterName = name; OleDbType = type; }

        public string ParameterName { get; set; }

        public OleDbType OleDbType { get; set; }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public new OleDbParameter Add(OleDbParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand() { }

        public OleDbCommand(string commandText, OleDbConnection connection) : this(commandText, connection, null) { }

        public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
        {
            CommandText = commandText;
            Connection = connection;
            Transaction = transaction;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbTransaction Transaction { get; set; }

        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery()
        {
            if (string.IsNullOrEmpty(CommandText)) throw new InvalidOperationException("Command text was not set for the command object.");
            Match into = Regex.Match(CommandText, @"^\s*SELECT\s+\*\s+INTO\s+\[?(\w+)\]?\s+FROM\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!into.Success) using (var cmd = Prepare()) return cmd.ExecuteNonQuery();
            // SELECT * INTO [new] FROM [old]: the new table gets the old one's declared columns and rows.
            string create;
            using (var cmd = Inner("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = ?"))
            {
                cmd.Parameters.Add(new SqliteParameter { Value = into.Groups[2].Value });
                create = (string)cmd.ExecuteScalar();
            }
            if (create == null) throw new InvalidOperationException("The Microsoft Jet database engine cannot find the input table '" + into.Groups[2].Value + "'.");
            using (var cmd = Inner(Regex.Replace(create, @"^\s*CREATE\s+TABLE\s+(\[[^\]]+\]|""[^""]+""|\w+)", "CREATE TABLE [" + into.Groups[1].Value + "]", RegexOptions.IgnoreCase)))
                cmd.ExecuteNonQuery();
            using (var cmd = Inner("INSERT INTO [" + into.Groups[1].Value + "] SELECT * FROM [" + into.Groups[2].Value + "]"))
                return cmd.ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Prepare().ExecuteReader());
        }

        public void Dispose() { }

        SqliteCommand Inner(string sql)
        {
            return new SqliteCommand(sql, Connection.Inner, Transaction == null ? null : Transaction.Inner);
        }

        /// <summary>The SQLite command for the Jet text, its parameters bound by position.</summary>
        internal SqliteCommand Prepare()
        {
            SqliteCommand cmd = Inner(Jet.Translate(CommandText));
            foreach (OleDbParameter p in Parameters)
                cmd.Parameters.Add(new SqliteParameter { Value = Jet.ToSqlite(p.Value) });
            return cmd;
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader inner) { this.inner = inner; }

        public bool Read() { return inner.Read(); }

        public object this[string name] { get { return inner[name]; } }

        public void Dispose() { inner.Dispose(); }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand) { command = selectCommand; }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection) : this(new OleDbCommand(selectCommandText, connection)) { }

        /// <summary>Fills the named table of the DataSet, opening the connection for the call when
        /// it is closed, as the OLE DB adapter does.</summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            bool open = command.Connection.State == ConnectionState.Open;
            if (!open) command.Connection.Open();
            try
            {
                using (SqliteCommand cmd = command.Prepare())
                {
                    // A statement that returns no rows (TaskQueue deletes through Fill) just runs.
                    if (!Regex.IsMatch(cmd.CommandText, @"^\s*SELECT\b", RegexOptions.IgnoreCase))
                    {
                        cmd.ExecuteNonQuery();
                        return 0;
                    }
                    int rows;
                    using (var adapter = new SqliteDataAdapter(cmd)) rows = adapter.Fill(dataSet, srcTable);
                    // SQLite types an expression column by its first value; with none it stays
                    // object, where Jet gives Format() and the other text expressions as text.
                    if (rows == 0)
                        foreach (DataColumn column in dataSet.Tables[srcTable].Columns)
                            if (column.DataType == typeof(object)) column.DataType = typeof(string);
                    return rows;
                }
            }
            finally
            {
                if (!open) command.Connection.Close();
            }
        }

        public void Dispose() { }
    }

    /// <summary>What the stand-in shares: paths, the Jet-to-SQLite rewriting and Format().</summary>
    static class Jet
    {
        static Jet() { SqliteFunction.RegisterFunction(typeof(FormatFunction)); }

        /// <summary>The file of "Data Source=...", with |DataDirectory| and Windows separators resolved.</summary>
        internal static string DataSource(string connectionString)
        {
            Match m = Regex.Match(connectionString, @"Data Source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            string path = m.Groups[1].Value.Trim().Replace("|DataDirectory|", dir + "\\").Replace('\\', '/');
            return Regex.Replace(path, "/{2,}", "/");
        }

        internal static SqliteConnection Connect(string file)
        {
            var conn = new SqliteConnection("Data Source=" + file + ";Default Timeout=30");
            conn.Open();
            using (var cmd = new SqliteCommand("PRAGMA busy_timeout = 30000", conn)) cmd.ExecuteNonQuery();
            return conn;
        }

        /// <summary>Jet SQL to SQLite: the AUTOINCREMENT and Single column types (Single as REAL, so
        /// that a whole reading is still read back as a float), and every @name outside a
        /// string literal becomes a positional '?', as OLE DB binds parameters by position.</summary>
        internal static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"(\[\w+\]|\w+)\s+AUTOINCREMENT", "$1 INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(\[\w+\])\s+Single\b", "$1 REAL", RegexOptions.IgnoreCase);
            var result = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '\'') quoted = !quoted;
                if (!quoted && sql[i] == '@')
                {
                    while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_')) i++;
                    result.Append('?');
                }
                else result.Append(sql[i]);
            }
            return result.ToString();
        }

        /// <summary>Dates are kept as "yyyy-MM-dd HH:mm:ss" text, which SQLite's DATETIME columns
        /// read back as dates and Format() parses.</summary>
        internal static object ToSqlite(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return value ?? DBNull.Value;
        }

        /// <summary>An Access Format() pattern as a .NET one: tokens in any case, "mm" right
        /// after an hour token means minutes, "nn" is minutes, hours are 24-hour.</summary>
        internal static string DotNetPattern(string access)
        {
            var result = new StringBuilder();
            string s = access.ToLowerInvariant();
            bool afterHour = false;
            for (int i = 0; i < s.Length;)
            {
                if (s.Substring(i).StartsWith("yyyy")) { result.Append("yyyy"); i += 4; afterHour = false; }
                else if (s.Substring(i).StartsWith("yy")) { result.Append("yy"); i += 2; afterHour = false; }
                else if (s.Substring(i).StartsWith("dd")) { result.Append("dd"); i += 2; afterHour = false; }
                else if (s.Substring(i).StartsWith("hh")) { result.Append("HH"); i += 2; afterHour = true; }
                else if (s.Substring(i).StartsWith("nn")) { result.Append("mm"); i += 2; afterHour = false; }
                else if (s.Substring(i).StartsWith("ss")) { result.Append("ss"); i += 2; afterHour = false; }
                else if (s.Substring(i).StartsWith("mm")) { result.Append(afterHour ? "mm" : "MM"); i += 2; afterHour = false; }
                else if (char.IsLetter(s[i])) { result.Append('\\').Append(access[i]); i++; }
                else { result.Append(s[i] == '/' || s[i] == ':' ? "'" + s[i] + "'" : s[i].ToString()); i++; }
            }
            return result.ToString();
        }

        [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class FormatFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime date;
                if (args[0] == null || args[0] is DBNull) return null;
                if (args[0] is DateTime) date = (DateTime)args[0];
                else if (!DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return Convert.ToString(args[0], CultureInfo.InvariantCulture);
                return date.ToString(DotNetPattern(Convert.ToString(args[1])), CultureInfo.InvariantCulture);
            }
        }
    }
}

namespace ADOX
{
    /// <summary>STAND-IN for ADOX's Catalog: Create makes a new, empty database file.</summary>
    public class Catalog
    {
        public object Create(string connectString)
        {
            string file = System.Data.OleDb.Jet.DataSource(connectString);
            if (File.Exists(file)) throw new IOException("Database already exists.");
            System.Data.OleDb.Jet.Connect(file).Dispose();
            return null;
        }
    }
}
