/*
 * Adds only the name of a list form to report data providers.
 */
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IReportDataProvider2
	{
		string ListFormName{get;}
	}
}
