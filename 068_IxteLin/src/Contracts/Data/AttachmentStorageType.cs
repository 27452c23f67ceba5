namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Determines the storage type used for an attachment.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum AttachmentStorageType
    {
        /// <summary>
        /// The attachment is stored as a link rather than as content.
        /// </summary>
        [EnumMember]
        Linked = 0,

        /// <summary>
        /// The attachment content is stored in the record.
        /// </summary>
        [EnumMember]
        Embedded = 1
    }
}
