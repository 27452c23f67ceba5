/*
 * Holds a managed list of EquipmentItemLocation objects and connects it to the shared list
 * machinery of ManagedListBase. Each list from the public factories is registered with
 * RegisterToChannel under the EquipmentItemLocation type name. GetNewList goes through the same
 * factory, so lists the base class creates are registered too. Loading runs through Session2 with
 * a DefaultCriteria that names this list type. The base class then takes the field set from
 * GetSelectFields and builds each row with PopulateObject. Child lookups turn a parent into a
 * condition on GetParentIDPath and call the conditional factory again.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// 	Business class representing a managed collection of item locations.
    /// </summary>
    [Serializable()]
    public class EquipmentItemLocationsList : ManagedListBase
    {
        #region Constructors

        private EquipmentItemLocationsList()
        {
                /* Force use of factory methods */
        }
        #endregion

        #region Properties

        public EquipmentItemLocation this[int index]
        {
            // Uses an as-cast, so an element of another type reads as null instead of throwing.
            get { return base.List[index] as EquipmentItemLocation; }
        }
        #endregion

        #region Methods

        public void Add(EquipmentItemLocation itemLocation)
        {
            base.Add(itemLocation);
        }

        public void Remove(EquipmentItemLocation itemLocation)
        {
            base.Remove(itemLocation);
        }

        public bool Contains(EquipmentItemLocation item)
        {
            return base.Contains(item);
        }

        #endregion

        #region Factory Methods

        public static EquipmentItemLocationsList NewEquipmentItemLocationsList()
        {
            var list = new EquipmentItemLocationsList();
            // The channel name is the item type's name, the same string that GetFetchContext
            // returns.
            list.RegisterToChannel(typeof(EquipmentItemLocation).Name);
            return list;
        }

        /// <summary>
        /// Returns all item locations
        /// </summary>
        /// <returns>Collection of item locations</returns>
        public static EquipmentItemLocationsList GetEquipmentItemLocationsList()
        {
            return GetEquipmentItemLocationsList(null);
        }

        public static EquipmentItemLocationsList GetEquipmentItemLocationsList(Condition searchCondition)
        {
            // GetList must return an EquipmentItemLocationsList here, because the as-cast gives
            // null otherwise and RegisterToChannel then runs on null. A null searchCondition goes
            // into the criteria unchanged.
            var list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(EquipmentItemLocationsList))) as EquipmentItemLocationsList;
            list.RegisterToChannel(typeof(EquipmentItemLocation).Name);
            return list;
        }

        #endregion

        public override ManagedListItemBase AddNew()
        {
            // Creates a fresh item through its factory but does not add it to this list.
            return EquipmentItemLocation.NewEquipmentItemLocation();
        }

        #region Base Overrides

        protected override FieldCollection GetSelectFields()
        {
            return EquipmentItemLocation.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return EquipmentItemLocation.GetEquipmentItemLocation(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewEquipmentItemLocationsList();
        }

        protected override string GetFetchContext()
        {
            return typeof(EquipmentItemLocation).Name;
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetEquipmentItemLocationsList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // -1 is the sentinel for top-level rows and becomes an IS NULL test. Any other value
            // becomes an equality test: for example, 12 gives ParentIDPath = 12.
            if (parentID == -1)
            {
                //fetch all items (most likely in grid) where parent is null
                return GetEquipmentItemLocationsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetEquipmentItemLocationsList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }

        #endregion
    }
}
