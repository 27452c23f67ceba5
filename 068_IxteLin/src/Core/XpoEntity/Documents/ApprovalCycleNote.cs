/*
 * A note attached to one approval cycle and persisted through XPO, with a subject of up to 200
 * characters, unlimited text, a creation time and the creating person. The ApprovalCycle reference
 * is the single end of the association whose collection side is ApprovalCycle.ApprovalCycleNotes,
 * so setting it places the note in that collection. CreatedDate and CreatedByPersonName are
 * read-only alias expressions computed from the stored fields.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    public class ApprovalCycleNote : DocumentBaseObject 
    {
        public ApprovalCycleNote (Session session) : base(session)
        {           
        }
        ApprovalCycle fApprovalCycle;
        [Persistent("ApprovalCycleID"), Association("ApprovalCycleNoteReferencesApprovalCycle")]
        public ApprovalCycle ApprovalCycle {
            get { return fApprovalCycle; }
            set { SetPropertyValue("ApprovalCycle", ref fApprovalCycle, value); }
        }
        string fNoteSubject;
        [Size(200)]
        public string NoteSubject {
            get { return fNoteSubject; }
            set { SetPropertyValue("NoteSubject", ref fNoteSubject, value); }
        }
        string fNoteText;
        [Size(SizeAttribute.Unlimited)]
        public string NoteText {
            get { return fNoteText; }
            set { SetPropertyValue("NoteText", ref fNoteText, value); }
        }
        [PersistentAlias("SmartDate(CreatedDateTime)")]
        public string CreatedDate {
            get { return (string)EvaluateAlias("CreatedDate"); }
        }
        DateTime? fCreatedDateTime;
        /// <summary>
        /// The property is named CreatedDateTime but is stored in the DateCreated column.
        /// </summary>
        [Persistent("DateCreated")]
        public DateTime? CreatedDateTime {
            get { return fCreatedDateTime; }
            set { SetPropertyValue("CreatedDateTime", ref fCreatedDateTime, value); }
        }
        Person fCreatedByPerson;
        [Persistent("CreatedByPersonID"), ExplicitLoading(3)]
        public Person CreatedByPerson {
            get { return fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref fCreatedByPerson, value); }
        }
        /// <summary>
        /// Yields null rather than failing when no creator person is set.
        /// </summary>
        [PersistentAlias("Iif(IsNull(CreatedByPerson), null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName {
            get { return (string)EvaluateAlias("CreatedByPersonName"); }
        }
    }
}
