namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Result of a workload metric: a simple count, a simple group or a complex group result.
    /// </summary>
    public interface IMetricResult
    {
    }
}
