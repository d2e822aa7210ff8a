// Stand-in for System.Data.SqlServerCe.SqlCeParameter and SqlCeParameterCollection (SQL Server
// Compact): a name ("@ID") and a value, handed to SQLite when the command runs.
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    // Add(SqlCeParameter) and AddRange(SqlCeParameter[]) are what the callers use.
    public sealed class SqlCeParameterCollection : List<SqlCeParameter>
    {
    }
}
