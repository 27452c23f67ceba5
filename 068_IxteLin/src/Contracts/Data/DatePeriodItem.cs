/*
 * Names the relative date periods and date comparisons a date filter can use. Each value is a
 * distinct power of two, from 1 for Any up to 524288 for Between, so every member sets a single
 * bit. For example, ThisWeek is 32 and ThisMonth is 256.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum DatePeriodItem
    {
        [EnumMember]
        Any = 1,

        [EnumMember]
        Yesterday = 2,

        [EnumMember]
        Today = 4,

        [EnumMember]
        Tomorrow = 8,

        [EnumMember]
        LastWeek = 16,

        [EnumMember]
        ThisWeek = 32,

        [EnumMember]
        NextWeek = 64,

        [EnumMember]
        LastMonth = 128,

        [EnumMember]
        ThisMonth = 256,

        [EnumMember]
        NextMonth = 512,

        [EnumMember]
        LastQuarter = 1024,

        [EnumMember]
        ThisQuarter = 2048,

        [EnumMember]
        NextQuarter = 4096,

        [EnumMember]
        LastYear = 8192,

        [EnumMember]
        ThisYear = 16384,

        [EnumMember]
        NextYear = 32768,

        /// <summary>
        /// This member and the three after it name comparisons rather than fixed relative periods.
        /// </summary>
        [EnumMember]
        EqualTo = 65536,

        [EnumMember]
        After = 131072,

        [EnumMember]
        Before = 262144,

        [EnumMember]
        Between = 524288
    }
}
