/*
 * Provides report data as an ITypedList, which lets a report discover its columns. It also gives
 * the module name and key, data context, a design flag and text.
 */
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IReportDataProvider
	{
		string       ModuleName                      { get; }
		ModuleKey    ModuleKey                       { get; }
		int          DataContext                     { get; }
		bool         EnableDesign                    { get; }
		ITypedList   ReportData                      { get; }
		string       Text                            { get; }
	}
}
