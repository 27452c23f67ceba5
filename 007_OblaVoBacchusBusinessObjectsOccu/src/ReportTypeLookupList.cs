/*
 * Keeps a read-only, non-hierarchical lookup list of ROReportType items for ReportType records,
 * loaded through Session with either default or condition-based criteria. OnChannelNotification
 * keeps cached items in step with published association events: it finds the affected item with
 * ItemByID and updates its form, number sequence or template link in place, so the list does not
 * have to be reloaded. Most base-class hooks pass work to ROReportType's static members, and the
 * "SelectReportTypes" procedure name and "ReportType" context feed the base fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using OblaVo.ActiveObjects; // Subscribe
using OblaVo.Bacchus.BusinessObjects.CommonTypes; // FieldDataSubType
using OblaVo.Bacchus.BusinessObjects.Core; // BacchusLookupListBase
using OblaVo.Bacchus.BusinessObjects.Attributes; // ReferenceList
using OblaVo.Bacchus.BusinessObjects.Security; // PermissionSet
using OblaVo.Bacchus.Core.Components; // Session
using OblaVo.Filters.Conditions; // Condition, SimpleCondition
using OblaVo.QueryBuilder; // FieldCollection
using OblaVo.Observer; // IPublisher
using OblaVo.Bacchus.BusinessObjects.Occurrences.NumberSequences;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// The Subscribe and Register attributes pair with the constructor's RegisterAndSubscribe call,
	/// which feeds the channel events handled in OnChannelNotification.
	/// </summary>
	[Serializable]
	[ReferenceList(typeof(ReportType), Bacchus.Security.Common.SecurableCommandID.ReportSetUp, FieldDataSubType.Typed)]
	[Subscribe(typeof(ReportType))]
	[Register(Observer.Constants.CAllEvents)]
	public class ReportTypeLookupList : BacchusLookupListBase<ReportTypeLookupList, ROReportType, ReportType>
	{
		#region Factory Methods

		/// <summary>
		/// The constructor is private, so every instance, including those built by CreateNewList,
		/// is made here and runs RegisterAndSubscribe.
		/// </summary>
		private ReportTypeLookupList() { RegisterAndSubscribe(); }

		public static ReportTypeLookupList NewReportTypeLookupList()
		{
			return new ReportTypeLookupList();
		}

		public static ReportTypeLookupList GetReportTypeLookupList()
		{
			return (ReportTypeLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(ReportTypeLookupList)));
		}

        /// <summary>
        /// The condition is wrapped in DynamicCriteria and resolved by Session; the unconditioned
        /// overload uses DefaultCriteria instead.
        /// </summary>
        public static ReportTypeLookupList GetReportTypeLookupList(Condition condition)
        {
            return (ReportTypeLookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(ReportTypeLookupList)));
        }


        /// <summary>
        /// The report type must be visible, and its form must be set, active and not archived. It
        /// must also either have no job role, or have a job role held by person ID -3. Sorting by
        /// Name is done in memory after the fetch, and the result is a plain list rather than a
        /// ReportTypeLookupList.
        /// </summary>
        public static IList GetActiveReportTypesFilteredByJobRole()
        {
            return GetReportTypeLookupList(new SimpleCondition("ReportType.IsVisible", Operator.Condition_True)
                & new SimpleCondition("ReportType.ReportFormID", Operator.IsNotNull)
                & new SimpleCondition("ReportType.ReportFormID.IsActive", Operator.Condition_True)
                & new SimpleCondition("ReportType.ReportFormID.Archived", Operator.Condition_False)
                & ( new SimpleCondition("ReportType.ReportTypeJobRole.JobRoleID", Operator.IsNull) 
                    | new SimpleCondition("ReportType.ReportTypeJobRole.JobRole.PersonJobRole.PersonID", "=", -3)))
                    .OrderBy(p => p.Name).ToList(); 
        }

        /// <summary>
        /// Paged results go to listPaged, not to a return value; state is passed through for the
        /// caller's use.
        /// </summary>
        public static void PageList(OblaVo.Filters.Conditions.Condition condition, ListPagedCallback listPaged,
            object state)
        {
            Session.Instance().PageList(
                new DynamicCriteria(condition, typeof(ReportTypeLookupList)), listPaged, state);
        }


		#endregion

        /// <summary>
        /// Every event, handled or not, still reaches the base handler after the switch.
        /// </summary>
        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            switch (e.Name)
            {
                // Both form events share one path; only the parent ID passed to UpdateForm
                // differs.
                case ChannelEventConstants.AssociatedToForm:
                case ChannelEventConstants.DisassociatedFromForm:
                    ROReportType item = null;
                    int id = -1;
                    int parentID = -1;
                    bool isActive = false;
                    bool isArchived = false;

                    // The payload may be an assignment record or a full ReportType. If it is
                    // neither, id stays -1 and the lookup runs with -1.
                    if (e.Value is ReportFormAssignedType)
                    {
                        ReportFormAssignedType type = (ReportFormAssignedType)e.Value;
                        id = type.ID;
                        parentID = type.ParentID;
                        isActive = type.ReportFormIsActive;
                        isArchived = type.ReportFormIsArchived;
                    }
                    else if (e.Value is ReportType)
                    {
                        ReportType type = (ReportType)e.Value;
                        id = type.ID;
                        parentID = type.ReportFormID;
                        isActive = type.ReportFormIsActive;
                        isArchived = type.ReportFormIsArchived;
                    }

                    item = ItemByID(id);

                    if (item != null)
                    {
                        // Association passes the new form ID and disassociation passes -1. For
                        // example, ID 5 with ParentID 12 gives UpdateForm(12, ...) on association
                        // and UpdateForm(-1, ...) on removal, and the active and archived flags
                        // are passed either way.
                        item.UpdateForm(e.Name == ChannelEventConstants.AssociatedToForm ? parentID : -1, isActive, isArchived);
                    }

                    break;

                case ChannelEventConstants.AssociatedToOccNoSequence:
                case ChannelEventConstants.DisassociatedFromOccNoSequence:
                    // This is a direct cast, so these events expect an
                    // OccurrenceNumberSequenceReportType payload.
                    OccurrenceNumberSequenceReportType occurrenceSequenceType = (OccurrenceNumberSequenceReportType)e.Value;
                    ROReportType occurrenceSequenceItem = ItemByID(occurrenceSequenceType.ID);

                    if (occurrenceSequenceItem != null)
                    {
                        // The sequence link becomes ParentID on association and -1 on
                        // disassociation; items not in the list are skipped.
                        occurrenceSequenceItem.UpdateOccurrenceNumberSequence(e.Name == ChannelEventConstants.AssociatedToOccNoSequence ? occurrenceSequenceType.ParentID : -1);
                    }

                    break;

                case ChannelEventConstants.AssociatedToIncNoSequence:
                case ChannelEventConstants.DisassociatedFromIncNoSequence:
                    // This is a direct cast, so incident sequence events expect an
                    // OccurrenceIncidentNumberSequenceReportType payload.
                    OccurrenceIncidentNumberSequenceReportType incidentSequenceType = (OccurrenceIncidentNumberSequenceReportType)e.Value;
                    ROReportType incidentSequenceItem = ItemByID(incidentSequenceType.ID);

                    if (incidentSequenceItem != null)
                    {
                        incidentSequenceItem.UpdateIncidentNumberSequence(e.Name == ChannelEventConstants.AssociatedToIncNoSequence ? incidentSequenceType.ParentID : -1);
                    }

                    break;

				case ChannelEventConstants.AssociatedToTemplate:
				case ChannelEventConstants.DisassociatedFromTemplate:
					ROReportType templateItem = null;
					int templateReportTypeID = -1;
					int templateID = -1;

					// An assignment record supplies ParentID as the template, while a ReportType
					// supplies its IncidentTemplateID. Any other payload leaves both IDs at -1.
					if (e.Value is OccurrenceIncidentTemplateAssignedType)
					{
						OccurrenceIncidentTemplateAssignedType type = (OccurrenceIncidentTemplateAssignedType)e.Value;
						templateReportTypeID = type.ID;
						templateID = type.ParentID;
					}
					else if (e.Value is ReportType)
					{
						ReportType type = (ReportType)e.Value;
						templateReportTypeID = type.ID;
						templateID = type.IncidentTemplateID;
					}

					templateItem = ItemByID(templateReportTypeID);

					if (templateItem != null)
                    {
						// Disassociation clears the template link by passing -1.
						templateItem.UpdateIncidentTemplate(e.Name == ChannelEventConstants.AssociatedToTemplate ? templateID : -1);
                    }

					break;

                // The sender here is the changed ReportForm itself. Every item linked to it gets
                // that form's Archived flag, and its form ID and active flag are kept.
                case ChannelEventConstants.ArchiveFormChanged:
                    foreach (ROReportType reportType in this)
                    {
                        if (reportType.ReportFormID == ((ReportForm)sender).ID)
                        {
                            reportType.UpdateForm(reportType.ReportFormID, reportType.ReportFormIsActive, ((ReportForm)sender).Archived);
                        }
                    }
                    break;
            }

            base.OnChannelNotification(sender, channelName, e);
        }

        #region BacchusLookupListBase implementation

        /// <summary>
        /// Returning false marks the list as flat, with no parent/child levels.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        protected override FieldCollection GetSelectFields()
        {
            return ROReportType.GetSelectProperties();
        }

        /// <summary>
        /// Turning each row into an item is left entirely to ROReportType; textBased is forwarded
        /// unchanged.
        /// </summary>
        protected override ROReportType PopulateROObject(Csla.Data.SafeDataReader reader, bool textBased)
        {
            return ROReportType.GetROReportType(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "ReportType"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectReportTypes"; }
        }

        /// <summary>
        /// An item added through quick add is converted to its read-only form before it joins the
        /// list.
        /// </summary>
        protected override ROReportType NewROFromRootObject(ReportType quickAddedObject)
        {
            return ROReportType.NewROReportType(quickAddedObject);
        }

        /// <summary>
        /// This goes through the factory, so lists made by the base class are registered and
        /// subscribed like any other.
        /// </summary>
        protected override ReportTypeLookupList CreateNewList()
        {
            return NewReportTypeLookupList();
        }

        #endregion
    }
}
