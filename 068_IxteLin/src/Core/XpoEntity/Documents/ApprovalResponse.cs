/*
 * XPO persistent approval response stored in table zApprovalResponse, with a creator, a name, an
 * optional creation time, a visibility flag and its linked approval items. Setters go through
 * SetPropertyValue so XPO tracks each change for saving.
 */
using System;
using DevExpress.Xpo;
namespace IxteLin.Core.XpoEntity.Documents
{
    /// <summary>
    /// Class to define an approval response.
    /// </summary>
    [Persistent("zApprovalResponse")]
    public class ApprovalResponse : DocumentBaseObject
    {
        public ApprovalResponse(Session session)
            : base(session)
        {
        }

        private Person fCreatedByPerson;
        [Persistent("CreatedByPersonID")]
        [DelayedAttribute]
        public Person CreatedByPerson
        {
            get
            {
                // Delayed loading fetches the Person only on first read; the string key must equal
                // the property name.
                return GetDelayedPropertyValue<Person>("CreatedByPerson");
            }
            set
            {
                SetDelayedPropertyValue("CreatedByPerson", value);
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
                SetPropertyValue("Name", ref fName, value);
            }
        }

        /// <summary>
        /// Null means no creation time; nothing here sets it automatically.
        /// </summary>
        private DateTime? fDateCreated;
        public DateTime? DateCreated
        {
            get { return fDateCreated; }
            set { SetPropertyValue("DateCreated", ref fDateCreated, value); }
        }

        private bool fIsVisible;
        public bool IsVisible
        {
            get { return fIsVisible; }
            set { SetPropertyValue("IsVisible", ref fIsVisible, value); }
        }

        /// <summary>
        /// XPO pairs this with the ApprovalItem end through the identical association name.
        /// </summary>
        [Association("ApprovalItemReferenceszApprovalResponse", typeof(ApprovalItem))]
        public XPCollection<ApprovalItem> ApprovalItems
        {
            get { return GetCollection<ApprovalItem>("ApprovalItems"); }
        }
    }
}
