/*
 * Parameterless callback both processors invoke when a dequeued item's service agent is not in the
 * registry.
 */
namespace Velnozo.Threading
{
	public delegate void ServiceAgentNoLongerActiveCallBackMethod();
}
