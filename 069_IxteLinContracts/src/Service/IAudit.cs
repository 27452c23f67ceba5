/*
 * WCF contract for audits that creates one, fetches one by ID, queries whole audits or only their
 * IDs, and gets an audit URL; each operation takes a token first and declares ServiceFault as its
 * typed fault.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.Xml.Serialization;

namespace IxteLin.Contracts.Service
{
	[ServiceContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public interface IAudit
	{
		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		Audit CreateNewAudit(string token, Audit newAudit);

		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		Audit GetAudit(string token, int auditID);

		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		Audit[] GetAudits(string token, AuditQuery query);

		/// <summary>
		/// Takes the same AuditQuery as GetAudits but returns only IDs.
		/// </summary>
		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		int[] GetAuditIDs(string token, AuditQuery query);

		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		string GetAuditUrlById(string token, int auditId);
	}
}
