/*
 * A lookup stored in table zCopyholderCopyType that holds a copy type's name. CopyHolders is the
 * many side of the association whose single side is CopyHolder.CopyType, and the two are paired by
 * the shared association name.
 */
namespace IxteLin.Core.XpoEntity.Documents
{
    using DevExpress.Xpo;

    [Persistent("zCopyholderCopyType")]
    public class CopyholderCopyType : DocumentBaseObject
    {
        private string fName;

        public CopyholderCopyType(Session session) : base(session) { }

        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        [Association("CopyHolderReferenceszCopyholderCopyType", typeof(CopyHolder))]
        public XPCollection<CopyHolder> CopyHolders
        {
            get { return GetCollection<CopyHolder>("CopyHolders"); }
        }
    }
}
