/*
 * An editable change request severity entry built on ManagedListItemBase. A new entry takes a
 * fresh ID from Session2.NewID. An existing entry is either fetched through the session by ID or
 * built blank and filled from the current row of a data reader. Security checks use the settings
 * taxonomies object type under the BacchusSettings module.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for ChangeRequestSeverity.
	/// </summary>
	[Serializable()]
	public class ChangeRequestSeverity : ManagedListItemBase
	{
        #region Factory Methods
        /// <summary>
        /// Used only by the reader factory below, where Fetch supplies the ID and other values from
        /// the row.
        /// </summary>
        private ChangeRequestSeverity() 
            : base(false)
        {}
        private ChangeRequestSeverity(int ID) 
            : base(ID, false)
        {}
        
        public static ChangeRequestSeverity NewChangeRequestSeverity()
		{
            return new ChangeRequestSeverity(Session2.NewID);
		}

        public static ChangeRequestSeverity GetChangeRequestSeverity(int id)
        {
            // The as cast gives null if the session returns an object of another type.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(ChangeRequestSeverity))) as ChangeRequestSeverity;
        }

        public static ChangeRequestSeverity GetChangeRequestSeverity(SafeDataReader reader)
		{
            ChangeRequestSeverity returnValue = new ChangeRequestSeverity();
            // Reads the reader's current row into the blank instance; the caller positions the
            // reader.
            returnValue.Fetch(reader, false);
            return returnValue;
		}

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties(typeof(ChangeRequestSeverity).Name, false);
        }
        #endregion

        #region Overrides
        public override bool CanDelete()
        {
            // Each enum value is a reserved ID. If the enum held 1 and 2, entries with ID 1 or 2
            // could not be deleted and all others could. The cast to int[] needs the enum's
            // underlying type to be int.
            int[] values = (int[])Enum.GetValues(typeof(SystemChangeRequestSeverity));
            foreach (int idVal in values)
            {
                if (idVal == this.ID)
                    return false;
            }
            return true;
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.BacchusSettingsTaxonomies; }
        }
        protected override ModuleKey Module
        {
            get { return ModuleKey.BacchusSettings; }
        }
        #endregion
	}
}
