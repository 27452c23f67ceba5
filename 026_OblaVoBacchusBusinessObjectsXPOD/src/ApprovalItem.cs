/*
 * Records one person's place in an approval cycle: their workflow step and display order, who was
 * notified and when, and the response, responder, date and comment. CanRespond and ApprovalStatus
 * are criteria aliases computed from the parent cycle's Status and CurrentApprovalLevel and from
 * Response. They therefore change without any write to this row when the cycle advances.
 * ApprovalCycle.CanRespond filters these rows by NotifiedPerson, Response and CanRespond.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ApprovalItem : DocumentBaseObject
    {
        public ApprovalItem(Session session) : base(session)
        {

        }

        /// <summary>
        /// A Status ID below 2 makes every item non-respondable. Otherwise an item opens once its
        /// WorkflowOrder is reached: with CurrentApprovalLevel 2, WorkflowOrder 1 and 2 give true
        /// and 3 gives false. An answered item stays true here, so ApprovalStatus and
        /// ApprovalCycle.CanRespond test Response separately.
        /// </summary>
        [PersistentAlias("Iif(ApprovalCycle.Status.ID < 2, false,  WorkflowOrder <= ApprovalCycle.CurrentApprovalLevel)")]
        public bool CanRespond
        {
            get { return (bool)(EvaluateAlias("CanRespond")); }
        }

        /// <summary>
        /// Yields 2 once any Response is set; otherwise 1 when CanRespond is true and 0 when it is
        /// not. The getter casts these numbers straight to ApprovalStatus, so they must stay in
        /// line with that enum's values.
        /// </summary>
        [PersistentAlias("Iif(Response is null, Iif(CanRespond, 1, 0),  2)")]
        public ApprovalStatus ApprovalStatus
        {
            get { return (ApprovalStatus)(EvaluateAlias("ApprovalStatus")); }
        }

                
        int _fWorkflowOrder;
        /// <summary>
        /// Compared with ApprovalCycle.CurrentApprovalLevel in CanRespond; items with equal values
        /// become respondable at the same level.
        /// </summary>
        public int WorkflowOrder
        {
            get
            {
                return _fWorkflowOrder;
            }

            set
            {
                SetPropertyValue("WorkflowOrder", ref _fWorkflowOrder, value);
            }
        }

        int _fSortOrder;
        /// <summary>
        /// Stored separately from WorkflowOrder and not used by either alias in this class.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return _fSortOrder;
            }

            set
            {
                SetPropertyValue("SortOrder", ref _fSortOrder, value);
            }
        }

        ApprovalCycle _fApprovalCycle;
		/// <summary>
		/// Stored in column ApprovalCycleID; the association name must match
		/// ApprovalCycle.ApprovalItems.
		/// </summary>
		[ReportBrowsable(false)]  
        [Persistent("ApprovalCycleID")]
        [Association("ApprovalItemReferencesApprovalCycle")]
        public ApprovalCycle ApprovalCycle
        {
            get
            {
                return _fApprovalCycle;
            }

            set
            {
                SetPropertyValue("ApprovalCycle", ref _fApprovalCycle, value);
            }
        }

        Person fNotifiedPerson;
        [Persistent("NotifiedPersonID")]
        public Person NotifiedPerson
        {
            get { return fNotifiedPerson; }
            set { SetPropertyValue<Person>("NotifiedPerson", ref fNotifiedPerson, value); }
        }

        /// <summary>
        /// Null-guarded, so an item with no notified person gives null instead of failing.
        /// </summary>
        [PersistentAlias("Iif(NotifiedPerson is null, null, NotifiedPerson.FullName)")]
        public string NotifiedPersonName
        {
            get { return (string)EvaluateAlias("NotifiedPersonName"); }
        }

        Person fRespondedByPerson;
        [Persistent("RespondedByPersonID")]
        public Person RespondedByPerson
        {
            get { return fRespondedByPerson; }
            set { SetPropertyValue<Person>("RespondedByPerson", ref fRespondedByPerson, value); }
        }

        ApprovalResponse fResponse;
        /// <summary>
        /// Setting any Response switches ApprovalStatus to 2 and takes the item out of the count in
        /// ApprovalCycle.CanRespond.
        /// </summary>
        [Persistent("ResponseID")]
        [Association("ApprovalItemReferenceszApprovalResponse")]
        public ApprovalResponse Response
        {
            get { return fResponse; }
            set { SetPropertyValue<ApprovalResponse>("Response", ref fResponse, value); }
        }

        [PersistentAlias("Iif(Response is null, null, Response.Name)")]
        public string ResponseName
        {
            get { return (string)EvaluateAlias("ResponseName"); }
        }

        DateTime? fResponseDate;
        [ReportDateTimeAsString]
        public DateTime? ResponseDate
        {
            get { return fResponseDate; }
            set { SetPropertyValue<DateTime?>("ResponseDate", ref fResponseDate, value); }
        }

        /// <summary>
        /// This alias and NotifyDateTime below return the same values as ResponseDate and
        /// NotifyDate, but they can be used in criteria.
        /// </summary>
        [PersistentAlias("ResponseDate")]
        public DateTime? ResponseDateTime
        {
            get { return (DateTime?)EvaluateAlias("ResponseDateTime"); }
        }

        DateTime? fNotifyDate;
        [ReportDateTimeAsString]
        public DateTime? NotifyDate
        {
            get { return fNotifyDate; }
            set { SetPropertyValue<DateTime?>("NotifyDate", ref fNotifyDate, value); }
        }

        [PersistentAlias("NotifyDate")]
        public DateTime? NotifyDateTime
        {
            get { return (DateTime?)EvaluateAlias("NotifyDateTime"); }
        }

        string fComment;
        public string Comment
        {
            get { return fComment; }
            set { SetPropertyValue<string>("Comment", ref fComment, value); }
        }

    }
}
