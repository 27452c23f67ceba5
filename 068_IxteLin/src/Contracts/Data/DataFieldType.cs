/*
 * Lists the kinds of value a data field can hold; each member is serialized by its name under the
 * contract namespace.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = false, Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum DataFieldType
    {
        /// <summary>
        /// Zero is the enum default, so an unset field type reads as Unknown.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        String = 1,

        [EnumMember]
        Numeric = 2,

        [EnumMember]
        Date = 3,

        [EnumMember]
        Boolean = 4,

        [EnumMember]
        FixedList = 5,

        [EnumMember]
        ListReference = 6
    }
}
