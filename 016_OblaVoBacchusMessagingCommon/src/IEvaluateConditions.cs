/*
 * Contract for deciding whether a Conjunction of conditions holds, returning true or false.
 */
using OblaVo.Filters.Conditions;
namespace OblaVo.Bacchus.Messaging.Common
{
	public interface IEvaluateConditions
	{
		bool Evaluate(Conjunction c);
	}
}
