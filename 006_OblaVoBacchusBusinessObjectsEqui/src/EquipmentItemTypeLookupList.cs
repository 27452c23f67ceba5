/*
 * Provides a read-only lookup list of equipment item types that holds ROEquipmentItemType entries.
 * Loads go through Session2, using DefaultCriteria when unfiltered and DynamicCriteria when a
 * condition is given. Each row is built by ROEquipmentItemType, with the textBased flag passed
 * through. Every factory registers the list under the EquipmentItemType name, which is also what
 * FetchContext returns. NewROFromRootObject turns a quick-added EquipmentItemType into a lookup
 * entry.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// 	Business class representing a lookup collection of equipment item types.
    /// </summary>
    [Serializable()]
    public class EquipmentItemTypeLookupList : BacchusLookupCollectionBase
    {
        #region Constructors

        private EquipmentItemTypeLookupList()
        {
            // forces factory methods
        }
        #endregion

        #region Properties

        public new ROEquipmentItemType this[int index]
        {
            // Hides the base indexer so it returns ROEquipmentItemType. Elements of any other type
            // read as null.
            get { return List[index] as ROEquipmentItemType; }
        }
        #endregion

        #region Factory Methods

        public static EquipmentItemTypeLookupList NewEquipmentItemTypeLookupList()
        {
            EquipmentItemTypeLookupList list = new EquipmentItemTypeLookupList();
            // Registration uses the editable type's name, not the name of ROEquipmentItemType.
            list.RegisterToChannel(typeof(EquipmentItemType).Name);
            return list;
        }

        public static EquipmentItemTypeLookupList GetEquipmentItemTypeLookupList()
        {
            EquipmentItemTypeLookupList list = Session2.Instance().GetList(new DefaultCriteria(typeof(EquipmentItemTypeLookupList))) as EquipmentItemTypeLookupList;
            list.RegisterToChannel(typeof(EquipmentItemType).Name);
            return list;
        }

        public static EquipmentItemTypeLookupList GetEquipmentItemTypeLookupList(Condition searchCondition)
        {
            // The filtered overload uses DynamicCriteria, while the unfiltered one uses
            // DefaultCriteria with no condition.
            EquipmentItemTypeLookupList list = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(EquipmentItemTypeLookupList))) as EquipmentItemTypeLookupList;
            list.RegisterToChannel(typeof(EquipmentItemType).Name);
            return list;
        }
        #endregion

        #region Base Override

        protected override FieldCollection GetSelectFields()
        {
            return ROEquipmentItemType.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROEquipmentItemType.GetROEquipmentItemType(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return typeof(EquipmentItemType).Name; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectEquipmentItemTypes";}
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            // Only EquipmentItemType objects are turned into a read-only entry; any other object
            // yields null.
            if (quickAddedObject is EquipmentItemType)
            {
                return ROEquipmentItemType.NewROEquipmentItemType((EquipmentItemType)(quickAddedObject));
            }
            return null;
        }
        #endregion
    }
}
