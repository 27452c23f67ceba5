/*
 * Maps rows of the ApprovalCycle table as a lighter entity tied to one RevisionSummary. A cycle
 * counts as submitted once StartDate has any value. RevisionSummary.SubmissionDateTime filters its
 * ApprovalCycles on that Submitted flag and takes the latest StartDate.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("ApprovalCycle")]
    public class ApprovalCycleSummary : DocumentBaseObject
    {
        public ApprovalCycleSummary(Session session) : base(session) { }

        private RevisionSummary fRevision;
        [Persistent("RevisionID"), Association("ApprovalCycleSummaryReferencesRevisionSummary")]
        public RevisionSummary Revision
        {
            get { return fRevision; }
            set { SetPropertyValue<RevisionSummary>("Revision", ref fRevision, value); }
        }

        private DateTime? fStartDate;
        public DateTime? StartDate { get { return fStartDate; } set { SetPropertyValue<DateTime?>("StartDate", ref fStartDate, value); } }

        [PersistentAlias("Not IsNull(StartDate)")]
        public bool Submitted { get { return (bool)EvaluateAlias("Submitted"); } }
    }
}
