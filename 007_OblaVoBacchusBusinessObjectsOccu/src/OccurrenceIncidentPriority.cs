/*
 * Defines incident priority items as managed-list entries. They are created through factories,
 * loaded either through the session by ID or row by row from a reader, and checked against the
 * priority securable type under the company module.
 */
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using Csla;
using Csla.Data;
using OblaVo.QueryBuilder;
using System;
using OblaVo.Filters.Conditions;
using Operator = OblaVo.Filters.Conditions.Operator;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class OccurrenceIncidentPriority : ManagedListItemBase<OccurrenceIncidentPriority>
    {
        #region Constructors

        /// <summary>
        /// Every path, including reader loads, starts with a fresh NewID. For reader loads, Fetch
        /// is then responsible for replacing it.
        /// </summary>
        private OccurrenceIncidentPriority() : base(false) { SetID(NewID); }

        #endregion

        #region Factory Methods

        public static OccurrenceIncidentPriority NewOccurrenceIncidentPriority()
        {
            return new OccurrenceIncidentPriority();
        }

        /// <summary>
        /// The session result is cast with as, so a result of any other type comes back as null.
        /// </summary>
        public static OccurrenceIncidentPriority GetOccurrenceIncidentPriority(int id)
        {
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentPriority))) as OccurrenceIncidentPriority;
        }

        /// <summary>
        /// Used by the list to build one item per reader row; false is passed as Fetch's second
        /// argument.
        /// </summary>
        internal static OccurrenceIncidentPriority GetOccurrenceIncidentPriority(SafeDataReader reader)
        {
            OccurrenceIncidentPriority retValue = new OccurrenceIncidentPriority();
            retValue.Fetch(reader, false);

            return retValue;
        }

        /// <summary>
        /// The select fields are keyed by this class's type name.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties(typeof(OccurrenceIncidentPriority).Name, false);
        }
        #endregion

        /// <summary>
        /// Priorities form a flat list; no item has a parent priority.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        #region Security

        /// <summary>
        /// Gets the securable command id.
        /// </summary>
        /// <value>The securable command id.</value>
        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.OccurrenceIncidentPriority; }
        }

        /// <summary>
        /// Priorities belong to the company module.
        /// </summary>
        protected override ModuleKey Module
        {
            get { return ModuleKey.Company; }
        }

        /// <summary>
        /// Determines the intance level security that should be applied to the object
        /// </summary>
        protected override void ApplySecurity()
        {
            // Every instance is viewable; no instance-specific permissions are loaded.
            mCanView = true;
        }
        #endregion
    }
}
