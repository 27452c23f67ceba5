/*
 * Manufacturer is an editable managed-list item in the equipment module. It can be created with a
 * new session ID, or loaded by ID through the session, by path through the data portal, or from a
 * data reader row. Its security object type is fixed to Manufacturer and its module to Equipment.
 * It passes false as the base constructor and select-field flag, where StandardItem passes true.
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
    public class Manufacturer : ManagedListItemBase
    {
        #region Constructors

        private Manufacturer(int id)
            : base(id, false)
        {
        }


        private Manufacturer()
            : base(false)
        {
        }

        #endregion

        #region Factory Methods

        public static Manufacturer NewManufacturer()
        {
            // Takes its ID from Session2.NewID.
            return new Manufacturer(Session2.NewID);
        }

        public static Manufacturer GetManufacturer(int id)
        {
            return Session2.Instance().GetObject(
                new DefaultCriteria(id, typeof(Manufacturer))) as Manufacturer;

        }

        /// <summary>
        /// Unlike the ID overload, this goes straight to DataPortal.Fetch with path criteria
        /// instead of through the session.
        /// </summary>
        public static Manufacturer GetManufacturer(string path)
        {

           return DataPortal.Fetch(
                new PathCriteria(path, typeof(Manufacturer))) as Manufacturer;

        }

        /// <summary>
        /// Builds an item from the reader's current row with textBased false;
        /// ManufacturersList.PopulateObject uses this for each row.
        /// </summary>
        internal static Manufacturer GetManufacturer(SafeDataReader reader)
        {
            Manufacturer item = new Manufacturer();
            item.Fetch(reader, false);
            return item;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The false flag matches what ROManufacturer passes for the same type name.
            return GetSelectProperties(typeof(Manufacturer).Name, false);
        }

        #endregion

        #region Overrides

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.Manufacturer; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Equipment; }
        }
        #endregion


    }
}
