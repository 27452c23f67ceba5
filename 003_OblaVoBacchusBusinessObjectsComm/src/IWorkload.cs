/*
 * Workload entry with ID, description and a count that can be refreshed.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IWorkload
	{
		int ID                        { get; }
		string Description            { get; }
		int Count                     { get; }
		void RefreshCount();
	}
}
