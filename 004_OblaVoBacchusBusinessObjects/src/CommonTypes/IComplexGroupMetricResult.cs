namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Metric result grouped into compound entries.
    /// </summary>
    public interface IComplexGroupMetricResult : IMetricResult
    {
        /// <summary>Returns the data list for that metric</summary>
        ICompoundGroupMetricResultDataList CompoundGroupMetricResultDataList { get; }
    }
}
