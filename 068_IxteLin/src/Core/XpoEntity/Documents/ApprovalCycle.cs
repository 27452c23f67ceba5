/*
 * An XPO persistent object for one approval round on a revision. It holds who started and who
 * created the round, when it was submitted, its status and its current approval level, and it owns
 * the notes and approval items bound to it through named associations. Stored fields are written
 * through SetPropertyValue so the session sees each change. The alias properties (submitted flag,
 * creator name, whether the current user can respond) are criteria expressions that XPO evaluates
 * in memory here and can also put into queries. CanRespond depends on each ApprovalItem's own
 * CanRespond alias, so Status and CurrentApprovalLevel decide which items are open.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class ApprovalCycle: DocumentBaseObject
    {
        public ApprovalCycle(Session session)
            : base(session)
        {
        }
        int fCurrentApprovalLevel;
        Person fInitiatorPerson;
        /// <summary>
        /// ExplicitLoading(2) asks XPO to fetch the referenced Person, two reference levels deep,
        /// in the same query as the cycle rather than one at a time.
        /// </summary>
        [Persistent("InitiatorPersonID"), ExplicitLoading(2)]
        public Person InitiatorPerson {
            get { return fInitiatorPerson; }
            set { SetPropertyValue("InitiatorPerson", ref fInitiatorPerson, value); }
        }
        Revision fRevision;
        /// <summary>
        /// The association name must match the one on the Revision side's collection, or XPO cannot
        /// pair the two ends.
        /// </summary>
        [Persistent("RevisionID"), Association("ApprovalCycleReferencesRevision")]
        public Revision Revision {
            get { return fRevision; }
            set { SetPropertyValue("Revision", ref fRevision, value); }
        }
        [PersistentAlias("StartDate")]
        public DateTime? StartDateTime {
            get { 
                return (DateTime?)EvaluateAlias("StartDateTime");
            }
        }
        DateTime? fStartDate;
        public DateTime? StartDate {
            get { return fStartDate; }
            set { SetPropertyValue("StartDate", ref fStartDate, value); }
        }
        string fReasonForSubmission;
        [Size(SizeAttribute.Unlimited)]
        public string ReasonForSubmission {
            get { return fReasonForSubmission; }
            set { SetPropertyValue("ReasonForSubmission", ref fReasonForSubmission, value); }
        }
        Person fCreatedByPerson;
        [Persistent("CreatedByPersonID"), ExplicitLoading(2)]
        public Person CreatedByPerson {
            get { return fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref fCreatedByPerson, value); }
        }
        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }
        string fRevisionReference;
        [Size(200)]
        public string RevisionReference {
            get { return fRevisionReference; }
            set { SetPropertyValue("RevisionReference", ref fRevisionReference, value); }
        }
        /// <summary>
        /// True as soon as StartDate holds any value; clearing StartDate makes the cycle count as
        /// not submitted again.
        /// </summary>
        [PersistentAlias("Not IsNull(StartDate)")]
        public bool Submitted {
            get { return (bool)EvaluateAlias("Submitted"); }
        }
        ApprovalCycleStatus fStatus;
        [Persistent("StatusID"), ExplicitLoading(2), Association("ApprovalCycleReferenceszApprovalCycleStatus")]
        public ApprovalCycleStatus Status {
            get { return fStatus; }
            set { SetPropertyValue("Status", ref fStatus, value); }
        }
        public int CurrentApprovalLevel {
            get { return fCurrentApprovalLevel; }
            set { SetPropertyValue("CurrentApprovalLevel", ref fCurrentApprovalLevel, value); }
        }
        /// <summary>
        /// True when at least one item meets three conditions: it is notified to the user whose ID
        /// GetCurrentUserID() returns, it has no Response yet, and it passes its own CanRespond
        /// check. For example, an item at WorkflowOrder 3 stays closed while CurrentApprovalLevel
        /// is 2.
        /// </summary>
        [PersistentAlias("ApprovalItems[NotifiedPerson.ID=GetCurrentUserID() AND IsNull(Response) AND CanRespond=true].Count() > 0")]
        public bool CanRespond {
            get { return (bool) EvaluateAlias("CanRespond"); }
        }
        [ExplicitLoading(2), Association("ApprovalCycleNoteReferencesApprovalCycle", typeof(ApprovalCycleNote))]
        public XPCollection<ApprovalCycleNote> ApprovalCycleNotes {
            get { return GetCollection<ApprovalCycleNote>("ApprovalCycleNotes"); }
        }
        [Association("ApprovalItemReferencesApprovalCycle", typeof(ApprovalItem)), ExplicitLoading(2)]
        public XPCollection<ApprovalItem> ApprovalItems {
            get { return GetCollection<ApprovalItem>("ApprovalItems"); }
        }
    }
}
