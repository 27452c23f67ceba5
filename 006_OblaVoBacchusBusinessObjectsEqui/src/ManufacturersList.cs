/*
 * An editable managed list of Manufacturer objects. The typed Add, Remove, Contains and indexer
 * pass through to the base collection. The factory methods fetch through the session, with or
 * without a search condition, and subscribe the list to the Manufacturer channel. The overrides
 * send fetching to Manufacturer's select fields and reader factory. Both DoFetchChildren overloads
 * ignore their parent argument and fetch the whole list again.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable()]
    public class ManufacturersList : ManagedListBase
    {

        private ManufacturersList() { }

        /// <summary>
        /// Hides the base indexer; an entry that is not a Manufacturer comes back as null.
        /// </summary>
        public new Manufacturer this[int index]
        {
            get
            {
                return this.List[index] as Manufacturer;
            }
        }

        #region Methods

        public void Add(Manufacturer manufacturer)
        {
            base.Add(manufacturer);
        }

        public void Remove(Manufacturer manufacturer)
        {
            base.Remove(manufacturer);
        }

        public bool Contains(Manufacturer manufacturer)
        {
            return base.Contains(manufacturer);
        }

        #endregion

        #region Factory Methods

        public static ManufacturersList NewManufacturersList()
        {
            ManufacturersList list = new ManufacturersList();
            list.RegisterToChannel(typeof(Manufacturer).Name);
            return list;
        }

        public static ManufacturersList GetManufacturersList()
        {
            // Passes a null condition, giving DefaultCriteria with no filter.
            return GetManufacturersList(null);
        }

        public static ManufacturersList GetManufacturersList(Condition searchCondition)
        {
            ManufacturersList list = Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(ManufacturersList))) as ManufacturersList;

            list.RegisterToChannel(typeof(Manufacturer).Name);

            return list;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a new Manufacturer with a fresh session ID but does not add it to this list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return Manufacturer.NewManufacturer();
        }

        protected override FieldCollection GetSelectFields()
        {
            return Manufacturer.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Manufacturer.GetManufacturer(reader);
        }

        /// <summary>
        /// Goes through NewManufacturersList, so the new list is already subscribed to the
        /// Manufacturer channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewManufacturersList();
        }

        protected override string GetFetchContext()
        {
            return typeof(Manufacturer).Name;
        }

        /// <summary>
        /// The parent item is not used; the result is a full manufacturer list fetched through the
        /// session.
        /// </summary>
        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetManufacturersList();
        }

        /// <summary>
        /// The parent ID is not used, as in the other overload.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            return GetManufacturersList();
        }

        #endregion
    }
}
