using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Enumerated list of data field types
    /// </summary>
    public enum FieldDataType
    {
        /// <summary>
        /// A virtual field - not stored in the database
        /// </summary>
        Virtual,

        /// <summary>
        /// String data types
        /// </summary>
        String,

        /// <summary>
        /// All non-fixed numeric values
        /// </summary>
        Numeric,

        /// <summary>
        /// Calendar dates
        /// </summary>
        Date,

        /// <summary>
        /// Calendar date and time
        /// </summary>
        DateTime,

        /// <summary>
        /// Pointer to an external object
        /// </summary>
        Reference,

        /// <summary>
        /// Currency values
        /// </summary>
        Money,

        /// <summary>
        /// Boolean - only 2 options
        /// </summary>
        Boolean,

        /// <summary>
        /// All fixed numeric values, e.g. Money
        /// </summary>
        Fixed,
        // same value as OblaVo.Metadata.FieldDataType.ReferenceList, into which this type is cast
        ReferenceList = 9,
        DateField,
        Domain,
        Double,
        ID,
        Identifier,
        Int,
        Integer,
        Object,
        ReferenceCombo,
        VarChar,
        WeakReference,
    }

    /// <summary>
    /// Optional sub types for data fields
    /// </summary>
    public enum FieldDataSubType
    {
        /// <summary>
        /// No sub type
        /// </summary>
        None,

        /// <summary>
        /// Hierarchy, e.g.: name[prevName...]
        /// </summary>
        Hierarchy,

        /// <summary>
        /// Flat description, no prefixes
        /// </summary>
        Flat,

        /// <summary>
        /// Person contact
        /// </summary>
        Person,

        /// <summary>
        /// Memo
        /// </summary>
        Memo,

        /// <summary>
        /// Integer
        /// Any field that requires precise data but is not used in operations
        /// </summary>
        Integer,

        /// <summary>
        /// Float
        /// A float of any precision without any rounding
        /// </summary>
        Float,
        AllowNull,
        DynamicListValue,
        IDReferenceList,
        IDReferenceListIdentifier,
        IDReferenceListNullableIdentifier,
        Id,
        IdNameReferenceType,
        IdRefValueReferenceType,
        Key,
        List,
        LocalCodeTable,
        LongText,
        Lookup,
        LookupList,
        LookupTable,
        OccurrenceIncidentPriority,
        Occurrences_DefaultAction,
        People,
        PersonList,
        PersonListValue,
        RankedLookupTable,
        RdxRecordLocator,
        Read,
        ReadOnly,
        ReadWrite,
        ReferenceBusinessObject,
        ReferenceList,
        ReferenceListForeign,
        ReferenceListManaged,
        ReferenceListStandard,
        ReferenceListValue,
        Select,
        Simple,
        SingleValueList,
        StaticCodeTable,
        String,
        SysData,
        Typed,
        ValueText,
    }
}
