/*
 * Exposes a read-only Number string for objects that carry one.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportEmployeeNumber
	{
		string Number { get; }
	}
}
