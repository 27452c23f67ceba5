/*
 * Metric result that holds one writable count instead of grouped data.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface ISimpleMetricResult : IMetricResult
    {
        int Count { get; set;}
    }
}
