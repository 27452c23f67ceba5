namespace Garnoro.BusinessObjects.XPO.Security
{
    using System.Collections.Generic;
    using System.Linq;

    using DevExpress.Xpo;

    using OblaVo.Bacchus.Xpo.Common;

    /// <summary>
    /// Detached tree node of a lookup list (departments, document types...), kept after the
    /// session that read it is gone.
    /// </summary>
    public sealed class HierarchicalNode : IHierarchicalNode
    {
        public HierarchicalNode()
        {
            this.Children = new List<IHierarchicalNode>();
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public IHierarchicalNode Parent { get; set; }
        public List<IHierarchicalNode> Children { get; private set; }

        public bool IsDecendantOf(int id)
        {
            return this.ID == id || (this.Parent != null && this.Parent.IsDecendantOf(id));
        }

        /// <summary>
        /// This node's ID and the IDs of every node below it.
        /// </summary>
        public IEnumerable<int> GetIds()
        {
            return new[] { this.ID }.Concat(this.Children.SelectMany(c => c.GetIds())).ToList();
        }
    }

    public static class HierarchicalCollectionExtensions
    {
        /// <summary>
        /// Copies the loaded persistent nodes into detached nodes linked as the Children say; the
        /// result holds every node, not only the roots, so callers find any node by ID.
        /// </summary>
        public static IEnumerable<IHierarchicalNode> GetHierarchicalCollection<TA>(this XPCollection<TA> collection)
            where TA : IXpoHierarchicalNode
        {
            var nodes = collection.ToDictionary(n => n.ID, n => new HierarchicalNode { ID = n.ID, Name = n.Name });

            foreach (TA item in collection)
            {
                foreach (IXpoHierarchicalNode child in item.Children)
                {
                    HierarchicalNode childNode;
                    if (!nodes.TryGetValue(child.ID, out childNode))
                        continue;

                    childNode.Parent = nodes[item.ID];
                    nodes[item.ID].Children.Add(childNode);
                }
            }

            return nodes.Values.Cast<IHierarchicalNode>().ToList();
        }
    }
}
