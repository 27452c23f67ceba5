/*
 * Runs stored procedures and SQL text against a database chosen by a connection ID. For each call
 * it resolves the connection info, builds an Enterprise Library Database, creates a command with a
 * configurable timeout and copies input parameters onto it. Only connections whose DBType is Sql
 * produce a database object. Overloads that take a single parameter wrap it in a collection and
 * delegate to the collection overload.
 */
using System.Xml.Serialization;
using OblaVo.Bacchus.Core.Components;
using System.Security;
using System.Security.Permissions;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Configuration;
using System.Collections.ObjectModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class DatabaseHelper
    {
        /// <summary>
        /// Timeout in seconds from the SqlCommandTimeout app setting, or 30 when it is missing or
        /// empty. A non-numeric value makes int.Parse throw FormatException.
        /// </summary>
        public static int GetSqlCommandTimeout()
        {
            const int CDefaultTimeout = 30;
            string strTimeout = ConfigurationManager.AppSettings["SqlCommandTimeout"];
            if (!string.IsNullOrEmpty(strTimeout))
            {
                return int.Parse(strTimeout);
            }
            else
            {
                return CDefaultTimeout;
            }
        }

        /// <summary>
        /// Returns a SqlDatabase only for DBType Sql, and null for any other type.
        /// </summary>
        private static Database CreateDatabase(string connectionID)
        {
            ServicedConnectionInfo connectionInfo = ServerConnectionRetriever.GetConnection(connectionID);
            string dBType = connectionInfo.DBType;
            if (dBType == "Sql")
            {
                return new SqlDatabase(connectionInfo.ConnectionString);
            }
            return null;
        }

        public static string GetDatabaseType(string connectionID)
        {
            ServicedConnectionInfo connectionInfo = ServerConnectionRetriever.GetConnection(connectionID);
            return connectionInfo.DBType;
        }


        public static int ExecuteNonQuery(string sprocName, string connectionID)
        {

            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.CommandTimeout = GetSqlCommandTimeout();
            return db.ExecuteNonQuery(command);
        }

        public static int ExecuteNonQuery(string sprocName, IDataParameter parameter, string connectionID)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(parameter);
            return ExecuteNonQuery(sprocName, parameters, connectionID);
        }

        /// <summary>
        /// A null or negative commandTimeout falls back to the configured value. For example, -1
        /// gives GetSqlCommandTimeout() and 0 is used as given. This overload also assigns a
        /// freshly created connection to the command before executing.
        /// </summary>
        public static int ExecuteNonQuery(string sprocName, Collection<IDataParameter> parameters, string connectionID, int? commandTimeout = null)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.Connection = db.CreateConnection();
            command.CommandTimeout = (commandTimeout.HasValue && commandTimeout.Value >= 0) ? commandTimeout.Value : GetSqlCommandTimeout();
            AddParameters(db, command, parameters);
            return db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// The caller owns the returned reader and should dispose it.
        /// </summary>
        public static IDataReader ExecuteReader(string sprocName, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.CommandTimeout = GetSqlCommandTimeout();
            return db.ExecuteReader(command);
        }

        public static IDataReader ExecuteReader(string sprocName, Collection<IDataParameter> parameters, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.CommandTimeout = GetSqlCommandTimeout();
            AddParameters(db, command, parameters);
            return db.ExecuteReader(command);
        }

        public static IDataReader ExecuteReader(string sprocName, IDataParameter parameter, string connectionID)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(parameter);
            return ExecuteReader(sprocName, parameters, connectionID);
        }

        /// <summary>
        /// Passes null parameters, which GetCommand accepts by skipping AddParameters.
        /// </summary>
        public static IDataReader ExecuteReader(CommandType commandType, string query, string connectionID)
        {
            return ExecuteReader(commandType, query, null, connectionID);
        }

        public static IDataReader ExecuteReader(CommandType commandType, string query, Collection<IDataParameter> parameters, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = GetCommand(db, query, parameters);
            // The query runs with the given commandType.
            command.CommandType = commandType;
            return db.ExecuteReader(command);
        }


        public static object ExecuteScalar(string sprocName, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.CommandTimeout = GetSqlCommandTimeout();
            return db.ExecuteScalar(command);
        }

        public static object ExecuteScalar(string sprocName, Collection<IDataParameter> parameters, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            DbCommand command = db.GetStoredProcCommand(sprocName);
            command.CommandTimeout = GetSqlCommandTimeout();
            AddParameters(db, command, parameters);
            return db.ExecuteScalar(command);
        }

        public static object ExecuteScalar(string sprocName, IDataParameter parameter, string connectionID)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(parameter);
            return ExecuteScalar(sprocName, parameters, connectionID);
        }

        public static object ExecuteScalar(CommandType commandType, string query, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            // commandType is not used here; the query is always run as SQL text.
            DbCommand command = db.GetSqlStringCommand(query);
            command.CommandTimeout = GetSqlCommandTimeout();
            return db.ExecuteScalar(command);
        }

        public static DbCommand GetCommand(string query, Collection<IDataParameter> parameters, string connectionID)
        {
            Database db = CreateDatabase(connectionID);
            return GetCommand(db, query, parameters);
        }

        /// <summary>
        /// Always creates a SQL-text command with the configured timeout and a new connection.
        /// Callers such as ExecuteReader may then change its CommandType.
        /// </summary>
        public static DbCommand GetCommand(Database db, string query, Collection<IDataParameter> parameters)
        {
            DbCommand command = db.GetSqlStringCommand(query);
            command.CommandTimeout = GetSqlCommandTimeout();
            command.Connection = db.CreateConnection();
            if (parameters != null)
            {
                AddParameters(db, command, parameters);
            }
            return command;
        }


        /// <summary>
        /// Only parameters whose Direction is Input are copied onto the command, using their name,
        /// DbType and value. Output, InputOutput and ReturnValue parameters are not added.
        /// </summary>
        private static void AddParameters(Database db, DbCommand command, Collection<IDataParameter> parameters)
        {
            foreach (IDataParameter parameter in parameters)
            {
                switch (parameter.Direction)
                {
                    case ParameterDirection.Input: 
                        db.AddInParameter(command, parameter.ParameterName, parameter.DbType, parameter.Value);
                        break;

                    case ParameterDirection.Output: 
                        break;
                    case ParameterDirection.InputOutput: 
                        break;

                    case ParameterDirection.ReturnValue:                        
                        break;
                }
            }
        }
    }
}
