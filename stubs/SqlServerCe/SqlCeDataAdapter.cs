// Stand-in for System.Data.SqlServerCe.SqlCeDataAdapter (SQL Server Compact): Fill hands the select
// command on to SQLite's adapter, which types the columns from their declared types.
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText, selectConnection);
        }

        public SqlCeCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (var command = SelectCommand.Build())
            using (var adapter = new SqliteDataAdapter(command))
                return SqlCeConnection.Run(() => adapter.Fill(dataSet, srcTable));
        }

        public void Dispose() { }
    }
}
