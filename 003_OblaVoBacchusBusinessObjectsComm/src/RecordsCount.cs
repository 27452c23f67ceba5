using System;
using System.Data;

using CSLA;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// The number of records of a context (e.g. "Group") that match a condition, as a uniqueness
    /// check asks for it.
    /// </summary>
    [Serializable]
    public class RecordsCount : BacchusReadOnlyBase
    {
        /// <summary>
        /// Serializable so the criteria can cross the data portal.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Condition mCondition;
            public string mContext;

            public Criteria(Condition condition, string context)
                : base(typeof(RecordsCount))
            {
                mCondition = condition;
                mContext = context;
            }
        }

        private RecordsCount()
        { /* Require use of factory method */ }

        /// <summary>
        /// -1 until a fetch sets it, which tells an unfetched object apart from a count of zero.
        /// </summary>
        private int mCount = -1;

        public int Count
        {
            get { return mCount; }
        }

        public static RecordsCount GetRecordsCount(Condition condition, string type)
        {
            // The "type" argument becomes the query context, for example "Group".
            return Session2.Instance().GetObject(new Criteria(condition, type)) as RecordsCount;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            // The query built from the context and condition selects the count alone.
            string sql = SQLBuilder.BuildSql(crit.mContext, crit.mCondition);

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // This is an unboxing cast: the scalar must be a boxed int. A long or DBNull
                    // throws InvalidCastException, and null throws NullReferenceException.
                    mCount = (int)helper.ExecuteScalar(connection, CommandType.Text, sql);
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }
}
