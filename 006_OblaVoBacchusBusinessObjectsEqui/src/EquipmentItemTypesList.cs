/*
 * Holds an editable list of EquipmentItemType objects arranged by parent, on top of
 * ManagedListBase. The public factories and GetNewList all register the list under the
 * EquipmentItemType name, which matches GetFetchContext. Loads go through Session2 with a
 * DefaultCriteria that carries an optional condition. The base class takes the fields from
 * GetSelectFields and builds rows with PopulateObject. Children of a node are fetched by turning
 * the parent into a condition on GetParentIDPath and calling the conditional factory again.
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
    /// 	Business class representing a hierarchy of equipment item types that supports
    /// 	drag and drop to quickly relocate nodes.
    /// </summary>
    [Serializable()]
    public class EquipmentItemTypesList : ManagedListBase
    {
        #region Constructors

        private EquipmentItemTypesList()
        {
            /* Force use of factory methods */
        }
        #endregion

        #region Properties

        public EquipmentItemType this[int index]
        {
            // An element that is not an EquipmentItemType reads as null.
            get { return List[index] as EquipmentItemType; }
        }
        #endregion

        #region Methods

        public void Add(EquipmentItemType itemType)
        {
            base.Add(itemType);
        }

        public void Remove(EquipmentItemType itemType)
        {
            base.Remove(itemType);
        }

        public bool Contains(EquipmentItemType item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Factory Methods

        public static EquipmentItemTypesList NewEquipmentItemTypesList()
        {
            var list = new EquipmentItemTypesList();
            list.RegisterToChannel(typeof(EquipmentItemType).Name);
            return list;
        }

        /// <summary>
        /// Returns all item types
        /// </summary>
        /// <returns>Collection of item types</returns>
        public static EquipmentItemTypesList GetEquipmentItemTypesList()
        {
            // Passes a null condition, which goes into the DefaultCriteria unchanged.
            return GetEquipmentItemTypesList(null);
        }

        public static EquipmentItemTypesList GetEquipmentItemTypesList(Condition searchCondition)
        {
            // GetList must return an EquipmentItemTypesList, or the as-cast gives null before
            // RegisterToChannel is called on it.
            EquipmentItemTypesList list = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(EquipmentItemTypesList))) as EquipmentItemTypesList;
            list.RegisterToChannel(typeof(EquipmentItemType).Name);
            return list;
        }
        #endregion

        public override ManagedListItemBase AddNew()
        {
            // The new type is returned but is not added to this list by this method.
            return EquipmentItemType.NewEquipmentItemType();
        }

        #region Base Overrides

        protected override FieldCollection GetSelectFields()
        {
            return EquipmentItemType.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return EquipmentItemType.GetEquipmentItemType(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewEquipmentItemTypesList();
        }

        protected override string GetFetchContext()
        {
            return typeof(EquipmentItemType).Name;
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Matches rows whose parent ID equals parentItem.ID, so parentItem must not be null.
            return GetEquipmentItemTypesList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // For example, parentID 5 gives ParentIDPath = 5, while -1 switches to an IS NULL test
            // on the same path.
            if (parentID == -1)
            {
                //fetch all items (most likely in grid) where parent is null
                return GetEquipmentItemTypesList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetEquipmentItemTypesList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
        #endregion
    }
}
