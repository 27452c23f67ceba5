/*
 * Read-only tree node contract: integer identity, one parent, and child nodes.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Domain
{
	public interface IXpoHierarchicalNode
	{
		int ID { get; }
		IXpoHierarchicalNode Parent { get; }
		IEnumerable<IXpoHierarchicalNode> Children { get; }
	}
}
