/*
 * Maps the yDocumentType table as a tree of document types linked through ParentID and the
 * DocumentType-Children association. The tree is exposed through IXpoHierarchicalNode by explicit
 * members that forward to the typed Parent and Children.
 */
using System.Collections.Generic;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("yDocumentType")]
    public class DocumentType : XPLiteObject, IXpoHierarchicalNode
    {
        [Key(true)]
        public int ID { get; set; }

        [Association("DocumentType-Children")]
        [Persistent("ParentID")]
        public DocumentType Parent
        {
            get { return _Parent; }
            set { SetPropertyValue("Parent", ref _Parent, value); }
        }

        [Association("DocumentType-Children")]
        public XPCollection<DocumentType> Children { get { return GetCollection<DocumentType>("Children"); } }
        private DocumentType _Parent;

        public DocumentType(Session session)
            : base(session) { }

        #region IXpoHierarchicalNode Members

        IXpoHierarchicalNode IXpoHierarchicalNode.Parent { get { return this.Parent; } }
        /// <summary>
        /// The typed collection converts to IEnumerable&lt;IXpoHierarchicalNode&gt; because
        /// IEnumerable&lt;T&gt; is covariant and DocumentType implements the interface.
        /// </summary>
        IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children { get { return this.Children; } }

        #endregion
    }
}
