/*
 * Static helpers that pull the database name, server, user name and password out of a connection
 * string. Each passes its key, written lowercase with a trailing equals sign, to
 * ConnectionStringUtils.
 */
using System.Security;
using System.Security.Permissions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class DatabaseUtils
    {
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private DatabaseUtils()
        {
        }

        public static string GetDatabaseName(string connectionString)
        {
            return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "initial catalog=");
        }

        public static string GetDatabaseServer(string connectionString)
        {
            return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "data source=");
        }

        public static string GetDatabaseUserName(string connectionString)
        {
            return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "user=");
        }

        public static string GetDatabasePassword(string connectionString)            
        {
     		return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "password=");
        }
    }
}
