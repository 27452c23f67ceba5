/*
 * Declares supplier operations for a WCF service. Both are POSTs whose wrapped body carries a
 * token, and both declare ServiceFault as their typed fault.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public interface ISupplier
    {
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Supplier[] GetSuppliers(string token);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Supplier UpsertSupplier(string token, Supplier supplier);
    }
}
