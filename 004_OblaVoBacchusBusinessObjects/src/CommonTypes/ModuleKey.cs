namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Keys identifying various modules in Bacchus
    /// </summary>
    public enum ModuleKey
    {
        /// <summary>
        /// No name attribute - default
        /// </summary>
        None,

        Incidents,

        Audits,

        Documents,

        Customers,

        People,

        Suppliers,

        Analysis,

        Admin,

        Workload,

        Equipment,

        Training,

        System,

        Occurrences,

        OccurrencesAnalysis,

        OccurrenceIncidents,

        Invisible,

        Reporting,

        Dashboards,
    }
}
