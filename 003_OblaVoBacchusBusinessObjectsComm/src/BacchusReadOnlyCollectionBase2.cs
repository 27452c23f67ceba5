using System;
using System.Data;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Read-only list filled from the list's stored procedure (DefaultCriteria) or from a query
    /// built from a condition (DynamicCriteria), item by item through PopulateROObject; items the
    /// user may not view are left out.
    /// </summary>
    [Serializable]
    public class BacchusReadOnlyCollectionBase2 : BacchusReadOnlyCollectionBase, ISecurableList
    {
        #region Criteria

        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            public DefaultCriteria(Type type)
                : base(type)
            {
            }
        }

        [Serializable]
        protected class DynamicCriteria : PageableCriteriaBase
        {
            private Condition mCondition;

            public DynamicCriteria(Condition condition, Type type)
                : base(type)
            {
                mCondition = condition;
            }

            public Condition Condition
            {
                get { return mCondition; }
            }
        }

        #endregion

        #region Data access

        protected override void DataPortal_Fetch(object criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    if (criteria is DynamicCriteria)
                        Fetch(conn, (DynamicCriteria)criteria);
                    else
                        Fetch(conn);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Runs the list's stored procedure with ShowHidden false.
        /// </summary>
        protected virtual void Fetch(IDbConnection conn)
        {
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, FetchSprocName, false)))
            {
                Fetch(reader, true);
            }
        }

        private void Fetch(IDbConnection conn, DynamicCriteria criteria)
        {
            Condition condition = criteria.Condition;
            ReplaceCondition(ref condition);

            string sql = SQLBuilder.BuildSql(FetchContext, condition, GetSelectFields());
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                // With a paging callback the rows go to the callback in page lists and this list
                // stays empty.
                if (criteria.PagingCallbackObject != null)
                {
                    FetchPages(reader, criteria.PagingCallbackObject);
                    return;
                }
                Fetch(reader, false);
            }
        }

        /// <summary>
        /// Hands rows to the callback in lists of up to PageSize viewable items, and once more at
        /// the end with the rest.
        /// </summary>
        protected void FetchPages(SafeDataReader reader, IDataFetchFeedback feedback)
        {
            bool cancel = false;
            int rowNumber = 0;
            int pageSize = feedback.PageSize;
            BacchusReadOnlyCollectionBase2 page = CreateNewList();
            while (reader.Read() && !cancel)
            {
                BacchusReadOnlyBase newObj = PopulateROObject(reader, false);
                if (newObj.CanView)
                {
                    page.Add(newObj);
                }
                rowNumber++;

                if (page.Count == pageSize)
                {
                    feedback.NextPage(page, rowNumber, ref cancel);
                    page = CreateNewList();
                }
            }
            feedback.NextPage(page, rowNumber, ref cancel);
        }

        /// <summary>
        /// Adds the viewable items of every row; the list is locked again even when reading fails.
        /// </summary>
        protected virtual void Fetch(SafeDataReader reader, bool textBased)
        {
            Locked = false;
            try
            {
                while (reader.Read())
                {
                    BacchusReadOnlyBase newObj = PopulateROObject(reader, textBased);
                    if (newObj.CanView)
                    {
                        List.Add(newObj);
                    }
                }
            }
            finally
            {
                Locked = true;
            }
        }

        #endregion

        #region Overridable methods / properties

        /// <summary>
        /// Subclasses must override this; the default null makes any fetch fail on the CanView
        /// check.
        /// </summary>
        protected virtual BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return null;
        }

        /// <summary>
        /// The read-only item for an added or updated business object, or null when the list
        /// takes none.
        /// </summary>
        protected virtual IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            return null;
        }

        protected virtual void ReplaceCondition(ref Condition condition)
        {
        }

        protected virtual string FetchContext
        {
            get { return ""; }
        }

        protected virtual string FetchSprocName
        {
            get { return ""; }
        }

        protected virtual FieldCollection GetSelectFields()
        {
            return null;
        }

        /// <summary>
        /// Paged fetches call this for every new page, so a subclass that uses paging must override
        /// it.
        /// </summary>
        protected virtual BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            throw new NotImplementedException("CreateNewList not implemented");
        }

        public virtual void FetchChildren(int parentID)
        {
        }

        #endregion

        #region Dynamic Roles

        public bool CanViewAll()
        {
            return this.CanViewList();
        }

        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            return ReplaceViewCondition(fetchCondition, userID);
        }

        protected virtual Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            return fetchCondition;
        }

        protected virtual bool CanViewList()
        {
            return true;
        }

        protected static bool HasStaticPermission(SecurableCommandID permissionToCheck)
        {
            return SecurityUtils.HasStaticPermission(permissionToCheck);
        }

        #endregion
    }
}
