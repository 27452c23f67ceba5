using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// A tree node whose ancestry is checked by ID through its Parent links.
    /// </summary>
    public class HierarchicalNode : SecurityPoco, IHierarchicalNode
    {
        /// <summary>
        /// Sets only the upward link: this node is not added to parent.Children, so callers must
        /// keep the two links consistent.
        /// </summary>
        public HierarchicalNode(HierarchicalNode parent)
        {
            this.Parent = parent;
            // Children starts empty and is not filled by the constructor.
            this.Children = new List<IHierarchicalNode>();
        }
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public IHierarchicalNode Parent { get; set; }
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        public List<IHierarchicalNode> Children { get; set; }

        /// <summary>
        /// Determines whether this instance is a decendant of the SecurityPoco 
        /// of the specified type and ID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns>
        ///   <c>True</c> if this instance is decendant of the specified
        ///   SecurityPoco type and ID; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// To be a descendant of a specific SecurityPoco object, the object 
        /// must appear in the tree above this SecurityPoco.
        /// </remarks>
        public bool IsDecendantOf(int id)
        {
            // we're a decendant of ourselves
            if (this.ID == id)
                return true;

            // The search climbs Parent links until one matches or a node with a null Parent is
            // reached. The links must form a chain that ends at a root.
            if (this.Parent != null)
            {
                // For example, a node with ID 7 under 3 under root 1 returns true for 7, 3 or 1
                // and false for anything else.
                return this.Parent.IsDecendantOf(id);
            }

            // A root with a different ID is a descendant of nothing.
            return false;
        }
    }
}
