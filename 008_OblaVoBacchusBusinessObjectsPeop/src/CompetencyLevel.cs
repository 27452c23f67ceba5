/*
 * Managed list item for one competency level, created only through static factories because both
 * constructors are private. A new level gets a session-issued ID. An existing one is loaded either
 * through the session or directly through the DataPortal, and list loaders use the reader overload
 * to fill a level from the current row. The two overrides tie the type to its security object type
 * and its module.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Competency Level node
    /// </summary>
    [Serializable]
    public class CompetencyLevel : ManagedListItemBase
    {
        private CompetencyLevel() : base(false) {}

        private CompetencyLevel(int id) : base(id, false) {}

        #region Factory Methods

        public static CompetencyLevel NewCompetencyLevel()
        {
            return new CompetencyLevel(Session2.NewID);
        }

        public static CompetencyLevel GetCompetencyLevel(int id)
        {
            // SessionCallRequired decides the path, and both paths pass the same DefaultCriteria
            // and cast the result with as.
            return BacchusBusinessBase.SessionCallRequired
                ? Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CompetencyLevel))) as CompetencyLevel
                : DataPortal.Fetch(new DefaultCriteria(id, typeof(CompetencyLevel))) as CompetencyLevel;
        }

        internal static CompetencyLevel GetCompetencyLevel(SafeDataReader reader)
        {
            var nodeType = new CompetencyLevel();
            nodeType.Fetch(reader, false);
            return nodeType;
        }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties(typeof (CompetencyLevel).Name, false);
        }

        #endregion

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.CompetencyLevel; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Menu; }
        }
    }
}
