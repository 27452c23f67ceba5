namespace OblaVo.QueryBuilder {
    /// <summary>
    /// Aggregate applied to a selected field (stored as an int, e.g. WorkloadMetric.CountFieldSummary).
    /// </summary>
    public enum Summary {
        None = 0,
        Sum = 1
    }
}
