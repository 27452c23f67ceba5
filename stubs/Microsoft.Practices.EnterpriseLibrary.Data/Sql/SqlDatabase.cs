// Stands in for the Enterprise Library Data Access Application Block's SqlDatabase: Database over
// System.Data.SqlClient, with parameter names given the '@' prefix.
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, SqlClientFactory.Instance)
        {
        }

        public override string BuildParameterName(string name)
        {
            return name[0] == '@' ? name : "@" + name;
        }
    }
}
