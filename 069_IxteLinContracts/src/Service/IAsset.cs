/*
 * WCF contract with one operation that returns the assets matching an AssetQuery; a token is
 * passed with the query on every call.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
	[ServiceContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public interface IAsset
	{
		[OperationContract]
		[WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
		[FaultContract(typeof(ServiceFault))]
		Asset[] GetAssets(string token, AssetQuery query);
	}
}
