using System;
using System.Data;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using Observer;

using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// List of root business objects filled from a query built from the criteria's condition,
    /// item by item through PopulateObject; items the user may not view are left out.
    /// </summary>
    [Serializable]
    public class BacchusRootCollectionBase2 : BacchusRootCollectionBase, ISecurableList
    {
        #region Criteria

        [Serializable]
        protected class DefaultCriteria : PageableCriteriaBase
        {
            protected Condition mSearchCondition;

            public DefaultCriteria(Condition condition, Type type)
                : base(type)
            {
                mSearchCondition = condition;
            }

            public Condition SearchCondition
            {
                get { return mSearchCondition; }
                internal set { mSearchCondition = value; }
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
                    Fetch(conn, (DefaultCriteria)criteria);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Users who may not view every record get the condition narrowed by their dynamic
        /// roles; the subclass hook then sees the result, which is stored back in the criteria.
        /// </summary>
        protected virtual void Fetch(IDbConnection conn, DefaultCriteria crit)
        {
            Condition fetchCondition = crit.SearchCondition;

            if (!this.CanViewAll())
            {
                fetchCondition = ReplaceConditionViewDynamicRoles(fetchCondition, IdentityUtils.GetCurrentUserID());
            }

            ReplaceCondition(fetchCondition);

            crit.SearchCondition = fetchCondition;
            DoRunFetchQuery(conn, crit, AdoHelper.CreateHelper(Provider));
        }

        protected void DoRunFetchQuery(IDbConnection conn, DefaultCriteria crit, AdoHelper helper)
        {
            string sql = SQLBuilder.BuildSql(GetFetchContext(), crit.SearchCondition, GetSelectFields());
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                if (crit.PagingCallbackObject != null)
                {
                    FetchPages(reader, crit.PagingCallbackObject);
                    return;
                }
                Fetch(reader);
            }
        }

        /// <summary>
        /// Adds each viewable item read.
        /// </summary>
        protected virtual void Fetch(SafeDataReader reader)
        {
            while (reader.Read())
            {
                BacchusBusinessBase2 newObj = PopulateObject(reader);
                if ((newObj != null) && (newObj.CanView))
                {
                    List.Add(newObj);
                }
            }
        }

        /// <summary>
        /// Hands the viewable items to the callback in lists of PageSize, and once more at the end
        /// with the rest.
        /// </summary>
        private void FetchPages(SafeDataReader reader, IDataFetchFeedback feedback)
        {
            bool cancel = false;
            int rowNumber = 0;
            int pageSize = feedback.PageSize;
            BacchusRootCollectionBase2 page = GetNewList();
            while (reader.Read() && !cancel)
            {
                rowNumber++;
                BacchusBusinessBase2 newObj = PopulateObject(reader);
                if ((newObj != null) && (newObj.CanView))
                {
                    page.Add(newObj);
                    if (page.Count == pageSize)
                    {
                        feedback.NextPage(page, rowNumber, ref cancel);
                        page = GetNewList();
                    }
                }
            }
            feedback.NextPage(page, rowNumber, ref cancel);
        }

        #endregion

        #region Overridable methods

        protected virtual FieldCollection GetSelectFields()
        {
            return null;
        }

        /// <summary>
        /// Subclasses that fetch must override this; the default null adds nothing.
        /// </summary>
        protected virtual BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return null;
        }

        /// <summary>
        /// Paged fetches call this for every new page, so a subclass that uses paging must override
        /// it.
        /// </summary>
        protected virtual BacchusRootCollectionBase2 GetNewList()
        {
            throw new NotImplementedException("GetNewList not implemented");
        }

        protected virtual string GetFetchContext()
        {
            return "";
        }

        #endregion

        #region Dynamic Roles

        protected virtual void ReplaceCondition(Condition condition)
        {
        }

        protected virtual Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            return fetchCondition;
        }

        protected virtual bool CanViewList()
        {
            return true;
        }

        public bool CanViewAll()
        {
            return CanViewList();
        }

        public Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID)
        {
            return ReplaceViewCondition(fetchCondition, userID);
        }

        protected static bool HasStaticPermission(SecurableCommandID permissionToCheck)
        {
            return SecurityUtils.HasStaticPermission(permissionToCheck);
        }

        #endregion
    }
}
