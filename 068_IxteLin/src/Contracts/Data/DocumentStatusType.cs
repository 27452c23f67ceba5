namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents possible document status.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum DocumentStatusType
    {
        /// <summary>
        /// Numbering starts at 1, so the enum default of 0 matches no named status.
        /// </summary>
        [EnumMember]
        Draft = 1,

        [EnumMember]
        Active = 2,

        [EnumMember]
        Inactive = 3,

        [EnumMember]
        Obsolete = 4
    }
}
