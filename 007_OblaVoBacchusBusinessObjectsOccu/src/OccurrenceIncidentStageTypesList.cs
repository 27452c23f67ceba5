/*
 * Provides the editable, hierarchical list of incident stage types under the Incidents module.
 * Whole lists come through the session with an optional filter condition. Each row becomes an
 * OccurrenceIncidentStageType through its reader factory, using the select fields that type
 * declares, so the column order always matches what its Fetch expects. DoFetchChildren narrows a
 * fetch to one level of the tree by filtering on the parent ID path, with -1 meaning the top
 * level.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Description of OccurrenceIncidentStageTypesList.
    /// </summary>
    [Serializable]
    [Subscribe("OccurrenceIncidentStageType")]
    [Register("___ALL_EVENTS___")]
    [List("Incident Stage Type", typeof(OccurrenceIncidentStageType), ModuleKey.Incidents, true)]
    public class OccurrenceIncidentStageTypesList : ManagedListBase<OccurrenceIncidentStageTypesList, OccurrenceIncidentStageType>
	{
        private OccurrenceIncidentStageTypesList()
        {
            RegisterAndSubscribe();
        }

        #region Factory Methods

        public static OccurrenceIncidentStageTypesList NewOccurrenceIncidentStageTypesList()
        {
            return new OccurrenceIncidentStageTypesList();
        }

        public static OccurrenceIncidentStageTypesList GetOccurrenceIncidentStageTypesList()
        {
            // A null condition asks for the whole list with no filter.
            return GetOccurrenceIncidentStageTypesList(null);
        }

        public static OccurrenceIncidentStageTypesList GetOccurrenceIncidentStageTypesList(Condition searchCondition)
        {
            return (OccurrenceIncidentStageTypesList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentStageTypesList)));
        }

        public override OccurrenceIncidentStageType AddNewItem()
        {
            // Returns a fresh item but does not add it, so the caller decides whether it joins the
            // list.
            return OccurrenceIncidentStageType.NewOccurrenceIncidentStageType();
        }

        #endregion

        protected override FieldCollection GetSelectFields()
        {
            return OccurrenceIncidentStageType.GetSelectProperties();
        }

        protected override OccurrenceIncidentStageType PopulateObject(Csla.Data.SafeDataReader reader)
        {
            // Uses the reader factory, which reads the display-options column by position.
            return OccurrenceIncidentStageType.GetOccurrenceIncidentStageType(reader);
        }

        protected override OccurrenceIncidentStageTypesList GetNewList()
        {
            return NewOccurrenceIncidentStageTypesList();
        }

        protected override string GetFetchContext()
        {
            return typeof(OccurrenceIncidentStageType).Name;
        }

        protected override IList<OccurrenceIncidentStageType> DoFetchChildren(IReferenceItem parentItem)
        {
            // The children of an item are the rows whose parent ID equals that item's ID.
            return GetOccurrenceIncidentStageTypesList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override OccurrenceIncidentStageTypesList DoFetchChildren(int parentID)
        {
            // -1 stands for the root level: top-level stage types have no parent, so the filter
            // tests for null rather than equality. Any other value, such as 12, returns the direct
            // children of item 12.
            if (parentID == -1)
            {
                return GetOccurrenceIncidentStageTypesList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetOccurrenceIncidentStageTypesList(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }
    }
}
