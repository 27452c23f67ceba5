/*
 * Represents an incident status as a managed list item, created with an ID from Session2.NewID or
 * loaded through Session2 by ID or from a reader row. The security overrides tie it to the
 * IncidentStatus securable object type and the BM module. CanDelete refuses deletion for any
 * status whose ID matches a value of SystemIncidentStatus, so those statuses always stay.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using System.Security.Principal;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using CSLA.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentStatus : ManagedListItemBase
    {
        #region Factory Methods

        /// <summary>
        /// Private constructor of the IncidentStatus
        /// </summary>
        private IncidentStatus() : base(false) { /* Require use of factory method */ }

        /// <summary>
        /// Only the base constructor receives the ID here; NewIncidentStatus passes Session2.NewID.
        /// </summary>
        private IncidentStatus(int ID)
            : base(ID, false)
        {

        }

        public static IncidentStatus NewIncidentStatus()
        {
            return new IncidentStatus(Session2.NewID);
        }

        public static IncidentStatus GetIncidentStatus(int id)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(IncidentStatus))) as IncidentStatus;
        }

        internal static IncidentStatus GetIncidentStatus(SafeDataReader reader)
        {
            IncidentStatus status = new IncidentStatus();
            // Fetch fills the ID and values from the reader's current row;
            // IncidentStatusList.PopulateObject builds each list item this way.
            status.Fetch(reader, false);
            return status;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The type name selects the field set; IncidentStatusList.GetSelectFields returns this
            // same collection.
            return ManagedListItemBase.GetSelectProperties(typeof(IncidentStatus).Name, false);
        }
        #endregion

        #region Security

        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return OblaVo.Bacchus.Security.Common.SecurableObjectType.IncidentStatus; }
        }
        /// <summary>
        /// Returns the module associated with the security
        /// </summary>
        protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
        {
            get
            {
                return OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.BM;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Each SystemIncidentStatus value is read as an int and compared with this status's ID;
        /// any match gives false. Example: a status whose ID equals the numeric value of any
        /// SystemIncidentStatus member cannot be deleted; every other ID can.
        /// </summary>
        public override bool CanDelete()
        {
            //Cannot delete one of the system Statuses
            foreach (int incidentStatusID in Enum.GetValues(typeof(SystemIncidentStatus)))
            {
                if (incidentStatusID == ID)
                    return false;
            }
            return true;
        }

        #endregion
    }

}
