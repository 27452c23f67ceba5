/*
 * Mutable tree-node contract with ID, name, parent link and child list, plus an ancestry check by
 * ID and an enumeration of IDs.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IHierarchicalNode
	{
		int ID { get; set; }
		string Name { get; set; }
		IHierarchicalNode Parent { get; set; }
		List<IHierarchicalNode> Children { get; }
		bool IsDecendantOf(int id);
		IEnumerable<int> GetIds();
	}
}
