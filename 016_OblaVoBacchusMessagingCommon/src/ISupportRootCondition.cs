/*
 * Implemented by types that expose a read-only root Conjunction of conditions.
 */
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.Messaging.Common
{
	public interface ISupportRootCondition
	{
		Conjunction RootCondition
		{
			get;
		}
	}
}
