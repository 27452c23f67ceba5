/*
 * Event delegate that carries time-based performance counter arguments for processing-time
 * reports.
 */
namespace Velnozo.Threading
{
	public delegate void ProcessingTimeEventHandler(object sender, TimePerformanceCounterEventArgs args);
}
