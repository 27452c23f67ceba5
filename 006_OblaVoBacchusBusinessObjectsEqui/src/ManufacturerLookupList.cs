/*
 * A read-only lookup collection of ROManufacturer entries. Every factory method subscribes the
 * list to the Manufacturer channel. Fetching uses the SelectManufacturers stored procedure name
 * and ROManufacturer's select fields, and each row becomes an ROManufacturer. When a Manufacturer
 * is quick-added, NewROFromRootObject turns it into a read-only entry; any other object gives
 * null. The list reports itself as non-hierarchical.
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
    public class ManufacturerLookupList : BacchusLookupCollectionBase
    {

        private ManufacturerLookupList() { }

        /// <summary>
        /// Hides the base indexer; an entry that is not an ROManufacturer comes back as null.
        /// </summary>
        public new ROManufacturer this[int index]
        {
            get
            {
                return this.List[index] as ROManufacturer;
            }
        }

        #region Factory Methods

        /// <summary>
        /// Creates an empty list without fetching.
        /// </summary>
        public static ManufacturerLookupList NewManufacturerLookupList()
        {
            ManufacturerLookupList list = new ManufacturerLookupList();
            list.RegisterToChannel(typeof(Manufacturer).Name);
            return list;
        }

        public static ManufacturerLookupList GetManufacturerLookupList()
        {
             // Loads every manufacturer with default criteria that carry no search condition.
             ManufacturerLookupList list = Session2.Instance().GetList(
                 new DefaultCriteria(typeof(ManufacturerLookupList))) as ManufacturerLookupList;
             
             list.RegisterToChannel(typeof(Manufacturer).Name);

             return list;
        }

        /// <summary>
        /// Wraps the caller's condition in DynamicCriteria, so only matching manufacturers are
        /// loaded.
        /// </summary>
        public static ManufacturerLookupList GetManufacturerLookupList(Condition searchCondition)
        {

            ManufacturerLookupList list = Session2.Instance().GetList(
                new DynamicCriteria(
                    searchCondition,
                    typeof(ManufacturerLookupList))) as ManufacturerLookupList;

            list.RegisterToChannel(typeof(Manufacturer).Name);

            return list;

        }

        #endregion

        #region Overrides

        protected override FieldCollection GetSelectFields()
        {
            return ROManufacturer.GetSelectProperties();
        }


        /// <summary>
        /// The textBased flag passes through unchanged, so the row is read either by column name or
        /// by position.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROManufacturer.GetROManufacturer(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return typeof(Manufacturer).Name; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectManufacturers"; }
        }

        /// <summary>
        /// Always false, so the list is treated as flat.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only a Manufacturer is converted; any other quick-added object yields null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            if (quickAddedObject is Manufacturer)
                return ROManufacturer.NewROManufacturer(quickAddedObject as Manufacturer);
            else
                return null;
        }
        #endregion

    }
}
