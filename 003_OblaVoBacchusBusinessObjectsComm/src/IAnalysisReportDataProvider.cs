/*
 * Supplies a data source, data member and saved layout bytes for a grid, a chart and a pivot grid,
 * plus the report's search condition.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IAnalysisReportDataProvider
	{
		string						GridDataMember				{ get; }
		object						GridDataSource				{ get; }
		OblaVo.Filters.Conditions.Condition	SearchCondition				{ get; }
		/// <summary>
		/// Layouts are plain byte arrays, and their format is left to the implementer.
		/// </summary>
		byte[]						GridLayout				{ get; }
		string						ChartDataMember				{ get; }
		object						ChartDataSource				{ get; }
		byte[]						ChartLayout				{ get; }
		string						PivotGridDataMember			{ get; }
		object						PivotGridDataSource			{ get; }
		byte[]						PivotGridLayout				{ get; }
	}
}
