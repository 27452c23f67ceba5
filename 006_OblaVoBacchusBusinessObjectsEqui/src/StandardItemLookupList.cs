/*
 * A read-only lookup collection of ROStandardItem entries, built the same way as
 * ManufacturerLookupList. Every factory method subscribes the list to the StandardItem channel.
 * Fetching uses the SelectStandardItems stored procedure name and ROStandardItem's select fields,
 * and each row becomes an ROStandardItem. Unlike the manufacturer lookup, it does not override
 * IsHierarchical, so it keeps whatever the base class reports.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable()]
    public class StandardItemLookupList : BacchusLookupCollectionBase
    {

        private StandardItemLookupList() { }

        /// <summary>
        /// Hides the base indexer; an entry that is not an ROStandardItem comes back as null.
        /// </summary>
        public new ROStandardItem this[int index]
        {
            get
            {
                return this.List[index] as ROStandardItem;
            }
        }

        #region Factory Methods

        /// <summary>
        /// Creates an empty list without fetching.
        /// </summary>
        public static StandardItemLookupList NewStandardItemLookupList()
        {
            StandardItemLookupList list = new StandardItemLookupList();
            list.RegisterToChannel(typeof(StandardItem).Name);
            return list;
        }

        public static StandardItemLookupList GetStandardItemLookupList()
        {
             // Loads every standard item with default criteria that carry no search condition.
             StandardItemLookupList list = Session2.Instance().GetList(
                 new DefaultCriteria(typeof(StandardItemLookupList))) as StandardItemLookupList;
             
             list.RegisterToChannel(typeof(StandardItem).Name);

             return list;
        }

        /// <summary>
        /// Wraps the caller's condition in DynamicCriteria, so only matching standard items are
        /// loaded.
        /// </summary>
        public static StandardItemLookupList GetStandardItemLookupList(Condition searchCondition)
        {

            StandardItemLookupList list = Session2.Instance().GetList(
                new DynamicCriteria(
                    searchCondition,
                    typeof(StandardItemLookupList))) as StandardItemLookupList;

            list.RegisterToChannel(typeof(StandardItem).Name);

            return list;

        }

        #endregion

        #region Overrides

        protected override FieldCollection GetSelectFields()
        {
            return ROStandardItem.GetSelectProperties();
        }


        /// <summary>
        /// The textBased flag passes through unchanged, so the row is read either by column name or
        /// by position.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROStandardItem.GetROStandardItem(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return typeof(StandardItem).Name; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectStandardItems"; }
        }

        /// <summary>
        /// Only a StandardItem is converted; any other quick-added object yields null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            if (quickAddedObject is StandardItem)
                return ROStandardItem.NewROStandardItem(quickAddedObject as StandardItem);
            else
                return null;
        }
        #endregion

    }
}
