/*
 * Extends IArchived with operations to archive a record and reinstate it.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IArchiveable : IArchived
	{
		void Archive();
		void Reinstate();
	}
}
