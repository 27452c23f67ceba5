/*
 * Declares training operations for a WCF service, each a POST whose wrapped body carries a token
 * and any other arguments under their parameter names.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public interface ITraining
    {
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TrainingEventTemplate[] GetCourses(string token);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        OutstandingRequirement[] GetOutstandingRequirements(string token, int[] courseIDs);

        /// <summary>
        /// Wrapped requests bind body members by parameter name, so the event must be sent as
        /// "NewEvent" with a capital N.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TrainingEvent AddCompletedEvent(string token, TrainingEvent NewEvent);
    }
}
