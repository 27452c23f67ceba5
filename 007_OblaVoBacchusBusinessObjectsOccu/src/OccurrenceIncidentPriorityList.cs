/*
 * Maintains the list of incident priorities. It registers and subscribes to priority events at
 * construction, and it loads items through the session using a filter condition. PopulateObject
 * builds each item with the priority's reader factory, and GetSelectFields supplies the columns.
 * The child fetch overloads filter on the parent-ID path: either a given parent or, for -1, a null
 * parent.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using Operator = OblaVo.Filters.Conditions.Operator;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [ActiveObjects.Subscribe("OccurrenceIncidentPriority")]
    [Register("___ALL_EVENTS___")]
    [List("Incident Priority", typeof(OccurrenceIncidentPriority), ModuleKey.Company, true)]
    public class OccurrenceIncidentPriorityList : ManagedListBase<OccurrenceIncidentPriorityList, OccurrenceIncidentPriority>
    {
        #region Constructors

        /// <summary>
        /// Each instance subscribes to priority events as it is constructed, including instances
        /// built by GetNewList.
        /// </summary>
        private OccurrenceIncidentPriorityList()
        {
            base.RegisterAndSubscribe();
        }
        #endregion

        #region Factory Methods

        public static OccurrenceIncidentPriorityList NewOccurrenceIncidentPriorityList()
        {
            return new OccurrenceIncidentPriorityList();
        }

        public static OccurrenceIncidentPriorityList GetOccurrenceIncidentPriorityList()
        {
            // A null condition is passed on, so no filter is applied and all priorities are
            // loaded.
            return GetOccurrenceIncidentPriorityList(null);
        }

        public static OccurrenceIncidentPriorityList GetOccurrenceIncidentPriorityList(Condition searchCondition)
        {
            return (OccurrenceIncidentPriorityList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentPriorityList)));
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Returns a new unsaved priority; this method does not add it to the list.
        /// </summary>
        public override OccurrenceIncidentPriority AddNewItem()
        {
            return OccurrenceIncidentPriority.NewOccurrenceIncidentPriority();
        }

        protected override FieldCollection GetSelectFields()
        {
            return OccurrenceIncidentPriority.GetSelectProperties();
        }

        /// <summary>
        /// Called for each reader row during a fetch.
        /// </summary>
        protected override OccurrenceIncidentPriority PopulateObject(SafeDataReader reader)
        {
            return OccurrenceIncidentPriority.GetOccurrenceIncidentPriority(reader);
        }

        /// <summary>
        /// Supplies an empty list of this type to base-class code that builds new lists.
        /// </summary>
        protected override OccurrenceIncidentPriorityList GetNewList()
        {
            return NewOccurrenceIncidentPriorityList();
        }

        /// <summary>
        /// Same context name as the lookup list's FetchContext.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "OccurrenceIncidentPriority";
        }

        #endregion

        /// <summary>
        /// Matches items whose parent-ID path equals the given item's ID.
        /// </summary>
        protected override IList<OccurrenceIncidentPriority> DoFetchChildren(IReferenceItem parentItem)
        {
            return GetOccurrenceIncidentPriorityList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }
        protected override OccurrenceIncidentPriorityList DoFetchChildren(int parentID)
        {
            // A parentID of -1 is read as "no parent" and tests for a null parent ID. Example:
            // DoFetchChildren(-1) returns top-level priorities, while DoFetchChildren(5) returns
            // those whose parent ID equals 5.
            if (parentID == -1)
            {
                // Return any occurrenceIncidentPrioritys with null parent IDs
                return GetOccurrenceIncidentPriorityList(new SimpleCondition(GetParentIDPath(), Operator.Null));
            }

            // Return any occurrenceIncidentPrioritys with the specified parent IDs
            return GetOccurrenceIncidentPriorityList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
    }
}
