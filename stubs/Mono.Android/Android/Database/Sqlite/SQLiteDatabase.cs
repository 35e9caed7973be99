// Stands in for the Android API (Mono.Android): android.database.sqlite.SQLiteDatabase, handing on to Microsoft.Data.Sqlite (one file per database).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Android.Content;
using Microsoft.Data.Sqlite;

namespace Android.Database.Sqlite
{
    public sealed class SQLiteDatabase : IDisposable
    {
        public interface ICursorFactory
        {
        }

        private readonly object _gate = new object();
        private SqliteConnection _connection;
        private SqliteTransaction _transaction;
        private bool _transactionSuccessful;
        private bool _transactionFailed;
        private int _depth;

        private SQLiteDatabase(string path)
        {
            Path = path;
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = path ?? ":memory:",
                Mode = SqliteOpenMode.ReadWriteCreate,
                Pooling = false,
            };
            _connection = new SqliteConnection(builder.ToString());
            try { _connection.Open(); }
            catch (SqliteException ex) { throw new SQLiteException("unable to open database file " + path, ex); }
        }

        /// <summary>Opens, and creates if needed, the database in that file; null gives an in-memory database.</summary>
        public static SQLiteDatabase OpenOrCreateDatabase(string path, ICursorFactory factory)
        {
            if (path != null)
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            return new SQLiteDatabase(path);
        }

        public string Path { get; }

        public bool IsOpen => _connection != null;

        /// <summary>PRAGMA user_version.</summary>
        public int Version
        {
            get => (int)Run(cmd => (long)cmd.ExecuteScalar(), "PRAGMA user_version", null);
            // PRAGMA takes no parameters; the value is an int formatted here.
            set => ExecSQL("PRAGMA user_version = " + value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Begins a transaction of this thread; other threads wait until it ends. Nests.</summary>
        public void BeginTransaction()
        {
            Monitor.Enter(_gate);
            try
            {
                var connection = Open();
                if (_depth++ == 0)
                {
                    _transaction = connection.BeginTransaction();
                    _transactionFailed = false;
                }
                _transactionSuccessful = false;
            }
            catch
            {
                Monitor.Exit(_gate);
                throw;
            }
        }

        public void SetTransactionSuccessful() => _transactionSuccessful = true;

        /// <summary>Commits when every level was marked successful, else rolls back.</summary>
        public void EndTransaction()
        {
            try
            {
                if (!_transactionSuccessful)
                    _transactionFailed = true;
                _transactionSuccessful = false;
                if (--_depth == 0 && _transaction != null)
                {
                    if (_transactionFailed) _transaction.Rollback();
                    else _transaction.Commit();
                    _transaction.Dispose();
                    _transaction = null;
                }
            }
            finally
            {
                Monitor.Exit(_gate);
            }
        }

        /// <summary>Inserts a row; the new rowid, or -1 on error (the error goes to stderr, as Android logs it).</summary>
        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            try
            {
                return InsertOrThrow(table, nullColumnHack, values);
            }
            catch (SQLiteException ex)
            {
                Console.Error.WriteLine("E/SQLiteDatabase: Error inserting " + values + ": " + ex.Message);
                return -1;
            }
        }

        public long InsertOrThrow(string table, string nullColumnHack, ContentValues values)
        {
            var sql = new StringBuilder("INSERT INTO ").Append(table).Append(" (");
            var args = new List<object>();
            if (values == null || values.Size() == 0)
            {
                sql.Append(nullColumnHack).Append(") VALUES (NULL)");
            }
            else
            {
                sql.Append(string.Join(",", values.KeySet())).Append(") VALUES (");
                foreach (var key in values.KeySet())
                {
                    sql.Append(args.Count == 0 ? "?" : ",?");
                    args.Add(values.Get(key));
                }
                sql.Append(')');
            }
            return Run(cmd =>
            {
                cmd.ExecuteNonQuery();
                cmd.CommandText = "SELECT last_insert_rowid()";
                cmd.Parameters.Clear();
                return (long)cmd.ExecuteScalar();
            }, sql.ToString(), args.ToArray());
        }

        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            if (values == null || values.Size() == 0)
                throw new Java.Lang.IllegalArgumentException("Empty values");
            var sql = new StringBuilder("UPDATE ").Append(table).Append(" SET ");
            var args = new List<object>();
            foreach (var key in values.KeySet())
            {
                sql.Append(args.Count == 0 ? "" : ",").Append(key).Append("=?");
                args.Add(values.Get(key));
            }
            if (!string.IsNullOrEmpty(whereClause))
                sql.Append(" WHERE ").Append(whereClause);
            if (whereArgs != null)
                args.AddRange(whereArgs);
            return Run(cmd => cmd.ExecuteNonQuery(), sql.ToString(), args.ToArray());
        }

        public int Delete(string table, string whereClause, string[] whereArgs)
        {
            var sql = "DELETE FROM " + table + (string.IsNullOrEmpty(whereClause) ? "" : " WHERE " + whereClause);
            return Run(cmd => cmd.ExecuteNonQuery(), sql, whereArgs);
        }

        /// <summary>Runs the query and hands back all its rows in a cursor.</summary>
        public ICursor RawQuery(string sql, string[] selectionArgs) => Run(cmd =>
        {
            using var reader = cmd.ExecuteReader();
            var names = new string[reader.FieldCount];
            for (int i = 0; i < names.Length; i++)
                names[i] = reader.GetName(i);
            var cursor = new MatrixCursor(names);
            while (reader.Read())
            {
                var row = new object[names.Length];
                reader.GetValues(row);
                cursor.AddRow(row);
            }
            return (ICursor)cursor;
        }, sql, selectionArgs);

        public void ExecSQL(string sql) => ExecSQL(sql, null);

        public void ExecSQL(string sql, object[] bindArgs) => Run(cmd => cmd.ExecuteNonQuery(), sql, bindArgs);

        public void Close()
        {
            lock (_gate)
            {
                _transaction?.Dispose();
                _transaction = null;
                _depth = 0;
                _connection?.Dispose();
                _connection = null;
            }
        }

        public void Dispose() => Close();

        private SqliteConnection Open() =>
            _connection ?? throw new Java.Lang.IllegalStateException("attempt to re-open an already-closed object: SQLiteDatabase: " + Path);

        private T Run<T>(Func<SqliteCommand, T> action, string sql, System.Collections.IList args)
        {
            lock (_gate)
            {
                using var cmd = Open().CreateCommand();
                cmd.Transaction = _transaction;
                cmd.CommandText = NumberPlaceholders(sql, out int needed);
                int given = args?.Count ?? 0;
                if (given != needed)
                    throw new Java.Lang.IllegalArgumentException("Expected " + needed + " bind arguments but " + given + " were provided.");
                for (int i = 0; i < given; i++)
                    cmd.Parameters.AddWithValue("?" + (i + 1), ToSqlite(args[i]));
                try
                {
                    return action(cmd);
                }
                catch (SqliteException ex)
                {
                    throw new SQLiteException(ex.Message + " (code " + ex.SqliteErrorCode + "): " + sql, ex);
                }
            }
        }

        private static object ToSqlite(object value) => value switch
        {
            null => DBNull.Value,
            bool b => b ? 1L : 0L,
            _ => value,
        };

        /// <summary>
        /// Microsoft.Data.Sqlite binds parameters by name only, so each bare '?' (outside quotes and
        /// comments) becomes '?N' with the number SQLite would give it; returns the highest number.
        /// </summary>
        private static string NumberPlaceholders(string sql, out int count)
        {
            var sb = new StringBuilder(sql.Length + 8);
            count = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                char close = c switch { '\'' => '\'', '"' => '"', '`' => '`', '[' => ']', _ => '\0' };
                if (close != '\0')
                {
                    int end = sql.IndexOf(close, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length - 1 : end + 1;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '?')
                {
                    int j = i + 1;
                    while (j < sql.Length && char.IsDigit(sql[j])) j++;
                    if (j > i + 1)
                    {
                        count = Math.Max(count, int.Parse(sql.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture));
                        sb.Append(sql, i, j - i);
                        i = j - 1;
                    }
                    else
                    {
                        sb.Append('?').Append(++count);
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    public class SQLiteException : Java.Lang.RuntimeException
    {
        public SQLiteException(string message) : base(message) { }
        public SQLiteException(string message, Exception cause) : base(message, cause) { }
    }
}
