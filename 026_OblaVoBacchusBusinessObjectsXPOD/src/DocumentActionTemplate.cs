using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// An action line of an approval template; the other side of ApprovalTemplate.DocumentActionTemplates.
    /// </summary>
    public class DocumentActionTemplate : DocumentBaseObject
    {
        public DocumentActionTemplate(Session session) : base(session) { }

        private ApprovalTemplate _fApprovalTemplate;
        [Association("DocumentActionTemplatesDocumentActionTemplate"), Persistent("ApprovalTemplateID")]
        public ApprovalTemplate ApprovalTemplate
        {
            get { return _fApprovalTemplate; }
            set { SetPropertyValue("ApprovalTemplate", ref _fApprovalTemplate, value); }
        }
    }
}
