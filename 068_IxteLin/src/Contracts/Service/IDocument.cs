/*
 * Declares the WCF document contract: create one document, fetch one by ID, or run a DocumentQuery
 * that returns either full documents or only their integer IDs. Each call takes a token string and
 * may fail with a ServiceFault.
 */
using System.ServiceModel;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
	/// <summary>
	/// No Namespace is set, so WCF's default namespace applies here, unlike ICore.
	/// </summary>
	[ServiceContract]
	public interface IDocument
	{
        [OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		Document CreateNewDocument(string token, Document newDocument);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		Document GetDocument(string token, int documentID);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		Document[] GetDocuments(string token, DocumentQuery query);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		int[] GetDocumentIDs(string token, DocumentQuery query);
	}
}
