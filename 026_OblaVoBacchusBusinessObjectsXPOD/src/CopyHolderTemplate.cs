using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// A copy holder line of a copy holder list template; the other side of
    /// CopyholderCopyType.CopyHolderTemplates.
    /// </summary>
    public class CopyHolderTemplate : DocumentBaseObject
    {
        public CopyHolderTemplate(Session session) : base(session) { }

        private CopyholderCopyType _fCopyType;
        [Association("CopyHolderTemplateReferenceszCopyholderCopyType"), Persistent("CopyTypeID")]
        public CopyholderCopyType CopyType
        {
            get { return _fCopyType; }
            set { SetPropertyValue("CopyType", ref _fCopyType, value); }
        }
    }
}
