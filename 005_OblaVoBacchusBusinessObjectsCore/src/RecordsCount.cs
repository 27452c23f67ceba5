using System;
using System.Data;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.ServiceClient;
using System.Transactions;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Get's the records count from a table based on a condition and the context (the temporary table name)
    /// Used as a static class. Serializable - can be stored to the session state.
    /// </summary>
    [Serializable]
    public class RecordsCount : BacchusReadOnlyBase<RecordsCount>
    {
        /// <summary>
        /// The criteria object.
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
        /// Count stays -1 until Fetch runs, so -1 means nothing has been fetched into this instance
        /// yet.
        /// </summary>
        private int mCount = -1;

        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// The count (number of records).
        /// </summary>
        public int Count
        {
            get { return mCount; }
        }

 
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="condition">Criteria provided by the caller (GUI)</param>
        /// <param name="type">qptemp... the name of the temporary table to use for getting the data</param>
        /// <returns>RecordsCount object or null</returns>
        public static RecordsCount GetRecordsCount(  Condition condition,string type)
        {
           // The "as" cast returns null when the session hands back anything other than a
           // RecordsCount.
           return Session.Instance().GetObject(new Criteria(condition, type)) as RecordsCount;
          
        }


        /// <summary>
        /// when the object is fetched - this is called from the base class.
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            Fetch(crit);
        }

        /// <summary>
        /// Execute the query to get the record count.
        /// </summary>
        /// <param name="crit"></param>
        private void Fetch(Criteria crit)
        {
            // The query is built from the temporary table name (context) and the caller's
            // condition. It must select a single scalar count.
            string sql = SQLBuilder.BuildSql(crit.mContext, crit.mCondition);

            // Unboxing to int requires the scalar to be an Int32. A null or a value of another
            // type makes this cast throw.
            mCount = (int)DatabaseHelper.ExecuteScalar(CommandType.Text, sql, base.ConnectionID);
        }
    }
}
