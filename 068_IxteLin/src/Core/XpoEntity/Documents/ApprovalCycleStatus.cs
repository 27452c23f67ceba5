/*
 * A lookup of approval cycle statuses stored in the zApprovalCycleStatus table. Each status has a
 * name, a creation date, a visibility flag and the inverse collection of the cycles that point at
 * it. ApprovalItem.CanRespond compares this object's ID against 2, so the numbering of rows here
 * decides when approval items open.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("zApprovalCycleStatus")]
    public class ApprovalCycleStatus: DocumentBaseObject 
    {
        public ApprovalCycleStatus(Session session) : base(session) { }
        int fCreatedByPersonID;
        /// <summary>
        /// Keeps the creator as a plain indexed integer rather than a Person reference, so no
        /// object is loaded for it.
        /// </summary>
        [Indexed(Name = "Person")]
        public int CreatedByPersonID {
            get { return fCreatedByPersonID; }
            set { SetPropertyValue("CreatedByPersonID", ref fCreatedByPersonID, value); }
        }
        string fName;
        [Size(200)]
        public string Name {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }
        DateTime? fDateCreated;
        public DateTime? DateCreated {
            get { return fDateCreated; }
            set { SetPropertyValue("DateCreated", ref fDateCreated, value); }
        }
        [PersistentAlias("DateCreated")]
        public DateTime? DateTimeCreated {
            get { return (DateTime?)EvaluateAlias("DateTimeCreated"); }
        }
        bool fIsVisible;
        public bool IsVisible {
            get { return fIsVisible; }
            set { SetPropertyValue("IsVisible", ref fIsVisible, value); }
        }
        [Association("ApprovalCycleReferenceszApprovalCycleStatus", typeof(ApprovalCycle))]
        public XPCollection<ApprovalCycle> ApprovalCycles {
            get { return GetCollection<ApprovalCycle>("ApprovalCycles"); }
        }
    }
}
