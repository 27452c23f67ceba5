/*
 * Supplies a read-only lookup list of incident stage types, fetched through the session either
 * with default criteria or with a caller's filter condition. Rows come from the
 * SelectOccurrenceIncidentStageTypes procedure and become ROOccurrenceIncidentStageType items
 * built from that type's own select fields. The field list and the row reader therefore always
 * come from the same class. An editable stage type added elsewhere is turned into a read-only
 * entry by NewROFromRootObject.
 */
using System;
using Csla;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.ActiveObjects;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Description of OccurrenceIncidentStageTypeLookupList.
    /// </summary>
    [Serializable]
    [Subscribe("OccurrenceIncidentStageType")]
    [Register("___ALL_EVENTS___")]
    [ReferenceList(typeof(OccurrenceIncidentStageType), SecurableCommandID.ViewIncidentConfiguration, FieldDataSubType.None)]
    public class OccurrenceIncidentStageTypeLookupList : BacchusLookupListBase<OccurrenceIncidentStageTypeLookupList, ROOccurrenceIncidentStageType, OccurrenceIncidentStageType>
	{
        private OccurrenceIncidentStageTypeLookupList()
        {
            // Runs in the constructor so every instance, whether new or fetched, takes part in the
            // registrations named by the class attributes.
            RegisterAndSubscribe();
        }

        public static OccurrenceIncidentStageTypeLookupList NewOccurrenceIncidentStageTypeLookupList()
        {
            return new OccurrenceIncidentStageTypeLookupList();
        }

        public static OccurrenceIncidentStageTypeLookupList GetOccurrenceIncidentStageTypeLookupList()
        {
            // Returns null if the session returns another type, whereas the condition overload
            // below uses a direct cast, which throws instead.
            return Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentStageTypeLookupList))) as OccurrenceIncidentStageTypeLookupList;
        }

        public static OccurrenceIncidentStageTypeLookupList GetOccurrenceIncidentStageTypeLookupList(Condition condition)
        {
            // The caller's condition is wrapped in DynamicCriteria, so only matching stage types
            // are loaded.
            return (OccurrenceIncidentStageTypeLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentStageTypeLookupList)));
        }

        #region Base Methods

        protected override FieldCollection GetSelectFields()
        {
            return ROOccurrenceIncidentStageType.GetSelectProperties();
        }

        protected override ROOccurrenceIncidentStageType PopulateROObject(Csla.Data.SafeDataReader reader, bool textBased)
        {
            return ROOccurrenceIncidentStageType.GetROOccurrenceIncidentStageType(reader, textBased);
        }

        protected override string FetchContext
        {
            // The fetch context is the editable item type's name, not the list's own name.
            get { return typeof(OccurrenceIncidentStageType).Name; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentStageTypes"; }
        }

        protected override ROOccurrenceIncidentStageType NewROFromRootObject(OccurrenceIncidentStageType quickAddedObject)
        {
            // Converts a newly saved editable stage type into a read-only entry, so the lookup can
            // show it without a refetch.
            return ROOccurrenceIncidentStageType.NewROOccurrenceIncidentStageType(quickAddedObject);
        }

        #endregion
    }
}
