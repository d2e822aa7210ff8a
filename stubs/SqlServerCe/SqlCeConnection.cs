// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact), handing on to SQLite
// through Mono.Data.Sqlite. It also turns the SQL into what SQLite reads (Rewrite) and every
// SqliteException into a SqlCeException (Run).
using System;
using System.Data.Common;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner { get; private set; }

        // SQL CE keys SQLite doesn't know (Password, Max Database Size, Persist Security Info, ...)
        // are dropped; Data Source gets '/' for '\' (native code sees no MONO_IOMAP), and a missing
        // file is an error as in SQL CE, not a new empty database.
        public SqlCeConnection(string connectionString)
        {
            var ce = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            object source;
            ce.TryGetValue("Data Source", out source);
            var lite = new DbConnectionStringBuilder();
            lite["Data Source"] = (source as string ?? "").Replace('\\', '/');
            lite["FailIfMissing"] = "True";
            Inner = new SqliteConnection(lite.ConnectionString);
        }

        public void Open() { Run(() => { Inner.Open(); return 0; }); }

        public void Close() { Inner.Close(); }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Run(() => Inner.BeginTransaction()));
        }

        public void Dispose() { Inner.Dispose(); }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        // SQLite has no N'…' (Unicode) literals: the N before a quote is dropped, outside quoted
        // strings, quoted names and [names].
        internal static string Rewrite(string sql)
        {
            var sb = new StringBuilder(sql.Length);
            char close = '\0';
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (close != '\0')
                {
                    if (c == close) close = '\0';
                }
                else if (c == '\'' || c == '"') close = c;
                else if (c == '[') close = ']';
                else if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''
                    && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == '@')))
                    continue;
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
