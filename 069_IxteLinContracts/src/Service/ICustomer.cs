/*
 * Declares the two customer operations: each is invoked as a wrapped XML request, takes a token
 * first and declares ServiceFault as its typed fault. Both use the XML namespace that the other
 * service contracts here also use.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// IxteLin.Contracts.Service.ICustomer specifies the interface for the customer service.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]

    public interface ICustomer
    {
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Customer[] GetCustomers(string token);

        /// <summary>
        /// Takes a whole Customer as one element of the wrapped body and returns a Customer.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Customer UpsertCustomer(string token, Customer customer);
    }
}
