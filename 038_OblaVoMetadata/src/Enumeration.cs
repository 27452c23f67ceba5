/*
 * Enumerations shared by the metadata classes: ChangeType tags the events that ClassInfo,
 * MemberInfo and MetadataStore raise, and DataType classifies each MemberInfo.
 */
namespace OblaVo.Metadata
{
    /// <summary>
    /// The type change that has occured on a collection (eg Add, Remove and Changed)
    /// </summary>
    public enum ChangeType
    {
        Added,
        Removed,
        /// <summary>
        /// Changed is raised only when a ClassInfo TypeName or MemberInfo Name is set to a
        /// different value.
        /// </summary>
        Changed
    }

    /// <summary>
    /// Numbered implicitly from 0 in declared order, so reordering changes each value's number;
    /// MemberInfo defaults to String.
    /// </summary>
    public enum DataType
    {
        Unknown,
        Boolean,
        Integer,
        Float,
        Money,
        Date,
        String,
        Text,
        FlatLookup,
        HierLookup,
        Blob,
        Any,
        Xml,
        FixedList,
        DateTime,
        Currency,
        FixedPoint,
        Memo,
        WritableReference,
        WritableHierarchyReference,
        ForeignKey,
        EnumListText,
        YesNo,
        Number,
        Decimal,
        MemoText,
        ReferenceText,
        ReferenceDate,
        MultipleReferenceOption,
        NotApplicable
    }

    /// <summary>
    /// These explicit numbers keep each value fixed even if entries are reordered.
    /// </summary>
    public enum FieldDataType
    {
        Virtual = 0,
        String = 1,
        Numeric = 2,
        Date = 3,
        DateTime = 4,
        Reference = 5,
        Money = 6,
        Boolean = 7,
        Fixed = 8,
        ReferenceList = 9
    }

    public enum FieldDataSubType
    {
        None = 0,
        Hierarchy = 1,
        Flat = 2,
        Person = 3,
        Memo = 4,
        Integer = 5,
        Float = 6
    }

    public enum SubDataType
    {
        Lookup = 0,
        NVarchar = 1,
        NText = 2,
        Enumeration = 3,
        None = 4
    }
}
