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

        // Other names callers give the modules above.
        Incident = Incidents,
        incident = Incidents,
        IncidentsModule = Incidents,
        IncidentsModuleKey = Incidents,
        INCIDENTS_MODULE = Incidents,
        CAPA = Incidents,
        Audit = Audits,
        audit = Audits,
        Auditing = Audits,
        kmkAudit = Audits,
        Document = Documents,
        document = Documents,
        kmkDocument = Documents,
        Customer = Customers,
        customer = Customers,
        CustomersModule = Customers,
        people = People,
        PeopleModule = People,
        Supplier = Suppliers,
        supplier = Suppliers,
        Administration = Admin,
        ADMINISTRATION = Admin,
        ModuleAdministration = Admin,
        SystemAdmin = Admin,
        equipment = Equipment,
        EquipmentItem = Equipment,
        BacchusEquipment = Equipment,
        Asset = Equipment,
        Assets = Equipment,
        training = Training,
        TrainingEvent = Training,
        TRAINING_MODULE_KEY = Training,
        TrainingAndDevelopment = Training,
        Occurrence = Occurrences,
        occurrence = Occurrences,
        mkOccurrence = Occurrences,
        mkOccurrences = Occurrences,
        RecordsOccurrences = Occurrences,
        OccurrenceIncident = OccurrenceIncidents,
        occurrenceIncident = OccurrenceIncidents,
        Dashboard = Dashboards,
        Reports = Reporting,
        none = None,
    }
}
