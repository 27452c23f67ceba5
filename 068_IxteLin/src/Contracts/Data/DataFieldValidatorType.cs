/*
 * Names the checks that can be applied to a data field value; they are serialized by member name,
 * not by number.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum DataFieldValidatorType
    {
        [EnumMember]
        MinValue = 0,

        [EnumMember]
        MaxValue = 1,

        [EnumMember]
        PositiveValue = 2,

        [EnumMember]
        NegativeValue = 3,

        [EnumMember]
        IntegerValue = 4,

        [EnumMember]
        Mandatory = 5,

        /// <summary>
        /// The two string-length checks come last, at 6 and 7, after the numeric and mandatory
        /// checks.
        /// </summary>
        [EnumMember]
        StringMaxLength = 6,

        [EnumMember]
        StringMinLength = 7
    }
}
