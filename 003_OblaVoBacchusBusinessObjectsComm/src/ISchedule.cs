/*
 * Exposes a schedule only as an untyped object.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISchedule 
	{
		object Schedule{get;}
	}
}
