/*
 * Gives direct-SQL commands a connection for the current user and a character check on table
 * names.
 */
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    public abstract class SqlCommandBase : Csla.CommandBase
    {
        protected static SqlConnection CreateConnection()
        {
            var mobilityConnectionInfo = ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID());

            return new SqlConnection(mobilityConnectionInfo.ConnectionString);
        }

        protected static bool IsValidTableName(string tableName)
        {
            // Only letters, digits, underscore, dot and square brackets pass: [dbo].[Attachment]
            // passes, while a name containing a space does not.
            return !string.IsNullOrEmpty(tableName) && Regex.IsMatch(tableName, @"^[A-Za-z0-9_.\[\]]+$");
        }
    }
}
