/*
 * Event delegate that carries performance counter arguments for queue-length changes.
 */
namespace Velnozo.Threading
{
	public delegate void QueueLengthChangeEventHandler(object sender, PerformanceCounterEventArgs args);
}
