/*
 * Maps CopyHolder rows. Each row links a Person to a RevisionSummary and records when that person
 * was notified and when they acknowledged. HasAcknowledged and IsNotified are derived from whether
 * the matching date is set, so clearing a date also clears its flag.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("CopyHolder")]
    public class CopyHolderSummary : DocumentBaseObject
    {
        public CopyHolderSummary(Session session) : base(session) { }

        /// <summary>
        /// Declared ahead of the other fields, but it backs AcknowledgedDateTime below, which is
        /// stored in the AcknowledgedDate column.
        /// </summary>
        private DateTime? _fAcknowledgedDateTime;
        private RevisionSummary fRevision;
        [Persistent("RevisionID")]
        [Association("CopyHolderSummaryReferencesRevisionSummary")]
        public RevisionSummary Revision
        {
            get { return fRevision; }
            set { SetPropertyValue<RevisionSummary>("Revision", ref fRevision, value); }
        }

        private Person _fPerson;
        /// <summary>
        /// ExplicitLoading(2) has XPO load the referenced Person, to the given depth, together with
        /// the copy holder rather than on first access.
        /// </summary>
        [ExplicitLoading(2)]
        [Persistent("PersonID")]
        [Association("CopyHolderSummaryReferencesPerson")]
        public Person Person { get { return _fPerson; } set { SetPropertyValue<Person>("Person", ref _fPerson, value); } }

        [Persistent("AcknowledgedDate")]
        public Nullable<DateTime> AcknowledgedDateTime { get { return _fAcknowledgedDateTime; } set { SetPropertyValue<Nullable<DateTime>>("AcknowledgedDateTime", ref _fAcknowledgedDateTime, value); } }

        private Nullable<DateTime> _fNotifiedDateTime;
        [Persistent("NotifiedDate")]
        public Nullable<DateTime> NotifiedDateTime { get { return _fNotifiedDateTime; } set { SetPropertyValue<Nullable<DateTime>>("NotifiedDateTime", ref _fNotifiedDateTime, value); } }

        /// <summary>
        /// Iif(IsNull(...), false, true) yields true exactly when AcknowledgedDateTime has a value;
        /// IsNotified applies the same rule to NotifiedDateTime.
        /// </summary>
        [PersistentAlias("Iif(IsNull(AcknowledgedDateTime), false, true)")]
        public bool HasAcknowledged { get { return (bool)EvaluateAlias("HasAcknowledged"); } }

        [PersistentAlias("Iif(IsNull(NotifiedDateTime), false, true)")]
        public bool IsNotified { get { return (bool)EvaluateAlias("IsNotified"); } }
    }
}
