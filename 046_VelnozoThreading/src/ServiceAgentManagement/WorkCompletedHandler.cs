/*
 * Event delegate that passes a sender and work-result arguments.
 */
namespace Velnozo.Threading.ServiceAgentManagement
{
	public delegate void WorkCompletedHandler(object sender, WorkResultArgs args);
}
