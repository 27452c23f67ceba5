/*
 * Describes one approval cycle status row, stored in the zApprovalCycleStatus table through XPO.
 * It holds a name, the creating person's numeric ID, a creation date and a visibility flag. Each
 * setter goes through SetPropertyValue so that XPO records the change and saves it when the owning
 * Session commits. ApprovalCycles is the reverse end of an association that ApprovalCycle declares
 * under the same name, and XPO loads it from the database when it is read.
 */
using System;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("zApprovalCycleStatus")]
    public class ApprovalCycleStatus : DocumentBaseObject
    {
        public ApprovalCycleStatus(Session session) : base(session) { }

        private int fCreatedByPersonID;
        /// <summary>
        /// Holds the creator as a plain integer ID rather than a Person reference, so XPO loads and
        /// checks no object for it. The column gets a database index named Person.
        /// </summary>
        [Indexed(Name = "Person")]
        public int CreatedByPersonID
        {
            get
            {
                return fCreatedByPersonID;
            }
            set
            {
                SetPropertyValue<int>("CreatedByPersonID", ref fCreatedByPersonID, value);
            }
        }

        private string fName;
        [Size(200)]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref fName, value);
            }
        }

        private DateTime? fDateCreated;
        [ReportDateTimeAsString()]
        public DateTime? DateCreated
        {
            get
            {
                return fDateCreated;
            }
            set
            {
                SetPropertyValue<DateTime?>("DateCreated", ref fDateCreated, value);
            }
        }

        /// <summary>
        /// Has no column of its own. Reading it evaluates the alias, so it always equals
        /// DateCreated, and criteria can use it too.
        /// </summary>
        [PersistentAlias("DateCreated")]
        public DateTime? DateTimeCreated
        {
            get
            {
                return (DateTime?)EvaluateAlias("DateTimeCreated");
            }
        }

        private bool fIsVisible;

        public bool IsVisible
        {
            get
            {
                return fIsVisible;
            }
            set
            {
                SetPropertyValue<bool>("IsVisible", ref fIsVisible, value);
            }
        }

        [ReportBrowsable(false)]
        [Association("ApprovalCycleReferenceszApprovalCycleStatus", typeof(ApprovalCycle))]
        public XPCollection<ApprovalCycle> ApprovalCycles
        {
            get
            {
                return GetCollection<ApprovalCycle>("ApprovalCycles");
            }
        }


    }
}
