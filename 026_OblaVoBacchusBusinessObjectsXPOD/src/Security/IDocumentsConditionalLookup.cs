/*
 * Extends the conditional-lookup and data-layer-support interfaces with read-only department and
 * document-type hierarchies, each exposed as an enumerable of hierarchical nodes.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
	public interface IDocumentsConditionalLookup : global::Garnoro.BusinessObjects.XPO.Security.IConditionalLookup, global::Garnoro.BusinessObjects.XPO.Security.IDataLayerSupport
	{
		IEnumerable<IHierarchicalNode> Departments { get; }
		IEnumerable<IHierarchicalNode> DocumentTypes { get; }
	}
}
