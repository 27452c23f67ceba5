/*
 * Read-only customer identity: ID, name and calculated path.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ICustomer
	{
		int    ID            { get; }
		string Name          { get; }
		string CalculatedPath{ get; }
	}
}
