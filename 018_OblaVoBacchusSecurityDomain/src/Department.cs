/*
 * Maps the yDepartment table as a self-referencing tree stored through ParentID and the
 * Department-Children association. The tree is exposed through IXpoHierarchicalNode, whose
 * explicit members return the typed Parent and Children, so generic hierarchy code can walk
 * departments.
 */
using System.Collections.Generic;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("yDepartment")]
    public class Department : XPLiteObject, IXpoHierarchicalNode
    {
        [Key(true)]
        public int ID { get; set; }

        [Association("Department-Children")]
        [Persistent("ParentID")]
        public Department Parent
        {
            get { return _Parent; }
            set { SetPropertyValue("Parent", ref _Parent, value); }
        }

        [Association("Department-Children")]
        public XPCollection<Department> Children { get { return GetCollection<Department>("Children"); } }
        private Department _Parent;

        public Department(Session session) : base(session) { }

        #region IXpoHierarchicalNode Members

        IXpoHierarchicalNode IXpoHierarchicalNode.Parent { get { return this.Parent; } }
        /// <summary>
        /// The typed collection converts to IEnumerable&lt;IXpoHierarchicalNode&gt; because
        /// IEnumerable&lt;T&gt; is covariant and Department implements the interface.
        /// </summary>
        IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children { get { return this.Children; } }

        #endregion
    }
}
