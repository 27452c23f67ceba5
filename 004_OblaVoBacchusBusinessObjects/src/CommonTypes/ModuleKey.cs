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
        ADMINISTRATION,
        AdminOccurrences,
        Administration,
        Approval,
        Asset,
        Assets,
        Audit,
        AuditTrail,
        AuditTransaction,
        Auditing,
        Auditrix,
        AutomaticProcessing,
        BM,
        BacchusEquipment,
        BacchusSettings,
        CAPA,
        CC,
        Common,
        Company,
        CompanyProperties,
        Complaints,
        Configuration,
        Contact,
        Core,
        Customer,
        CustomersModule,
        Dashboard,
        DataCapture,
        DataMessage,
        Document,
        DocumentDistribution,
        Email,
        EquipmentItem,
        Generic,
        Global,
        IMF,
        INCIDENTS_MODULE,
        Incident,
        IncidentManagement,
        IncidentsModule,
        IncidentsModuleKey,
        LorbeLia,
        Management,
        Menu,
        ModReferenceLists,
        ModuleAdministration,
        NA,
        NC,
        Nc,
        NonConformance,
        Occurrence,
        OccurrenceAction,
        OccurrenceIncident,
        Occurrences_IncidentManagement,
        Office,
        PeopleModule,
        PersonTrainingEvent,
        Personnel,
        Project,
        Projects,
        Purchasing,
        QRisk,
        RecordsOccurrences,
        ReportTypes,
        Reports,
        Risk,
        RiskAssessment,
        RiskManagement,
        Structure,
        Supplier,
        SystemAdmin,
        SystemConfiguration,
        SystemSetup,
        TRAINING_MODULE_KEY,
        Tags,
        Traceability,
        TrainingAndDevelopment,
        TrainingEvent,
        Unassigned,
        Unknown,
        Utilities,
        audit,
        customer,
        document,
        equipment,
        incident,
        kmkAudit,
        kmkDocument,
        mkOccurrence,
        mkOccurrences,
        none,
        occurrence,
        occurrenceIncident,
        people,
        supplier,
        training,
    }
}
