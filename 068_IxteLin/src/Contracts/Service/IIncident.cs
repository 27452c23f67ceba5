/*
 * Declares a read-only WCF incident contract: fetch one incident by ID, fetch many through an
 * IncidentQuery, or fetch only the matching IDs. It has no create operation.
 */
using System.ServiceModel;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
	[ServiceContract(Namespace = "http://services.example/WebServices/v1.1/")]
	public interface IIncident
	{
		/// <summary>
		/// includeOccurrences is a caller-chosen flag passed to the service; GetIncidentIDs has no
		/// such flag because it returns only integers.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		Incident GetIncident(string token, int incidentID, bool includeOccurrences);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		Incident[] GetIncidents(string token, IncidentQuery query, bool includeOccurrences);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		int[] GetIncidentIDs(string token, IncidentQuery query);
	}
}
