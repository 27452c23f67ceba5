/*
 * Moves ownership of records from one person ID to another along one metadata path. Callers
 * register record IDs and friendly names, and BuildSql gives the query that selects matching
 * records. Save then updates each record in its own transaction. PerformUpdate reads the table and
 * column names out of the SQL the builder produces for the filter and path, then runs a
 * parameterised UPDATE. A record whose update changes no rows or raises a SqlException is logged
 * as failed, and Successful and ReassignmentSuccessful read that log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using System.Data.SqlClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class OwnershipReassignmentAction : IReassignAction
    {
        #region Fields
        private List<int> mRecordIDs = new List<int>();

        private Dictionary<int, string> mRootFriendlyNames = new Dictionary<int, string>();
        private Dictionary<int, string> mLeftFriendlyNames = new Dictionary<int, string>();
        /// <summary>
        /// Records whose update changed no rows or threw; Successful is true only while this list
        /// is empty, even when no records were added.
        /// </summary>
        private List<int> mFailedIDs = new List<int>();

        /// <summary>
        /// {0} is the table, {1} the owner column and {2} the record column; the IDs are passed as
        /// parameters.
        /// </summary>
        private const string CPrimaryKeyUpdate = "UPDATE {0} SET {1} = @NewID WHERE {1} = @OldID AND {2} = @RecordID";
        /// <summary>
        /// Adds a status condition; it is used only for the document revision owner path.
        /// </summary>
        private const string CDocumentUpdate = "UPDATE {0} SET {1} = @NewID WHERE {1} = @OldID AND {2} = @RecordID AND [StatusID] = @StatusID";
        #endregion

        public OwnershipReassignmentAction(Condition filter, string metaDataPath, Field countField, string title, ModuleKey moduleKey, string recordColumnName)
        {
            this.Filter = filter;
            this.MetaDataPath = metaDataPath;
            this.CountField = countField;
            Title = title;
            this.ModuleKey = moduleKey;
            this.RecordColumnName = recordColumnName;

            //I don't care how the SQL builder works get it showing the the count(nX.id) instead of count(nX.[someColumn])
            if (metaDataPath.Equals("Document.Revision.ApprovalCycle.ApprovalItem.NotifiedPersonID"))
            {
                // Both paths are switched to the ID field of the same entity, so BuildSql takes
                // the branch that passes CountField.
                this.CountField = new Field("Document.Revision.ApprovalCycle.ApprovalItem.ID");
            }
            else if (metaDataPath.Equals("Document.Revision.CopyHolder.PersonID"))
            {
                this.CountField = new Field("Document.Revision.CopyHolder.ID");
            }
        }

        protected OwnershipReassignmentAction()
        {
        }

        #region Properties
        public virtual string FromValue { get; set; }
        public virtual string ToValue { get; set; }

        public Condition Filter { get; set; }

        public string MetaDataPath { get; private set; }

        public virtual string Title { get; internal set; }

        public int RecordsEffected { get; private set; }

        internal string RecordColumnName { get; private set; }

        public virtual ModuleKey ModuleKey { get; private set; }

        public Field CountField { get; private set; }

        public bool Successful
        {
            get
            {
                return mFailedIDs.Count == 0;
            }
        }

        public virtual IEnumerable<int> IDs
        {
            get
            {
                return this.mRecordIDs;
            }
        }
        #endregion

        public bool ReassignmentSuccessful(int recordId)
        {
            return !mFailedIDs.Contains(recordId);
        }

        public void AddRecordId(int recordId)
        {
            mRecordIDs.Add(recordId);
        }

        public void AddFriendlyNames(int recordId, IFriendlyNameFetcher fetcher)
        {
            // The first fetcher given for a record wins; later ones for the same ID are ignored.
            if (!mRootFriendlyNames.ContainsKey(recordId))
                mRootFriendlyNames.Add(recordId, fetcher.RootIdentifier);

            if (!mLeftFriendlyNames.ContainsKey(recordId))
                mLeftFriendlyNames.Add(recordId, fetcher.LeafIdentifier);
        }

        public virtual string GetRecordRootFriendlyName(int recordId)
        {
            string friendlyName;
            // An unknown ID gives an empty string instead of throwing.
            if (mRootFriendlyNames.TryGetValue(recordId, out friendlyName))
                return friendlyName;
            else
                return string.Empty;
        }

        public virtual string GetRecordLeftFriendlyName(int recordId)
        {
            string friendlyName;
            if (mLeftFriendlyNames.TryGetValue(recordId, out friendlyName))
                return friendlyName;
            else
                return string.Empty;
        }

        public string BuildSql()
        {
            string queryStr = string.Empty;
            string[] features = MetaDataPath.Split('.');
            // When the count field ends in ".ID", the builder counts that field directly.
            if (CountField.Path.EndsWith(".ID"))
            {
                queryStr = SQLBuilder.BuildSql(features[0], this.Filter, CountField);
            }
            else
            {
                queryStr = SQLBuilder.BuildSql(features[0], this.Filter);
                // Otherwise the default count select is unwrapped: the first ')' in the text and
                // every "COUNT(" are removed, so "COUNT(N1.[X])" becomes "N1.[X]" when that ')' is
                // the first one in the text.
                queryStr = queryStr.Remove(queryStr.IndexOf(')'), 1);
                queryStr = queryStr.Replace("COUNT(", "");
            }

            return queryStr;
        }

        public virtual void Save(int oldId, int newId, ServicedConnectionInfo connInfo)
        {
            // Each record gets its own connection and RepeatableRead transaction, so a record's
            // commit does not wait on the others.
            mRecordIDs.ForEach(id =>
            {
                IDbConnection conn = ConnectionFactory.GetConnection(connInfo.ConnectionString, connInfo.DBType);
                conn.Open();
                IDbTransaction transaction = conn.BeginTransaction(IsolationLevel.RepeatableRead);
                AdoHelper helper = AdoHelper.CreateHelper(connInfo.Provider);
                try
                {
                    PerformUpdate(helper, transaction, oldId, newId, id);
                    // Also reached after a SqlException, because PerformUpdate records the failure
                    // instead of rethrowing it.
                    transaction.Commit();
                }
                finally
                {
                    conn.Close();
                }
            });
        }

        private void PerformUpdate(AdoHelper helper, IDbTransaction transaction, int oldId, int newId, int recordId)
        {
            string updateStmnt = string.Empty;
            List<IDataParameter> parameters = new List<IDataParameter>();

            string[] features = MetaDataPath.Split('.');
            
            // SQL is built for the filter and path; only its text is used, to find the table and
            // column names.
            string whereClause = SQLBuilder.BuildSql(features[0], Filter, MetaDataPath);

            // pattern1 matches an alias such as N2 followed by a bracketed column; pattern2
            // matches a bracketed name followed by that alias.
            string pattern1 = @"(N\d+)\.\[(\w*)]";
            string pattern2 = @"\[(\w*)]\W*{0}";

            Match match = Regex.Match(whereClause, pattern1);
            Match match2 = Regex.Match(whereClause, string.Format(pattern2, match.Groups[1].Value));

            // Example: in text containing "[Revision] N2" and "N2.[OwnerPersonID]", the first
            // match gives OwnerPersonID and alias N2, and the second then gives Revision. pattern1
            // takes the first alias and column pair in the text.
            string idFieldName = match.Groups[2].Value;
            string tableName = match2.Groups[1].Value;

            parameters.Add(helper.GetParameter("@NewID", newId));
            parameters.Add(helper.GetParameter("@OldID", oldId));
            parameters.Add(helper.GetParameter("@RecordID", recordId));

            MatchCollection statusMatches = Regex.Matches(whereClause, @"\[StatusID\] = '?(\d+)'?");
            // The status condition is added only for the revision owner path, and only when the
            // filter text contains a StatusID comparison.
            if (MetaDataPath.Equals("Document.Revision.OwnerPersonID") && statusMatches.Count > 0)
            {
                // Takes the digits after the last "[StatusID] = " without quotes, e.g. "'5'"
                // gives "5" and "123" stays "123".
                string statusID = statusMatches[statusMatches.Count - 1].Groups[1].Value;
                parameters.Add(helper.GetParameter("@StatusID", statusID));
                updateStmnt = string.Format(CDocumentUpdate, tableName, idFieldName, RecordColumnName);
            }
            else
            {
                updateStmnt = string.Format(CPrimaryKeyUpdate, tableName, idFieldName, RecordColumnName);
            }

            try
            {
                int count = helper.ExecuteNonQuery(transaction, CommandType.Text, updateStmnt, parameters.ToArray());
                // Adds up across records and across calls to Save.
                this.RecordsEffected += count;
                // Zero rows means no row matched the old owner, the record ID and, where used, the
                // status; the record is logged as failed.
                if (count == 0)
                    mFailedIDs.Add(recordId);
            }
            catch(SqlException)
            {
                mFailedIDs.Add(recordId);
            }

        }
    }
}
