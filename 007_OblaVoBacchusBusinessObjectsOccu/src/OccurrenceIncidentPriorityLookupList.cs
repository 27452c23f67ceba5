/*
 * Provides a read-only lookup of incident priorities for reference fields, secured by the priority
 * view-lite command. Rows come from the select-priorities procedure and are turned into read-only
 * items. A priority added directly (quick-added) from the lookup is converted the same way. The
 * list registers for and subscribes to priority events.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [Subscribe("OccurrenceIncidentPriority")]
    [Register("___ALL_EVENTS___")]
    [ReferenceList(typeof(OccurrenceIncidentPriority), SecurableCommandID.OccurrenceIncidentPriorityViewLite, FieldDataSubType.OccurrenceIncidentPriority)]
    public class OccurrenceIncidentPriorityLookupList : BacchusLookupListBase<OccurrenceIncidentPriorityLookupList, ROOccurrenceIncidentPriority, OccurrenceIncidentPriority>
    {
        #region Constructors

        /// <summary>
        /// Construction registers this list for all events and subscribes it to priority events.
        /// </summary>
        private OccurrenceIncidentPriorityLookupList()
        {
            base.RegisterAndSubscribe();
        }
        #endregion

        #region Factory Methods

        public static OccurrenceIncidentPriorityLookupList NewOccurrenceIncidentPriorityLookupList()
        {
            return new OccurrenceIncidentPriorityLookupList();
        }

        /// <summary>
        /// Without a condition, default criteria are used; the overload below wraps a condition in
        /// dynamic criteria. Both routes go through the session.
        /// </summary>
        public static OccurrenceIncidentPriorityLookupList GetOccurrenceIncidentPriorityLookupList()
        {
            return (OccurrenceIncidentPriorityLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentPriorityLookupList)));
        }

        public static OccurrenceIncidentPriorityLookupList GetOccurrenceIncidentPriorityLookupList(Condition condition)
        {
            return (OccurrenceIncidentPriorityLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentPriorityLookupList)));
        }
        #endregion

        #region Methods

        /// <summary>
        /// A flat lookup with no parent/child nesting.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Returns FieldsetCollection containing only those fields that are required to populate the ROeBacchusBases in the list.
        /// </summary>
        /// <returns>FieldsetCollection containing only the fields that are used to populate the list.</returns>
        protected override FieldCollection GetSelectFields()
        {
            return ROOccurrenceIncidentPriority.GetSelectProperties();
        }

        /// <summary>
        /// The textBased flag is passed through unchanged to the read-only factory.
        /// </summary>
        protected override ROOccurrenceIncidentPriority PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROOccurrenceIncidentPriority.GetROOccurrenceIncidentPriority(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "OccurrenceIncidentPriority"; }
        }

        /// <summary>
        /// Stored procedure used to load the rows.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentPrioritys"; }
        }

        /// <summary>
        /// Converts a quick-added editable priority into its read-only form so it can appear in
        /// this lookup.
        /// </summary>
        protected override ROOccurrenceIncidentPriority NewROFromRootObject(OccurrenceIncidentPriority quickAddedObject)
        {
            return ROOccurrenceIncidentPriority.NewROOccurrenceIncidentPriority(quickAddedObject);
        }

        #endregion
    }
}
