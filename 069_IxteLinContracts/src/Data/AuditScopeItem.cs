namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an item in the scope of an internal audit.
    /// </summary>
    [DataContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
    public class AuditScopeItem
    {
        /// <summary>
        /// Description of the scope item.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// Status of the document.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DocumentRevisionStatus DocumentStatus;

        /// <summary>
        /// If the scope is an actual document.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsDocument;

        /// <summary>
        /// True if the scope item is actual.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsActual;

        /// <summary>
        /// True if the scope item is main.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsMain;

        /// <summary>
        /// True if the scope item is planned.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsPlanned;

        /// <summary>
        /// Name of the scope item.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name;

        /// <summary>
        /// Path to the scope item.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Path;

        /// <summary>
        /// Type of the scope item.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AuditScopeItemType Type;

        /// <summary>
        /// Display name of the scope item; omitted from the message when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;

        /// <summary>
        /// Identifier of the scope item. With EmitDefaultValue false, zero is not sent, so a zero
        /// ID reads back the same as an unset one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;

        /// <summary>
        /// Identifier of the audit this scope item belongs to; zero is omitted like ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int AuditID;

    }
}
