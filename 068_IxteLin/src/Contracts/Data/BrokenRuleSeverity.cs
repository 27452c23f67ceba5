namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the severity of a broken rule.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum BrokenRuleSeverity
    {
        /// <summary>
        /// Value 0 is the default, so an unset severity reads as Error.
        /// </summary>
        [EnumMember]
        Error = 0,

        /// <summary>
        /// A broken rule of this severity is reported as a warning.
        /// </summary>
        [EnumMember]
        Warning = 1
    }
}
