using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// An approver line of an approval template; the other side of ApprovalTemplate.ApproverTemplates.
    /// </summary>
    public class ApproverTemplate : DocumentBaseObject
    {
        public ApproverTemplate(Session session) : base(session) { }

        private ApprovalTemplate _fApprovalTemplate;
        [Association("ApproverTemplatesApproverTemplate"), Persistent("ApprovalTemplateID")]
        public ApprovalTemplate ApprovalTemplate
        {
            get { return _fApprovalTemplate; }
            set { SetPropertyValue("ApprovalTemplate", ref _fApprovalTemplate, value); }
        }
    }
}
