/*
 * Keys that name the application modules. Only None has a documented meaning. Every other value
 * comes from its position in the list, so moving or inserting a member changes the numbers of all
 * members after it.
 */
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

        /// <summary>
        /// Implicit values count up from None = 0, so Incidents is 1 and Dashboards is 18.
        /// </summary>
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
        /// <summary>
        /// The members from here on follow without gaps, so AdminOccurrences is 19 and Utilities is
        /// 71. Members added after Utilities leave the existing values unchanged.
        /// </summary>
        AdminOccurrences,
        Approval,
        AuditTrail,
        AuditTransaction,
        Auditrix,
        AutomaticProcessing,
        BM,
        BacchusSettings,
        CC,
        Common,
        Company,
        CompanyProperties,
        Complaints,
        Configuration,
        Contact,
        Core,
        DataCapture,
        DataMessage,
        DocumentDistribution,
        Email,
        Generic,
        Global,
        IMF,
        IncidentManagement,
        LorbeLia,
        Management,
        Menu,
        ModReferenceLists,
        NA,
        /// <summary>
        /// NC (48) and Nc (49) are separate members whose names differ only in letter case.
        /// </summary>
        NC,
        Nc,
        NonConformance,
        OccurrenceAction,
        Occurrences_IncidentManagement,
        Office,
        PersonTrainingEvent,
        Personnel,
        Project,
        Projects,
        Purchasing,
        QRisk,
        ReportTypes,
        Risk,
        RiskAssessment,
        RiskManagement,
        Structure,
        SystemConfiguration,
        SystemSetup,
        Tags,
        Traceability,
        Unassigned,
        Unknown,
        Utilities,
    }
}
