/*
 * An object that exposes a list of incident summaries.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportsIncidentSummaryList
	{
		IIncidentSummaryList IncidentsSummaryList { get; }
	}
}
