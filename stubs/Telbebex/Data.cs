// Stand-in for the maker's Telbebex.Data (the original can't be had): the database object that the
// programs reach through WarehousePro.dbApp, on SQLite files through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Telbebex.Data
{
	public class Database
	{
		public enum DatabaseTypes { MS_SQL, MySQL, Oracle }

		private readonly string connectionString;

		/// <summary>Kept as WarehousePro sets it; every call here runs on its own connection.</summary>
		public bool UseThreading;
		/// <summary>When set, an operation's Save runs in one transaction.</summary>
		public bool UseTransactions;

		/// <summary>The one-file database (TDBAccessType.MSAccess), here a SQLite file that must exist.</summary>
		public Database(string databasePath)
		{
			connectionString = "Data Source=" + databasePath + ";FailIfMissing=True";
		}

		/// <summary>A database server is stood in by the SQLite file named as the server, which must exist.</summary>
		public Database(string server, string user, string password, string dbName, DatabaseTypes type)
			: this(server)
		{
		}

		public Database(string server, string user, string password, string dbName, DatabaseTypes type, string oracleSid)
			: this(server, user, password, dbName, type)
		{
		}

		public bool TestConnection()
		{
			try
			{
				using (Open())
					return true;
			}
			catch (SqliteException)
			{
				return false;
			}
		}

		/// <summary>The reader closes its connection when disposed.</summary>
		public DbDataReader ExecuteReader(string sql)
		{
			return Command(Open(), sql, new object[0]).ExecuteReader(CommandBehavior.CloseConnection);
		}

		public DataSet ExecuteDataset(string sql, string tableName)
		{
			return Fill(tableName, sql, new object[0]);
		}

		public DataSet ExecuteDataset(string sql, params object[] args)
		{
			return Fill("Table", sql, args);
		}

		/// <summary>Returns null when there is no row; integers come back as int, as the callers cast them.</summary>
		public object ExecuteScalar(string sql, params object[] args)
		{
			using (SqliteConnection connection = Open())
			{
				object value = Command(connection, sql, args).ExecuteScalar();
				return value is long ? (object)Convert.ToInt32(value) : value;
			}
		}

		public int ExecuteNonQuery(string sql, params object[] args)
		{
			using (SqliteConnection connection = Open())
				return Command(connection, sql, args).ExecuteNonQuery();
		}

		private DataSet Fill(string tableName, string sql, object[] args)
		{
			DataSet dataSet = new DataSet();
			DataTable table = dataSet.Tables.Add(tableName);
			using (SqliteConnection connection = Open())
			using (SqliteDataReader reader = Command(connection, sql, args).ExecuteReader())
			{
				// SQLite gives integer keys as long; the callers read the ID columns as int.
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i), reader.GetFieldType(i) == typeof(long) ? typeof(int) : reader.GetFieldType(i));
				object[] values = new object[reader.FieldCount];
				while (reader.Read())
				{
					reader.GetValues(values);
					table.Rows.Add(values);
				}
			}
			return dataSet;
		}

		internal SqliteConnection Open()
		{
			SqliteConnection connection = new SqliteConnection(connectionString);
			connection.Open();
			return connection;
		}

		/// <summary>Binds the positional ? parameters in order.</summary>
		internal static SqliteCommand Command(SqliteConnection connection, string sql, params object[] args)
		{
			SqliteCommand command = new SqliteCommand(ToSQLite(sql), connection);
			foreach (object arg in args)
				command.Parameters.Add(new SqliteParameter { Value = arg });
			return command;
		}

		/// <summary>
		/// Rewrites the SQL Server forms that the callers' SQL uses and SQLite lacks: 'text' + expr,
		/// Left(x, n), CAST(x AS varchar(n)) and TOP n (which becomes LIMIT n where its SELECT ends, at
		/// its closing parenthesis or at the end). Everything else is left as given.
		/// </summary>
		internal static string ToSQLite(string sql)
		{
			sql = Regex.Replace(sql, @"('(?:[^']|'')*')\s*\+", "$1 ||");
			sql = Regex.Replace(sql, @"\bLeft\s*\(([^(),]+),", "substr($1, 1,", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bAS\s+n?varchar\s*\(\s*\d+\s*\)", "AS TEXT", RegexOptions.IgnoreCase);
			Match top;
			while ((top = Regex.Match(sql, @"\bTOP\s+(\d+)\s+", RegexOptions.IgnoreCase)).Success)
			{
				int end = top.Index + top.Length, depth = 0;
				for (; end < sql.Length; end++)
				{
					depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
					if (depth < 0)
						break;
				}
				sql = sql.Substring(0, top.Index) + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
					+ " LIMIT " + top.Groups[1].Value + sql.Substring(end);
			}
			return sql;
		}
	}
}
