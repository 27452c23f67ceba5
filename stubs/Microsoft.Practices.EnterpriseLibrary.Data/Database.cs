// Stands in for the Enterprise Library Data Access Application Block's Database: a connection string
// and an ADO.NET provider factory, commands built for stored procedures or SQL text, and the Execute*
// calls that open a connection for the call (or share one per ambient TransactionScope) and close it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Transactions;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string mConnectionString;
        private readonly DbProviderFactory mFactory;
        private static readonly Dictionary<Transaction, Dictionary<string, DbConnection>> mTransactionConnections =
            new Dictionary<Transaction, Dictionary<string, DbConnection>>();

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("The connection string is empty.", "connectionString");
            if (dbProviderFactory == null)
                throw new ArgumentNullException("dbProviderFactory");
            mConnectionString = connectionString;
            mFactory = dbProviderFactory;
        }

        public string ConnectionString
        {
            get { return mConnectionString; }
        }

        public DbConnection CreateConnection()
        {
            DbConnection connection = mFactory.CreateConnection();
            connection.ConnectionString = mConnectionString;
            return connection;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            if (string.IsNullOrEmpty(storedProcedureName))
                throw new ArgumentException("The stored procedure name is empty.", "storedProcedureName");
            return CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            if (string.IsNullOrEmpty(query))
                throw new ArgumentException("The query is empty.", "query");
            return CreateCommand(CommandType.Text, query);
        }

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command = mFactory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public virtual string BuildParameterName(string name)
        {
            return name;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Run(command, delegate { return command.ExecuteNonQuery(); });
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Run(command, delegate { return command.ExecuteScalar(); });
        }

        /// <summary>
        /// Outside a transaction the reader owns its connection and closes it when it is closed.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection shared = GetTransactionConnection();
            if (shared != null)
            {
                command.Connection = shared;
                return command.ExecuteReader();
            }
            DbConnection connection = CreateConnection();
            connection.Open();
            try
            {
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        private T Run<T>(DbCommand command, Func<T> execute)
        {
            DbConnection shared = GetTransactionConnection();
            if (shared != null)
            {
                command.Connection = shared;
                return execute();
            }
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return execute();
            }
        }

        /// <summary>
        /// Within an ambient TransactionScope all calls for one connection string share one open
        /// connection, closed when the transaction completes.
        /// </summary>
        private DbConnection GetTransactionConnection()
        {
            Transaction transaction = Transaction.Current;
            if (transaction == null)
                return null;
            lock (mTransactionConnections)
            {
                Dictionary<string, DbConnection> connections;
                if (!mTransactionConnections.TryGetValue(transaction, out connections))
                {
                    connections = new Dictionary<string, DbConnection>();
                    mTransactionConnections.Add(transaction, connections);
                    transaction.TransactionCompleted += delegate
                    {
                        lock (mTransactionConnections)
                        {
                            foreach (DbConnection open in connections.Values)
                                open.Dispose();
                            mTransactionConnections.Remove(transaction);
                        }
                    };
                }
                DbConnection connection;
                if (!connections.TryGetValue(mConnectionString, out connection))
                {
                    connection = CreateConnection();
                    connection.Open();
                    connections.Add(mConnectionString, connection);
                }
                return connection;
            }
        }
    }
}
