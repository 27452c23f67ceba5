/*
 * Reports the state of a workflow. CannotStart is 0, the enum default.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = false, Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum WorkflowStatus
    {
        [EnumMember]
        CannotStart = 0,

        [EnumMember]
        Started = 1,

        [EnumMember]
        Completed = 2
    }
}
