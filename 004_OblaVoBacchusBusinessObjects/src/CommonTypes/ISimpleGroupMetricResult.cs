namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Simple group metric result interface
    /// </summary>
    public interface ISimpleGroupMetricResult : IMetricResult
    {
        /// <summary> Returns the total number of results payloads - should be equal to the sum of
        /// all results counts in the result set</summary>
        int CumulativeCount { get; }

        /// <summary>Returns the data list for that metric</summary>
        ISimpleGroupMetricResultDataList GroupMetricResultDataList { get; }
    }
}
