/*
 * Stores one titled note attached to an ApprovalCycle, with its text, creation time and author.
 * Its ApprovalCycle reference is the single side of the cycle's ApprovalCycleNotes collection.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class ApprovalCycleNote : DocumentBaseObject
    {
        public ApprovalCycleNote(Session session) : base(session)
		{
		}

        ApprovalCycle fApprovalCycle;
        string fNoteSubject;
        string fNoteText;
        DateTime? fDateCreated;
        Person fCreatedByPerson;

        
        /// <summary>
        /// Stored in column ApprovalCycleID and kept out of the report field list; the association
        /// name matches ApprovalCycle.ApprovalCycleNotes.
        /// </summary>
        [ReportBrowsable(false)]
        [Association("ApprovalCycleNoteReferencesApprovalCycle")]
        [Persistent("ApprovalCycleID")]
        public ApprovalCycle ApprovalCycle
        {
            get { return fApprovalCycle; }
            set { SetPropertyValue<ApprovalCycle>("ApprovalCycle", ref fApprovalCycle, value); }
        }

        [Size(200)]
        public string NoteSubject
        {
            get { return fNoteSubject; }
            set { SetPropertyValue<string>("NoteSubject", ref fNoteSubject, value); }
        }

        /// <summary>
        /// Unlimited size lets NoteText hold text longer than the 200-character limit on
        /// NoteSubject.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string NoteText
        {
            get { return fNoteText; }
            set { SetPropertyValue<string>("NoteText", ref fNoteText, value); }
        }

        [ReportDateTimeAsString]
        public DateTime? DateCreated
        {
            get { return fDateCreated; }
            set { SetPropertyValue<DateTime?>("DateCreated", ref fDateCreated, value); }
        }

        /// <summary>
        /// Criteria alias of DateCreated: it returns the same value but can be used in filters and
        /// sorting.
        /// </summary>
        [PersistentAlias("DateCreated")]
        public DateTime? DateTimeCreated
        {
            get { return (DateTime?)EvaluateAlias("DateTimeCreated"); }
        }

        [Persistent("CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get { return fCreatedByPerson; }
            set { SetPropertyValue<Person>("CreatedByPerson", ref fCreatedByPerson, value); }
        }

        /// <summary>
        /// Gives null when no creator is set, rather than dereferencing a missing reference;
        /// otherwise it gives the creator's FullName.
        /// </summary>
        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }
    }
}
