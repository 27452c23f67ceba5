/*
 * Supplier summary with ID, name, parent ID and calculated path.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupplierSummary
	{
		int    ID            { get; }
		string Name          { get; }
		int    ParentID      { get; }
		string CalculatedPath{ get; }
	}
}
