// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact): each Execute builds a
// SQLite command from the rewritten SQL and the parameters.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        readonly SqlCeTransaction transaction;

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this(commandText, connection)
        {
            this.transaction = transaction;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (var command = Build())
                return SqlCeConnection.Run(() => command.ExecuteNonQuery());
        }

        // SQLite gives integers as Int64; SQL CE gives Count(*) as int, which the callers cast to.
        public object ExecuteScalar()
        {
            using (var command = Build())
            {
                object value = SqlCeConnection.Run(() => command.ExecuteScalar());
                if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                    return (int)(long)value;
                return value;
            }
        }

        /// <summary>
        /// Dispose is empty in this stub, because each Execute builds and disposes its own SQLite
        /// command; SQL CE's own command frees its resources when disposed.
        /// </summary>
        public void Dispose() { }

        internal SqliteCommand Build()
        {
            var command = new SqliteCommand(SqlCeConnection.Rewrite(CommandText), Connection.Inner, transaction?.Inner);
            foreach (SqlCeParameter p in Parameters)
                command.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
            return command;
        }
    }
}
