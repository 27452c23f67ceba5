namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the type of the managed list.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum ManagedListType
    {
        /// <summary>
        /// Managed list address book list.  
        /// </summary>
        [EnumMember]
        Person = 0,

        /// <summary>
        /// Managed list supplier list.
        /// </summary>
        [EnumMember]
        Supplier = 1,

        /// <summary>
        /// Managed list department list.
        /// </summary>
        [EnumMember]
        Department = 2,

        /// <summary>
        /// Managed list customer list.
        /// </summary>
        [EnumMember]
        Customer = 3,

        /// <summary>
        /// Managed list country list.
        /// </summary>
        [EnumMember]
        Country = 4,

        /// <summary>
        /// Managed list asset list.
        /// </summary>
        [EnumMember]
        Asset = 5,

        /// <summary>
        /// Managed list report type list
        /// </summary>
        [EnumMember]
        OccurrenceReportType = 6,

        /// <summary>
        /// Managed lists all.
        /// </summary>
        [EnumMember]
        ReferenceList = 7,

        /// <summary>
        /// Values from 8 onward select lists of record settings rather than the address book,
        /// supplier and similar lists above.
        /// </summary>
        [EnumMember]
        IncidentPriority = 8,

        /// <summary>
        /// List of incident statuses.
        /// </summary>
        [EnumMember]
        IncidentStatus = 9,

        /// <summary>
        /// List of non-conformance sources.
        /// </summary>
        [EnumMember]
        NonConformanceSource = 10,

        /// <summary>
        /// List of non-conformance statuses.
        /// </summary>
        [EnumMember]
        NonConformanceStatus = 11,

        /// <summary>
        /// List of non-conformance severities.
        /// </summary>
        [EnumMember]
        NonConformanceSeverity = 12,

        /// <summary>
        /// List of audit statuses.
        /// </summary>
        [EnumMember]
        AuditStatus = 13,

        /// <summary>
        /// List of audit calendar categories.
        /// </summary>
        [EnumMember]
        AuditCalendarCategory = 14,

        /// <summary>
        /// List of document types.
        /// </summary>
        [EnumMember]
        DocumentType = 15
    }
}
