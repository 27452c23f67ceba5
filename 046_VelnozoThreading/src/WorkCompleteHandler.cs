/*
 * Event delegate that passes a sender and work-complete event arguments.
 */
namespace Velnozo.Threading
{
	public delegate void WorkCompleteHandler(object sender, WorkCompleteEventArgs args);
}
