/*
 * Base for fetchers that describe their queries as a context, a filter condition and a field list,
 * which SQLBuilder turns into SQL. Each query streams rows into the subclass's ReadResults with a
 * flag for root or leaf, and ReadResults stores the label in the shared fields. Fetchers for child
 * records call GenerateIdSql inside their base constructor arguments to turn a child id into the
 * parent id the base class filters on.
 */
using System;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public abstract class FriendlyNameFetcher2 : IFriendlyNameFetcher
    {
        protected string mRootIdentifier;
        protected string mLeafIdentifier;

        #region Abstract definitions

        protected abstract string Context { get; }
        protected abstract void ReadResults(IDataReader reader, IdentifierType identifierType);
        protected abstract Condition CreateRootFilter();
        protected abstract string[] CreateRootFields();
        protected abstract Condition CreateLeafFilter();
        protected abstract string[] CreateLeafFields();

        #endregion

        public virtual string RootIdentifier
        {
            get
            {
                if (string.IsNullOrEmpty(mRootIdentifier))
                {
                    // Runs only while the cached root is null or empty, and a query with no rows
                    // leaves it empty, so it is tried again on the next read.
                    ExecuteReaderSql(RootIdentifierSql, ReadResults, IdentifierType.Root);
                }
                return mRootIdentifier;
            }
        }

        public virtual string LeafIdentifier
        {
            get
            {
                // There is no cache check, so the leaf query runs on every read; several
                // subclasses guard ReadResults with an empty check to keep the first value.
                ExecuteReaderSql(LeafIdentifierSql, ReadResults, IdentifierType.Leaf);
                return mLeafIdentifier;
            }
        }

        protected virtual string LeafContext
        {
            get { return Context; }
        }

        protected virtual string RootIdentifierSql
        {
            get { return SQLBuilder.BuildSql(Context, CreateRootFilter(), CreateRootFields()); }
        }

        protected virtual string LeafIdentifierSql
        {
            get { return SQLBuilder.BuildSql(LeafContext, CreateLeafFilter(), CreateLeafFields()); }
        }

        protected static int GenerateIdSql(string context, string selectField, string whereField, int id)
        {
            var andCond = new SimpleCondition(whereField, Operator.Equal, id);
            var sql = SQLBuilder.BuildSql(context, andCond, selectField);

            // Returns -1 when no row matches; with several rows the last one read wins.
            int resultId = -1;
            ExecuteReaderSql(sql, (reader, identifierType) => resultId = reader.GetInt32(0), IdentifierType.None);
            return resultId;
        }

        protected static void ExecuteReaderSql(string sql, Action<IDataReader, IdentifierType> action, IdentifierType identifierType)
        {
            string connId = IdentityUtils.GetCurrentUserConnectionID();
            var connInfo = ApplicationServerClientProxy.DefaultInstance().GetConnection(connId);
            var conn = ConnectionFactory.GetConnection(connInfo.ConnectionString, connInfo.DBType);

            try
            {
                conn.Open();
                var ado = AdoHelper.CreateHelper(connInfo.Provider);

                // SafeDataReader turns database NULLs into empty strings and zeros, so GetString
                // and GetInt32 in ReadResults and GenerateIdSql return a value for NULL columns.
                using (IDataReader reader = new SafeDataReader(ado.ExecuteReader(conn, CommandType.Text, sql)))
                {
                    while (reader.Read())
                    {
                        action(reader, identifierType);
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
