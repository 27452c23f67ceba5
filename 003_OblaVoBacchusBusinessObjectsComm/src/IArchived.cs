/*
 * Exposes only a read-only flag telling whether a record is archived.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IArchived
	{
		bool IsArchived { get; }
	}
}
