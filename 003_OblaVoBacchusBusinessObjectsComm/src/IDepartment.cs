/*
 * Read-only department identity: ID, name and calculated path.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IDepartment
	{
		int ID     { get; }
		string Name{ get; }
		string CalculatedPath { get; }
	}
}
