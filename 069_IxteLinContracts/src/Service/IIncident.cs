/*
 * Declares read-only incident operations, each invoked as a wrapped XML request that takes a token
 * first and declares ServiceFault as its typed fault. The query-based pair lets a caller fetch
 * either full Incident records or just their IDs.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// IxteLin.Contracts.Service.IIncident specifies the interface for the incident service.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]

    public interface IIncident
    {
        #region Read

        /// <summary>
        /// includeOccurrences is a separate wrapped element. GetIncidents takes the same flag for
        /// every record in its query result.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Incident GetIncident(string token, int incidentID, bool includeOccurrences);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Incident[] GetIncidents(string token, IncidentQuery query, bool includeOccurrences);

        /// <summary>
        /// Takes the same IncidentQuery as GetIncidents but returns only int IDs and has no
        /// includeOccurrences flag.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        int[] GetIncidentIDs(string token, IncidentQuery query);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        string GetIncidentUrlById(string token, int incidentId);

        #endregion
    }
}
