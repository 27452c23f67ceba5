/*
 * Holds the saved views visible to the current user, sorted by name. It keeps itself current from
 * "Added" and "Deleted" events on the UserViewInfo channel it subscribes to. Every fetch, sync or
 * async, first extends the caller's condition so that only rows owned by the current user or with
 * no user are returned. Rows are read with UserViewInfo's select columns and turned into items by
 * its reader factory.
 */
using System;
using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    #region UserViewInfosList
    /// <summary>
    /// UserViewInfosList-root list object.<br/>
    /// </summary>
    [Serializable()]
    [Subscribe("UserViewInfo")]
    [Register("___ALL_EVENTS___")]
    public class UserViewInfosList : BacchusRootListBase<UserViewInfosList, UserViewInfo>
    {
        #region Business Methods

        /// <summary>
        /// Registering and subscribing here means every list instance, including those made by
        /// GetNewList, receives channel events.
        /// </summary>
        private UserViewInfosList() {
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Makes the condition a Conjunction and adds "UserID equals current user OR UserID is
        /// null". A null condition becomes an empty Conjunction, and a non-Conjunction is cloned
        /// and wrapped. A Conjunction passed in is extended in place, so the caller's object gains
        /// the filter.
        /// </summary>
        private static void UpdateCondition(ref Condition condition)
        {
            if (condition == null)
                condition = new Conjunction();
            else if (!(condition is Conjunction))
            {
                Condition c = condition.Clone();
                condition = new Conjunction();
                (condition as Conjunction).Add(c);
            }
            ((CompoundCondition)condition).Add(new Disjunction(
                    new SimpleCondition("UserView.UserID", Operator.Equal, IdentityUtils.GetCurrentUserID()),
                    new SimpleCondition("UserView.UserID", Operator.IsNull)));
        }

        #endregion

        #region Factory Methods

        public static UserViewInfosList NewUserViewInfosList()
        {
            return new UserViewInfosList();
        }

        /// <summary>
        /// With a null condition, only the current-user filter from UpdateCondition applies.
        /// </summary>
        public static UserViewInfosList GetUserViewInfosList()
        {
            return GetUserViewInfosList(null);
        }

        public static UserViewInfosList GetUserViewInfosList(Condition searchCondition)
        {
            UpdateCondition(ref searchCondition);
            return Session.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(UserViewInfosList))) as UserViewInfosList;
        }

        public static System.IAsyncResult BeginGetViewInfosList(Condition condition, System.AsyncCallback completed, object state)
        {
            // Like GetUserViewInfosList, this path adds the current-user filter to the caller's
            // condition.
            UpdateCondition(ref condition);
            return Session.Instance().BeginGetList(new DefaultCriteria(condition, typeof(UserViewInfosList)), completed, state);
        }

        public static UserViewInfosList EndGetViewInfosList(IAsyncResult ar)
        {
            // The current-user filter was already added in BeginGetViewInfosList, so nothing is
            // added here.
            return Session.Instance().EndGetList(ar) as UserViewInfosList;            
        }

        #endregion
        #region Common Select
        protected override FieldCollection GetSelectFields()
        {
            return UserViewInfo.GetSelectProperties();
        }

        protected override UserViewInfo PopulateObject(Csla.Data.SafeDataReader reader)
        {
            return UserViewInfo.GetUserViewInfo(reader);
        }

        protected override UserViewInfosList GetNewList()
        {
            return NewUserViewInfosList();
        }

        protected override string GetFetchContext()
        {
            return "UserView";
        }

        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // An "Added" event goes through AddViaChannel, which skips duplicates and keeps
            // name order.
            if (e.Name == "Added")
                AddViaChannel((UserViewInfo)e.Value);
            else if (e.Name == "Deleted" && Contains((UserViewInfo)e.Value))
                Remove((UserViewInfo)e.Value);
        }

        /// <summary>
        /// Skips items already present. Otherwise it inserts before the first item whose name sorts
        /// after the new one, or at the end if none does: with names Alpha and Gamma, Beta goes in
        /// at index 1.
        /// </summary>
        private void AddViaChannel(UserViewInfo viewInfo)
        {
            if (!Contains(viewInfo))
            {
                int insertAt = -1;
                for (int i = 0; i < Count; ++i)
                {
                    UserViewInfo c = this[i];
                    if (viewInfo.Name.CompareTo(c.Name) < 0)
                    {
                        insertAt = i;
                        break;
                    }
                }
                Insert(insertAt == -1 ? Count : insertAt, viewInfo);
            }
        }
        #endregion
    }

    #endregion
}
