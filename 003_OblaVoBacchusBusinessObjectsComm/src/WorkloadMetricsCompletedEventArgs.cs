/*
 * Declares two delegates: one taking a sender and WorkloadMetricArgs, the other taking only the
 * completed-event arguments.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public delegate void WorkloadMetricDelegate(object sender, WorkloadMetricArgs e);
    public delegate void WorkloadMetricsCompletedEventHandler(WorkloadMetricsCompletedEventArgs e);
}
