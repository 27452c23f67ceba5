using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    /// <summary>
    /// Responsible to maintain Approval Template.
    /// </summary>
    public class ApprovalTemplate : DocumentBaseObject
    {
        public ApprovalTemplate(Session session)
            : base(session)
        {
        }

        private bool _fUseDraftApproved;
        public bool UseDraftApproved
        {
            get
            {
                return _fUseDraftApproved;
            }
            set
            {
                // The string must match the property name so XPO tracks the change and raises
                // notification.
                SetPropertyValue("UseDraftApproved", ref _fUseDraftApproved, value);
            }
        }

        /// <summary>
        /// List of Document types which uses this approval template.
        /// </summary>
        [Association("DocumentTypesyDocumentType", typeof(DocumentType))]
        public XPCollection<DocumentType> DocumentTypes
        {
            get { return GetCollection<DocumentType>("DocumentTypes"); }
        }
    }
}
