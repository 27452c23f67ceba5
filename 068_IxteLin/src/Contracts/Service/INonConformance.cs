/*
 * Declares the WCF non-conformance contract, shaped like IDocument: create a record, fetch one by
 * ID, or run a NonConformanceQuery that returns records or just their IDs. Every call takes a
 * token string first and may fail with a ServiceFault.
 */
using System.ServiceModel;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
	/// <summary>
	/// Namespace is left unset, so the WCF default applies here.
	/// </summary>
	[ServiceContract]
	public interface INonConformance
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		NonConformance CreateNewNonConformance(string token, NonConformance newNonConformance);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		NonConformance GetNonConformance(string token, int nonConformanceID);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		NonConformance[] GetNonConformances(string token, NonConformanceQuery query);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		int[] GetNonConformanceIDs(string token, NonConformanceQuery query);
	}
}
