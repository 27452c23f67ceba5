// Stands in for the GotDotNet Data Access Application Block's SQL Server provider: AdoHelper over
// System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace GotDotNet.ApplicationBlocks.Data
{
    public class SqlServer : AdoHelper
    {
        public override IDbConnection GetConnection(string connectionString)
        {
            return new SqlConnection(connectionString);
        }

        public override IDataParameter GetParameter()
        {
            return new SqlParameter();
        }

        protected override void DeriveParameters(IDbCommand cmd)
        {
            SqlCommandBuilder.DeriveParameters((SqlCommand)cmd);
        }
    }
}
