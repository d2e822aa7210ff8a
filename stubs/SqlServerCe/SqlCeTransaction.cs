// Stand-in for System.Data.SqlServerCe.SqlCeTransaction (SQL Server Compact) over a SQLite transaction.
// SQLite runs every command of the connection inside it, whether or not the command names it.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : IDisposable
    {
        internal SqliteTransaction Inner { get; private set; }

        internal SqlCeTransaction(SqliteTransaction inner) { Inner = inner; }

        public void Commit() { SqlCeConnection.Run(() => { Inner.Commit(); return 0; }); }

        public void Rollback() { SqlCeConnection.Run(() => { Inner.Rollback(); return 0; }); }

        public void Dispose() { Inner.Dispose(); }
    }
}
