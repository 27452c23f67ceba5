/*
 * Gives subclasses that supply raw SQL text a lazily loaded root and leaf label, each read with
 * one scalar query on the current user's connection. A non-empty result is cached in its field,
 * while a null or empty one leaves the field to be queried again on the next read. The static
 * helpers open and close their own connection on each call.
 */
using System;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public abstract class FriendlyNameFetcher : IFriendlyNameFetcher
    {
        protected string mRootIdentifier;
        protected string mLeafIdentifier;

        protected abstract string RootIdentifierSql { get; }
        protected abstract string LeafIdentifierSql { get; }

        public virtual string RootIdentifier
        {
            get
            {
                if (string.IsNullOrEmpty(mRootIdentifier))
                {
                    // A NULL or missing value comes back as null, which keeps the cache empty.
                    mRootIdentifier = ExecuteScalarSql<string>(RootIdentifierSql);
                }
                return mRootIdentifier;
            }
        }

        public virtual string LeafIdentifier
        {
            get
            {
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    mLeafIdentifier = ExecuteScalarSql<string>(LeafIdentifierSql);
                }
                return mLeafIdentifier;
            }
        }

        private static ServicedConnectionInfo GetCurrentConnection()
        {
            // The connection is chosen by the current user identity, so these helpers depend on
            // that identity being set.
            string connId = IdentityUtils.GetCurrentUserConnectionID();
            return ApplicationServerClientProxy.DefaultInstance().GetConnection(connId);
        }

        protected static TReturn ExecuteScalarSql<TReturn>(string sql)
        {
            var connInfo = GetCurrentConnection();
            
            var conn = ConnectionFactory.GetConnection(connInfo.ConnectionString, connInfo.DBType);

            try
            {
                conn.Open();
                var ado = AdoHelper.CreateHelper(connInfo.Provider);
                // ExecuteScalar yields the first column of the first row, and the cast below
                // unboxes or casts by reference, so a column whose type differs from TReturn, such
                // as an integer read as string, throws InvalidCastException.
                object result = ado.ExecuteScalar(conn, CommandType.Text, sql);
                // A null result gives default(TReturn). A DBNull value, for example when the query
                // returns a NULL column, also gives default(TReturn).
                return result != null && !(result is DBNull) ? (TReturn)result : default(TReturn);
            }
            finally
            {
                conn.Close();
            }
        }

        protected static void ExecuteReaderSql(string sql, Action<IDataReader> action)
        {
            var connInfo = GetCurrentConnection();            
            var conn = ConnectionFactory.GetConnection(connInfo.ConnectionString, connInfo.DBType);

            try
            {
                conn.Open();
                var ado = AdoHelper.CreateHelper(connInfo.Provider);

                // Unlike FriendlyNameFetcher2, this reader is not wrapped in SafeDataReader, so
                // the callback sees DBNull values as they are; it runs once per row while the
                // connection is open.
                using (IDataReader reader = ado.ExecuteReader(conn, CommandType.Text, sql))
                {
                    while (reader.Read())
                    {
                        action(reader);
                    }
                }
            }
            finally
            {
                conn.Close();
            }

        }
    }
}
