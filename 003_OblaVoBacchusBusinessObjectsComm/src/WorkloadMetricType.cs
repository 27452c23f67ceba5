/*
 * Metric kinds completed, outstanding, ownership and action ownership, implicitly numbered 0 to 3.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum WorkloadMetricType
	{
		Completed, 
		Outstanding,
		Ownership,
		Action_Ownership
	}
}
