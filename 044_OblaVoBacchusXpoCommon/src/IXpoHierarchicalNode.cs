/*
 * Read-only tree-node contract: ID, name, parent and enumerable children, all get-only.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoHierarchicalNode
	{
		int ID { get; }
		string Name { get; }
		IXpoHierarchicalNode Parent { get; }
		IEnumerable<IXpoHierarchicalNode> Children { get; }
	}
}
