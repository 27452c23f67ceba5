/*
 * Read-only reference item for incident stage types, made from a reader row or from an editable
 * IncidentStageType. It passes false both to its base constructor and to GetSelectProperties,
 * where ROCustomerReference, ROFaultCategory and ROIncidentSourceType pass true, and both its
 * DBAlias and its selection name are IncidentStageType.
 */
using System;
using CSLA;
using CSLA.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Filters;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class ROIncidentStageType : ReferenceItem
    {
        #region Constructor - Factory Methods

        protected ROIncidentStageType()
            : base(false)
        { }
        
        private ROIncidentStageType(ROIncidentStageType fromItem)
            : base(fromItem)
        { }

        private ROIncidentStageType(IncidentStageType fromItem)
            : base(fromItem)
        { }
        #endregion

        #region Query Optimisation Select Code

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("IncidentStageType", false);
        }

        #endregion
        #region Factory / Creator Methods

        internal static ROIncidentStageType GetROIncidentStageType(SafeDataReader reader, bool textBased)
        {
            ROIncidentStageType temp = new ROIncidentStageType();
            // Fills the new instance from the reader's current row, passing textBased through
            // unchanged.
            temp.Fetch(reader, textBased);
            return temp;
        }

        internal static ROIncidentStageType NewROIncidentStageType(IncidentStageType stageType)
        {
            return new ROIncidentStageType(stageType);
        }

        #endregion

        protected override string DBAlias
        {
            get { return "IncidentStageType"; }
        }
    }
}
