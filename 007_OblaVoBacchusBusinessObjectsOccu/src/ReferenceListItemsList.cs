using System;
using System.Collections.Generic;
using Csla;
using System.Data;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Reference-list items restricted to a single list type, taken from the fetch criteria.
    /// </summary>
    [Serializable]
    [OblaVo.ActiveObjects.Subscribe("ReferenceListItem")]
    [OblaVo.ActiveObjects.RegisterAttribute("___ALL_EVENTS___")]
    // When access this object, the data is assumed to be ReferenceListItem.
    public class ReferenceListItemsList : ManagedListBase<ReferenceListItemsList, ReferenceListItem>
    {
        /// <summary>
        /// Creats a new ReferenceListItemsList object.
        /// </summary>
        /// <returns>A new ReferenceListItemsList.</returns>
        private ReferenceListItemsList()
        {
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Set only during fetch from ListCriteria. It stays 0 for lists made with
        /// NewReferenceListItemsList.
        /// </summary>
        private int mListTypeID;
        public int ListTypeID
        {
            get { return mListTypeID; }
        }

        /// <summary>
        /// Creats a new ReferenceListItemsList object.
        /// </summary>
        /// <returns>A new ReferenceListItemsList.</returns>
        public static ReferenceListItemsList NewReferenceListItemsList()
        {

            return new ReferenceListItemsList();

        }

        /// <summary>
        /// Returns an ReferenceListItemsList object based on all loadable objects.
        /// </summary>
        /// <returns>A list of all loadable objects found.</returns>
        public static ReferenceListItemsList GetReferenceListItemsList(int listTypeID)
        {
            return GetReferenceListItemsList(null, listTypeID);
        }

        /// <summary>
        /// Returns an ReferenceListItemsList object based on the given condition.
        /// </summary>
        /// <returns>A list of all loadable objects found.</returns>
        public static ReferenceListItemsList GetReferenceListItemsList(OblaVo.Filters.Conditions.Condition searchCondition, int listTypeID)
        {
            return (ReferenceListItemsList)Session.Instance().GetList(new ListCriteria(searchCondition, listTypeID));
        }

        protected override void OnChannelNotification(OblaVo.Observer.IPublisher sender, string channelName, OblaVo.Observer.ObserverEventArgs e)
        {
            //Only list items of this list's type are passed on to the base
            if (!(e.Value is Core.ReferenceLists.ReferenceListItem))
                return;

            Core.ReferenceLists.ReferenceListItem rli = (Core.ReferenceLists.ReferenceListItem)e.Value;
            // Notifications for other list types are dropped, so unrelated items never join this
            // list.
            if (rli.ListTypeID != this.mListTypeID)
                return;

            base.OnChannelNotification(sender, channelName, e);
        }

        /// <summary>
        /// Called by DataPortal to retrieve a list of available
        /// ReferenceListItemsList objects.
        /// </summary>
        /// <param name="criteria">Search criteria.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is ListCriteria)
            {

                ListCriteria myCriteria = (ListCriteria)criteria;
                // Must be stored before the fetch so notifications and DoFetchChildren filter on
                // the same type.
                mListTypeID = myCriteria.ListTypeID;

                // The caller's condition, which may be null, is always ANDed with the list type.
                OblaVo.Filters.Conditions.Conjunction searchCondition = new OblaVo.Filters.Conditions.Conjunction(
                            myCriteria.SearchCondition, new OblaVo.Filters.Conditions.SimpleCondition("ReferenceListItem.ListTypeID", OblaVo.Filters.Conditions.Operator.Is, myCriteria.ListTypeID));
                string sql = SQLBuilder.BuildSql(this.GetFetchContext(), searchCondition, this.GetSelectFields());
                using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(CommandType.Text, sql, this.ConnectionID)))
                {
                    this.Fetch(reader);
                }

            }
            else
            {

                base.DataPortal_Fetch(criteria);

            }

        }

        /// <summary>
        /// Creates a new reference list item.
        /// </summary>
        /// <param name="listID">List ID.</param>
        public ReferenceListItem AddNewReferenceListItem(int listID)
        {
            return ReferenceListItem.NewReferenceListItem(listID);
        }

        /// <summary>
        /// Creates a new reference list item.
        /// </summary>
        public override ReferenceListItem AddNewItem()
        {
            return ReferenceListItem.NewReferenceListItem(false);
        }

        /// <summary>
        /// Gets the FieldCollection of all fields in this item.
        /// </summary>
        /// <returns>A FieldCollection.</returns>
        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ReferenceListItem.GetSelectProperties();
        }

        /// <summary>
        /// Populate a new ReferenceListItemsList object with the data from the given reader.
        /// </summary>
        /// <param name="reader">A SafeDataReader that contains the new ReferenceListItemsList data.</param>
        protected override ReferenceListItem PopulateObject(SafeDataReader reader)
        {
            return ReferenceListItem.GetReferenceListItem(reader);
        }

        /// <summary>
        /// Creats a new ReferenceListItemsList object.
        /// </summary>
        protected override ReferenceListItemsList GetNewList()
        {
            return ReferenceListItemsList.NewReferenceListItemsList();
        }

        protected override string GetFetchContext()
        {
            return "ReferenceListItem";
        }

        protected override IList<Core.ReferenceLists.ReferenceListItem> DoFetchChildren(IReferenceItem parentItem)
        {
            // Child queries keep this list's type, so the children stay in the same reference
            // list.
            return ReferenceListItemsList.GetReferenceListItemsList(new OblaVo.Filters.Conditions.SimpleCondition(this.GetParentIDPath(),
                "=", parentItem.ID), this.ListTypeID);
        }


        protected override ReferenceListItemsList DoFetchChildren(int parentID)
        {

            // -1 means top-level items: the parent ID is empty rather than equal to a value.
            if (parentID == -1)
            {
                return ReferenceListItemsList.GetReferenceListItemsList(
                    new OblaVo.Filters.Conditions.SimpleCondition(this.GetParentIDPath(), OblaVo.Filters.Conditions.Operator.IsEmpty), this.ListTypeID);
            }
            else
            {
                return ReferenceListItemsList.GetReferenceListItemsList(
                    new OblaVo.Filters.Conditions.SimpleCondition(this.GetParentIDPath(), "=", parentID), this.ListTypeID);
            }

        }

        /// <summary>
        /// Criteria that also carries the list type of the items to fetch.
        /// </summary>
        [Serializable]
        private class ListCriteria : DefaultCriteria
        {
            /// <summary>
            /// -1 is the default, but the constructor always overwrites it.
            /// </summary>
            private int mListTypeID = -1;
            public ListCriteria(OblaVo.Filters.Conditions.Condition condition, int listTypeID) : base(condition, typeof(ReferenceListItemsList))
            {
                mListTypeID = listTypeID;
            }

            public int ListTypeID
            {
                get { return mListTypeID; }
            }
        }
    }
}
