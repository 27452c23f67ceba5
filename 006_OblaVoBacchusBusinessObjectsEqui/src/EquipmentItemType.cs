/*
 * Defines an equipment item type as a managed list item, tied to the EquipmentItemType securable
 * object and the Equipment module. Instances come from four factories. A new one takes its ID from
 * Session2, and a load by ID goes through Session2. A load by path goes straight through
 * DataPortal.Fetch. A reader-based build is used by list classes when they populate rows.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable()]
    public class EquipmentItemType : ManagedListItemBase
    {
        #region Constructors

        private EquipmentItemType(int id)
            : base(id, true)
        {
            /* Force use of factory methods */
        }

        private EquipmentItemType()
            : base(true)
        {

        }

        #endregion

        #region Factory Methods

        public static EquipmentItemType NewEquipmentItemType()
        {
            return new EquipmentItemType(Session2.NewID);
        }

        public static EquipmentItemType GetEquipmentItemType(int id)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(EquipmentItemType))) as EquipmentItemType;
        }

        public static EquipmentItemType GetEquipmentItemType(string path)
        {
            // Calls DataPortal directly with a PathCriteria, instead of going through Session2 as
            // the ID overload does.
            return DataPortal.Fetch(new PathCriteria(path, typeof(EquipmentItemType))) as EquipmentItemType;
        }

        #endregion

        #region Base Overrides
        protected override SecurableObjectType ObjectType
        {
            get {
                return SecurableObjectType.EquipmentItemType;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.Equipment;
            }
        }

        #endregion

        #region GetSelectProperties

        internal static EquipmentItemType GetEquipmentItemType(SafeDataReader reader)
        {
            EquipmentItemType item = new EquipmentItemType();
            item.Fetch(reader, false);
            return item;
        }

        public static FieldCollection GetSelectProperties()
        {
            // Keyed by the same type-name string that EquipmentItemTypesList returns as its fetch
            // context.
            return ManagedListItemBase.GetSelectProperties(typeof(EquipmentItemType).Name, true);
        }

        #endregion	
    }
}
