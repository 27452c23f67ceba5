// The client of the outside Office plug-in service (IQPulseOfficePluginService) and the data types of its
// DocumentData that Reference.cs names but does not hold, written from DocumentWordTagHelper's calls.
// The client reaches the endpoint named by the host's configuration (client endpoint "LorbeLiaOfficePluginService").
namespace OblaVo.Bacchus.BusinessObjects.Documents.LorbeLiaOfficePluginService {
    using System.Runtime.Serialization;

    public partial class LorbeLiaOfficePluginServiceClient : System.ServiceModel.ClientBase<IQPulseOfficePluginService> {

        /// <summary>
        /// The name has to match a client endpoint in the host's configuration.
        /// </summary>
        public LorbeLiaOfficePluginServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public string CreateSession(string authToken, DocumentData docData) {
            // Each call goes straight to the service channel.
            return base.Channel.CreateSession(authToken, docData);
        }
    }

    [DataContract(Name="DocumentChangeRequest", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class DocumentChangeRequest {
        /// <summary>
        /// The DataContract name and namespace must match the service's contract, or the members
        /// will not bind.
        /// </summary>
        [DataMember] public string Number { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public string RaisedBy { get; set; }
        [DataMember] public string Details { get; set; }
        /// <summary>
        /// Dates travel as strings, so the caller formats them before sending.
        /// </summary>
        [DataMember] public string RaisedDate { get; set; }
    }

    [DataContract(Name="RelatedDocument", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class RelatedDocument {
        [DataMember] public string DocNumber { get; set; }
        [DataMember] public string DocTitle { get; set; }
        [DataMember] public string DocType { get; set; }
    }

    [DataContract(Name="RelatedDepartment", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class RelatedDepartment {
        /// <summary>
        /// The path travels as one string.
        /// </summary>
        [DataMember] public string Path { get; set; }
    }

    [DataContract(Name="RelatedProcess", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class RelatedProcess {
        [DataMember] public string Name { get; set; }
    }

    [DataContract(Name="RelatedAreaOfStandard", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class RelatedAreaOfStandard {
        [DataMember] public string Path { get; set; }
    }

    [DataContract(Name="DocumentReviewAction", Namespace="http://schemas.datacontract.org/2004/07/EvraRa.LorbeLiaOfficePluginService.Contracts")]
    [System.SerializableAttribute()]
    public partial class DocumentReviewAction {
        /// <summary>
        /// A separate contract from the XPO DocumentReviewAction: the reviewer, outcome and comment
        /// are all plain strings.
        /// </summary>
        [DataMember] public string Reviewer { get; set; }
        [DataMember] public string Outcome { get; set; }
        [DataMember] public string Comment { get; set; }
    }
}
