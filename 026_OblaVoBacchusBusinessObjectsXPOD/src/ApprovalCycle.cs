/*
 * Persists one approval cycle for a revision: who started and created it, when it was submitted,
 * its status and the approval level it has reached, plus its notes and its per-person ApprovalItem
 * rows. Plain fields are stored through SetPropertyValue. StartDateTime, CreatedByPersonName,
 * Submitted and CanRespond are XPO criteria expressions that EvaluateAlias computes from the
 * stored fields, so they can also be named in filters and sorting. CurrentApprovalLevel and Status
 * feed each ApprovalItem's own CanRespond alias, which in turn feeds this cycle's CanRespond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ApprovalCycle : DocumentBaseObject
    {
        public ApprovalCycle(Session session) : base(session) { }

        int fCurrentApprovalLevel;
        Person fInitiatorPerson;
        Revision fRevision;
        DateTime? fStartDate;
        string fReasonForSubmission;
        Person fCreatedByPerson;
        string fRevisionReference;
        ApprovalCycleStatus fStatus;

        [Persistent("InitiatorPersonID")]
        public Person InitiatorPerson
        {
            get { return fInitiatorPerson; }
            set { SetPropertyValue<Person>("InitiatorPerson", ref fInitiatorPerson, value); }
        }

        [ReportBrowsable(false)]
        [Persistent("RevisionID")]
        [Association("ApprovalCycleReferencesRevision")]
        public Revision Revision
        {
            get { return fRevision; }
            set { SetPropertyValue<Revision>("Revision", ref fRevision, value); }
        }

        [PersistentAlias("StartDate")]
        public DateTime? StartDateTime
        {
            // Evaluates the alias instead of returning fStartDate, so it yields the same value as
            // StartDate but can also be used in criteria and sorting.
            get { return (DateTime?)EvaluateAlias("StartDateTime"); }            
        }

        [ReportDateTimeAsString]
        public DateTime? StartDate
        {
            get { return fStartDate; }
            set { SetPropertyValue<DateTime?>("StartDate", ref fStartDate, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string ReasonForSubmission
        {
            get { return fReasonForSubmission; }
            set { SetPropertyValue<string>("ReasonForSubmission", ref fReasonForSubmission, value); }
        }

        [Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get { return fCreatedByPerson; }
            set { SetPropertyValue<Person>("CreatedByPerson", ref fCreatedByPerson, value); }
        }

        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }

        [Size(200)]
        public string RevisionReference
        {
            get { return fRevisionReference; }
            set { SetPropertyValue<string>("RevisionReference", ref fRevisionReference, value); }
        }

        /// <summary>
        /// True exactly when StartDate has a value; clearing StartDate makes the cycle read as not
        /// submitted again.
        /// </summary>
        [PersistentAlias("Not IsNull(StartDate)")]
        public Boolean Submitted
        {
            get { return (Boolean)EvaluateAlias("Submitted"); }
        }

        [Persistent("StatusID")]
        [Association("ApprovalCycleReferenceszApprovalCycleStatus")]
        public ApprovalCycleStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue<ApprovalCycleStatus>("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Each ApprovalItem compares its WorkflowOrder with this value once Status.ID is 2 or
        /// more. For example, raising the level from 1 to 2 also makes the items with WorkflowOrder
        /// 2 respondable.
        /// </summary>
        public int CurrentApprovalLevel
        {
            get { return fCurrentApprovalLevel; }
            set { SetPropertyValue<int>("CurrentApprovalLevel", ref fCurrentApprovalLevel, value); }
        }

        /// <summary>
        /// True when at least one item meets three tests: its NotifiedPerson.ID matches
        /// GetCurrentUserID(), it has no Response yet, and it passes its own CanRespond test. For
        /// example, an unanswered item for that person at WorkflowOrder 3 does not count while
        /// CurrentApprovalLevel is 2.
        /// </summary>
        [PersistentAlias("ApprovalItems[NotifiedPerson.ID=GetCurrentUserID() AND IsNull(Response) AND CanRespond=true].Count() > 0")]
        public Boolean CanRespond
        {
            get { return (Boolean)EvaluateAlias("CanRespond"); }
        }


        /// <summary>
        /// Pairs with ApprovalCycleNote.ApprovalCycle through the same association name; both sides
        /// must keep that name for the link to hold.
        /// </summary>
        [Association("ApprovalCycleNoteReferencesApprovalCycle", typeof(ApprovalCycleNote))]
        public XPCollection<ApprovalCycleNote> ApprovalCycleNotes { get { return GetCollection<ApprovalCycleNote>("ApprovalCycleNotes"); } }
        
        /// <summary>
        /// Pairs with ApprovalItem.ApprovalCycle through the same association name; the CanRespond
        /// alias above also walks this collection by name.
        /// </summary>
        [Association("ApprovalItemReferencesApprovalCycle", typeof(ApprovalItem))]
        public XPCollection<ApprovalItem> ApprovalItems { get { return GetCollection<ApprovalItem>("ApprovalItems"); } }
        /// <summary>
        /// Returns the same ApprovalItems collection, typed as IEnumerable; Browsable(false) keeps
        /// it out of UI property lists.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<ApprovalItem> ApprovalItemsCollection
        {
            get
            {
                return this.ApprovalItems;
            }
        }
    }
}
