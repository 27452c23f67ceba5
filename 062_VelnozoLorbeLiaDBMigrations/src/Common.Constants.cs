namespace Velnozo.LorbeLia.Common.Constants
{
    // The numbers are the ones stored in WorkloadMetric rows; the migrations that write literals give
    // the same values for the same kinds of metric.

    /// <summary>
    /// WorkloadMetric.WorkloadMetricType: a metric counting records, or one counting what people own.
    /// </summary>
    public enum WorkloadMetricType
    {
        Data = 1,
        People = 2
    }

    /// <summary>
    /// WorkloadMetric.ModuleKey and ContextModuleKey.
    /// </summary>
    public enum LorbeLiaModuleKey
    {
        Occurrences = 13,
        OccurrenceSetupData = 15
    }

    /// <summary>
    /// Person IDs of built-in users, e.g. WorkloadMetric.CreatedByPersonID of predefined metrics.
    /// </summary>
    public enum LorbeLiaUser
    {
        SystemPersonId = 1
    }

    /// <summary>
    /// WorkloadMetric.Availability.
    /// </summary>
    public enum MetricAvailability
    {
        System = 3
    }

    /// <summary>
    /// WorkloadMetric.RegisterViewType: how the records behind a metric are listed.
    /// </summary>
    public enum RecordsViewType
    {
        FlatRecord = 1
    }
}
