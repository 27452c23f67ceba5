// Stands in for the GotDotNet Data Access Application Block's AdoHelper: the provider-neutral
// helper that builds, runs and cleans up commands over ADO.NET interfaces. Stored procedure calls
// given plain values discover the procedure's parameters from the server (cached per connection
// string) and assign the values in order.
using System;
using System.Collections;
using System.Data;

namespace GotDotNet.ApplicationBlocks.Data
{
    public interface IAdoHelper
    {
        IDataReader ExecuteReader(IDbConnection connection, string spName, params object[] parameterValues);
    }

    public abstract class AdoHelper : IAdoHelper
    {
        private static readonly Hashtable mParameterCache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Creates the helper of a provider, named by its type: "GotDotNet.ApplicationBlocks.Data.SqlServer",
        /// an assembly-qualified type name, or the short name of a provider of this assembly ("SqlServer").
        /// </summary>
        public static AdoHelper CreateHelper(string providerAlias)
        {
            Type type = null;
            if (!String.IsNullOrEmpty(providerAlias))
            {
                type = Type.GetType(providerAlias, false)
                    ?? typeof(AdoHelper).Assembly.GetType(typeof(AdoHelper).Namespace + "." + providerAlias, false);
            }
            if (type == null || type.IsAbstract || !typeof(AdoHelper).IsAssignableFrom(type))
            {
                throw new InvalidOperationException("The provider '" + providerAlias + "' does not name a class extending AdoHelper.");
            }
            return (AdoHelper)Activator.CreateInstance(type);
        }

        public abstract IDbConnection GetConnection(string connectionString);

        public abstract IDataParameter GetParameter();

        public virtual IDataParameter GetParameter(string name, object value)
        {
            IDataParameter parameter = GetParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            return parameter;
        }

        /// <summary>Fills the command's parameters with those of its stored procedure, read from the server.</summary>
        protected abstract void DeriveParameters(IDbCommand cmd);

        #region ExecuteNonQuery
        public virtual int ExecuteNonQuery(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteNonQuery(connection, null, commandType, commandText, commandParameters);
        }

        public virtual int ExecuteNonQuery(IDbConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteNonQuery(connection, null, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        public virtual int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteNonQuery(ConnectionOf(transaction), transaction, commandType, commandText, commandParameters);
        }

        public virtual int ExecuteNonQuery(IDbTransaction transaction, string spName, params object[] parameterValues)
        {
            IDbConnection connection = ConnectionOf(transaction);
            return ExecuteNonQuery(connection, transaction, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        private int ExecuteNonQuery(IDbConnection connection, IDbTransaction transaction, CommandType commandType, string commandText, IDataParameter[] commandParameters)
        {
            bool mustCloseConnection;
            IDbCommand cmd = PrepareCommand(connection, transaction, commandType, commandText, commandParameters, out mustCloseConnection);
            try
            {
                int result = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return result;
            }
            finally
            {
                cmd.Dispose();
                if (mustCloseConnection) connection.Close();
            }
        }
        #endregion

        #region ExecuteScalar
        public virtual object ExecuteScalar(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteScalar(connection, null, commandType, commandText, commandParameters);
        }

        public virtual object ExecuteScalar(IDbConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteScalar(connection, null, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        public virtual object ExecuteScalar(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteScalar(ConnectionOf(transaction), transaction, commandType, commandText, commandParameters);
        }

        public virtual object ExecuteScalar(IDbTransaction transaction, string spName, params object[] parameterValues)
        {
            IDbConnection connection = ConnectionOf(transaction);
            return ExecuteScalar(connection, transaction, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        private object ExecuteScalar(IDbConnection connection, IDbTransaction transaction, CommandType commandType, string commandText, IDataParameter[] commandParameters)
        {
            bool mustCloseConnection;
            IDbCommand cmd = PrepareCommand(connection, transaction, commandType, commandText, commandParameters, out mustCloseConnection);
            try
            {
                object result = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return result;
            }
            finally
            {
                cmd.Dispose();
                if (mustCloseConnection) connection.Close();
            }
        }
        #endregion

        #region ExecuteReader
        public virtual IDataReader ExecuteReader(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteReader(connection, null, commandType, commandText, commandParameters);
        }

        public virtual IDataReader ExecuteReader(IDbConnection connection, string spName, params object[] parameterValues)
        {
            return ExecuteReader(connection, null, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        public virtual IDataReader ExecuteReader(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            return ExecuteReader(ConnectionOf(transaction), transaction, commandType, commandText, commandParameters);
        }

        public virtual IDataReader ExecuteReader(IDbTransaction transaction, string spName, params object[] parameterValues)
        {
            IDbConnection connection = ConnectionOf(transaction);
            return ExecuteReader(connection, transaction, CommandType.StoredProcedure, spName, GetSpParameters(connection, spName, parameterValues));
        }

        /// <summary>
        /// A connection opened here is closed when the reader closes; one the caller opened stays open.
        /// </summary>
        private IDataReader ExecuteReader(IDbConnection connection, IDbTransaction transaction, CommandType commandType, string commandText, IDataParameter[] commandParameters)
        {
            bool mustCloseConnection;
            IDbCommand cmd = PrepareCommand(connection, transaction, commandType, commandText, commandParameters, out mustCloseConnection);
            try
            {
                IDataReader reader = mustCloseConnection ? cmd.ExecuteReader(CommandBehavior.CloseConnection) : cmd.ExecuteReader();

                // Output parameters are filled only when the reader closes, so they stay attached.
                bool canClear = true;
                foreach (IDataParameter parameter in cmd.Parameters)
                {
                    if (parameter.Direction != ParameterDirection.Input) canClear = false;
                }
                if (canClear) cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                if (mustCloseConnection) connection.Close();
                throw;
            }
        }
        #endregion

        #region Commands and parameters
        private static IDbConnection ConnectionOf(IDbTransaction transaction)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");
            if (transaction.Connection == null)
                throw new ArgumentException("The transaction was rolled back or committed, please provide an open transaction.", "transaction");
            return transaction.Connection;
        }

        private static IDbCommand PrepareCommand(IDbConnection connection, IDbTransaction transaction, CommandType commandType, string commandText, IDataParameter[] commandParameters, out bool mustCloseConnection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            mustCloseConnection = connection.State != ConnectionState.Open;
            if (mustCloseConnection) connection.Open();

            IDbCommand cmd = connection.CreateCommand();
            cmd.CommandType = commandType;
            cmd.CommandText = commandText;
            cmd.Transaction = transaction;
            if (commandParameters != null)
            {
                foreach (IDataParameter parameter in commandParameters)
                {
                    if (parameter == null) continue;
                    if ((parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput) && parameter.Value == null)
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }

        /// <summary>
        /// Parameters for a stored procedure called with values: IDataParameters are used as given;
        /// plain values go, in order, into the procedure's parameters as the server declares them.
        /// </summary>
        private IDataParameter[] GetSpParameters(IDbConnection connection, string spName, object[] parameterValues)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (String.IsNullOrEmpty(spName)) throw new ArgumentNullException("spName");
            if (parameterValues == null || parameterValues.Length == 0) return null;

            bool allParameters = true;
            foreach (object value in parameterValues)
            {
                if (!(value is IDataParameter)) allParameters = false;
            }
            if (allParameters) return Array.ConvertAll(parameterValues, value => (IDataParameter)value);

            IDataParameter[] commandParameters = GetSpParameterSet(connection, spName);
            if (commandParameters.Length != parameterValues.Length)
                throw new ArgumentException("Parameter count does not match Parameter Value count.");
            for (int i = 0; i < commandParameters.Length; i++)
            {
                object value = parameterValues[i] is IDataParameter ? ((IDataParameter)parameterValues[i]).Value : parameterValues[i];
                commandParameters[i].Value = value ?? DBNull.Value;
            }
            return commandParameters;
        }

        /// <summary>
        /// The procedure's parameters (return value left out), discovered on a copy of the connection
        /// so that a transaction open on it is not disturbed, and cached; each call gets clones.
        /// </summary>
        private IDataParameter[] GetSpParameterSet(IDbConnection connection, string spName)
        {
            string key = connection.ConnectionString + ":" + spName;
            IDataParameter[] cached = (IDataParameter[])mParameterCache[key];
            if (cached == null)
            {
                using (IDbConnection discoveryConnection = (IDbConnection)((ICloneable)connection).Clone())
                using (IDbCommand cmd = discoveryConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = spName;
                    discoveryConnection.Open();
                    DeriveParameters(cmd);

                    ArrayList found = new ArrayList();
                    foreach (IDataParameter parameter in cmd.Parameters)
                    {
                        if (parameter.Direction != ParameterDirection.ReturnValue) found.Add(parameter);
                    }
                    cmd.Parameters.Clear();
                    cached = (IDataParameter[])found.ToArray(typeof(IDataParameter));
                }
                mParameterCache[key] = cached;
            }
            return Array.ConvertAll(cached, parameter => (IDataParameter)((ICloneable)parameter).Clone());
        }
        #endregion
    }
}
