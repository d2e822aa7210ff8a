// Stand-in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact): every SQLite error
// reaches the caller as one, with SQLite's message.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }
}
