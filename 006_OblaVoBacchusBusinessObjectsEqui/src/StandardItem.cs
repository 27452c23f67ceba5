/*
 * StandardItem is an editable managed-list item in the equipment module. It can be created with a
 * new session ID, or loaded by ID through the session or from a data reader row. Its security
 * object type is fixed to StandardItem and its module to Equipment. It passes true as the base
 * constructor and select-field flag, where Manufacturer passes false.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class StandardItem : ManagedListItemBase
    {
        #region Constructors

        private StandardItem(int id)
            : base(id, true)
        {
        }


        private StandardItem()
            : base(true)
        {
        }

        #endregion

        #region Factory Methods

        public static StandardItem NewStandardItem()
        {
            // Takes its ID from Session2.NewID.
            return new StandardItem(Session2.NewID);
        }

        public static StandardItem GetStandardItem(int id)
        {
            return Session2.Instance().GetObject(
                new DefaultCriteria(id, typeof(StandardItem))) as StandardItem;

        }

        /// <summary>
        /// Builds an item from the reader's current row with textBased false.
        /// </summary>
        internal static StandardItem GetStandardItem(SafeDataReader reader)
        {
            StandardItem item = new StandardItem();
            item.Fetch(reader, false);
            return item;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The true flag matches what ROStandardItem passes for the same type name.
            return GetSelectProperties(typeof(StandardItem).Name, true);
        }

        #endregion

        #region Overrides

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.StandardItem; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Equipment; }
        }
        #endregion


    }
}
