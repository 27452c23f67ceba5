/*
 * Maps the yIncidentSourceType table as a tree linked through ParentID and the
 * IncidentSourceType-Children association, and exposes it through IXpoHierarchicalNode for generic
 * hierarchy code.
 */
using System.Collections.Generic;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    [Persistent("yIncidentSourceType")]
    public class IncidentSourceType : XPLiteObject, IXpoHierarchicalNode
    {
        [Key(true)]
        public int ID { get; set; }

        [Association("IncidentSourceType-Children")]
        [Persistent("ParentID")]
        public IncidentSourceType Parent
        {
            get { return _Parent; }
            set { SetPropertyValue("Parent", ref _Parent, value); }
        }

        [Association("IncidentSourceType-Children")]
        public XPCollection<IncidentSourceType> Children { get { return GetCollection<IncidentSourceType>("Children"); } }
        private IncidentSourceType _Parent;

        public IncidentSourceType(Session session) : base(session) { }

        #region IXpoHierarchicalNode Members

        /// <summary>
        /// Explicit implementation keeps the interface's untyped Parent apart from the typed public
        /// Parent. Both return the same object, and Children does the same for the child
        /// collection.
        /// </summary>
        IXpoHierarchicalNode IXpoHierarchicalNode.Parent { get { return this.Parent; } }
        IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children { get { return this.Children; } }

        #endregion
    }
}
