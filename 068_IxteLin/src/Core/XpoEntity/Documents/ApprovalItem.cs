/*
 * One approver's entry within an approval cycle: whom it notified and when, who responded, with
 * what response and when, and its position in the workflow order. The reference fields are stored.
 * The *Name and *ID properties are alias expressions over them, giving null or -1 when the
 * reference is empty, so callers can read them without null checks. CanRespond combines the parent
 * cycle's status and current level with WorkflowOrder, and it feeds ApprovalCycle.CanRespond.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class ApprovalItem: DocumentBaseObject
    {
        public ApprovalItem(Session session) : base(session) {}
        Person fNotifiedPerson;
        Person fRespondedByPerson;
        ApprovalResponse fResponse;
        DateTime? fResponseDateTime;
        DateTime? fNotifyDateTime;

        /// <summary>
        /// False while the cycle's status ID is below 2. Otherwise it is true for every item whose
        /// order has been reached; for example, with CurrentApprovalLevel 2, items ordered 1 and 2
        /// return true and an item ordered 3 returns false.
        /// </summary>
        [PersistentAlias("Iif(ApprovalCycle.Status.ID < 2, false,  WorkflowOrder <= ApprovalCycle.CurrentApprovalLevel)")]
        public bool CanRespond
        {
            get { return (bool)EvaluateAlias("CanRespond"); }
        }
        int _fWorkflowOrder;
        /// <summary>
        /// Compared against ApprovalCycle.CurrentApprovalLevel in CanRespond: lower orders open
        /// earlier, and items with equal orders open together.
        /// </summary>
        public int WorkflowOrder {
            get { return _fWorkflowOrder; }
            set { SetPropertyValue("WorkflowOrder", ref _fWorkflowOrder, value); }
        }

        ApprovalCycle _fApprovalCycle;
        [Persistent("ApprovalCycleID"), Association("ApprovalItemReferencesApprovalCycle")]
        public ApprovalCycle ApprovalCycle {
            get { return _fApprovalCycle; }
            set { SetPropertyValue("ApprovalCycle", ref _fApprovalCycle, value); }
        }
        [Persistent("NotifiedPersonID"), ExplicitLoading(3)]
        public Person NotifiedPerson {
            get { return fNotifiedPerson; }
            set { SetPropertyValue("NotifiedPerson", ref fNotifiedPerson, value); }
        }
        [PersistentAlias("Iif(NotifiedPerson is null, null, NotifiedPerson.FullName)")]
        public string NotifiedPersonName {
            get { return (string)EvaluateAlias("NotifiedPersonName"); }
        }
        /// <summary>
        /// Returns -1 when no person is notified; the cast to int relies on the Iif never yielding
        /// null.
        /// </summary>
        [PersistentAlias("Iif(NotifiedPerson is null, -1, NotifiedPerson.ID)")]
        public int NotifiedPersonID {
            get { return (int)EvaluateAlias("NotifiedPersonID"); }
        }
        [Persistent("RespondedByPersonID"), ExplicitLoading(3)]
        public Person RespondedByPerson {
            get { return fRespondedByPerson; }
            set { SetPropertyValue("RespondedByPerson", ref fRespondedByPerson, value); }
        }
        [PersistentAlias("Iif(RespondedByPerson is null, null, RespondedByPerson.FullName)")]
        public string RespondedByPersonName {
            get { return (string)EvaluateAlias("RespondedByPersonName"); }
        }
        [PersistentAlias("Iif(RespondedByPerson is null, -1, RespondedByPerson.ID)")]
        public int RespondedByPersonID {
            get { return (int)EvaluateAlias("RespondedByPersonID"); }
        }
        [Persistent("ResponseID"), Association("ApprovalItemReferenceszApprovalResponse"), ExplicitLoading(3)]
        public ApprovalResponse Response {
            get { return fResponse; }
            set { SetPropertyValue("Response", ref fResponse, value); }
        }
        [PersistentAlias("Iif(Response is null, -1, Response.ID)")]
        public int ResponseID {
            get { return (int)EvaluateAlias("ResponseID"); }
        }
        [PersistentAlias("Iif(Response is null, null, Response.Name)")]
        public string ResponseName {
            get { return (string)EvaluateAlias("ResponseName"); }
        }
        /// <summary>
        /// Stored in the ResponseDate column; the ResponseDate property below is the string that
        /// SmartDate produces from this value.
        /// </summary>
        [Persistent("ResponseDate")]
        public DateTime? ResponseDateTime {
            get { return fResponseDateTime; }
            set { SetPropertyValue("ResponseDateTime", ref fResponseDateTime, value); }
        }
        [PersistentAlias("SmartDate(ResponseDateTime)")]
        public string ResponseDate {
            get { return (string)EvaluateAlias("ResponseDate"); }
        }
        [Persistent("NotifyDate")]
        public DateTime? NotifyDateTime {
            get { return fNotifyDateTime; }
            set { SetPropertyValue("NotifyDateTime", ref fNotifyDateTime, value); }
        }
    }
}
