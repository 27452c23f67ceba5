/*
 * Group metric row that also carries its own nested list of simple rows.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface ICompoundGroupMetricResultData : ISimpleGroupMetricResultData
    {
        ISimpleGroupMetricResultDataList GroupMetricResultDataList { get; }
    }
}
