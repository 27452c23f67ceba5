/*
 * Represents an incident stage type as a managed list item that is created, loaded and secured
 * through its base class. New instances take an ID from Session2.NewID, while stored ones come
 * back through Session2 by ID or are built from a reader row. The security overrides tie every
 * instance to the IncidentStageType securable object type and the BM module.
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
    public class IncidentStageType : OblaVo.Bacchus.BusinessObjects.Common.ManagedListItemBase
    {
        #region Factory Methods

        /// <summary>
        /// Private constructor of the IncidentStageType
        /// </summary>
        private IncidentStageType() : base(false) { /* Require use of factory method */ }

        private IncidentStageType(int ID)
            : base(ID, false)
        {
            // The ID reaches both the base constructor and SetID; NewIncidentStageType is the only
            // caller, passing Session2.NewID.
            SetID(ID);

        }

        public static IncidentStageType NewIncidentStageType()
        {
            return new IncidentStageType(Session2.NewID);
        }

        public static IncidentStageType GetIncidentStageType(int id)
        {
            // The criteria carry the ID and this type, so Session2 can route the fetch; the as
            // cast yields null if Session2 returns anything other than an IncidentStageType.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(IncidentStageType))) as IncidentStageType;
        }

        internal static IncidentStageType GetIncidentStageType(SafeDataReader reader)
        {
            IncidentStageType stageType = new IncidentStageType();
            // The parameterless constructor is used because Fetch fills the ID and values from the
            // reader's current row; IncidentStageTypeList.PopulateObject builds each list item
            // this way.
            stageType.Fetch(reader, false);
            return stageType;
        }

        public static FieldCollection GetSelectProperties()
        {
            // The type name selects which fields the base builds;
            // IncidentStageTypeList.GetSelectFields returns this same collection, so list queries
            // and Fetch use one field set.
            return ManagedListItemBase.GetSelectProperties(typeof(IncidentStageType).Name, false);
        }

        #endregion

        #region Security

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.IncidentStageType; }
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

    }

}
