using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// A tree node checked by ID. Children is get-only here, although HierarchicalNode also exposes
    /// a setter.
    /// </summary>
    public interface IHierarchicalNode
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        int ID { get; set; }
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        IHierarchicalNode Parent { get; set; }
        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        List<IHierarchicalNode> Children { get; }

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
        bool IsDecendantOf(int id);
    }
}
