namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Metric results data
    /// </summary>
    public interface ISimpleGroupMetricResultData
    {
        /// <summary>
        /// Returns the ID of the object identified by the metric
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// Returns the metric name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Returns the group member count
        /// </summary>
        int Count { get; set;}
    }
}
