using System.Runtime.Serialization;

namespace IxteLin.Contracts.Fault
{
    /// <summary>
    /// Represents an error that occurred in the IxteLin layer.
    /// </summary>
    [DataContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
    public class ServiceFault
    {
        /// <summary>
        /// Code identifying the kind of failure; always emitted, so SessionInvalid (0) is still
        /// sent.
        /// </summary>
        [DataMember]
        public ServiceFaultCode FaultCode;

        /// <summary>
        /// Text describing the failure.
        /// </summary>
        [DataMember]
        public string Message;
    }
}
