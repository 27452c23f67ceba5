/*
 * Event delegate that carries performance counter arguments for processed-payload reports.
 */
namespace Velnozo.Threading
{
	public delegate void ProcessedPayloadsEventHandler(object sender, PerformanceCounterEventArgs args);
}
