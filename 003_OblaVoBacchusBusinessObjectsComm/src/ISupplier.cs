/*
 * Read-only supplier identity: ID, name and calculated path.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface  ISupplier
	{
		int    ID            { get; }
		string Name          { get; }
		string CalculatedPath{ get; }
	}
}
