/*
 * Serializable enum of document lifecycle states, numbered explicitly from 1; every member is an
 * EnumMember, so DataContractSerializer writes it by name.
 */
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract]
    public enum DocumentStatusContract
    {
        [EnumMember]
        Draft = 1,
        [EnumMember]
        Active = 2,
        [EnumMember]
        Inactive = 3,
        [EnumMember]
        Obsolete = 4,
        [EnumMember]
        DraftApproved = 5
    }
}
