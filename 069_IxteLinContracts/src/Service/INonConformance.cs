/*
 * Declares the non-conformance operations: one create and three reads. Each is invoked as a
 * wrapped XML request, takes a token first and declares ServiceFault as its typed fault. The reads
 * key either on an integer ID or on a NonConformanceQuery.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// IxteLin.Contracts.Service.INonConformance specifies the interface for the nonconformance service.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]

    public interface INonConformance
    {
        #region Create/Delete/Update

        /// <summary>
        /// The new record goes in as one NonConformance element of the wrapped body, and a
        /// NonConformance is returned.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        NonConformance CreateNewNonConformance(string token, NonConformance newNonConformance);

        #endregion

        #region Read

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        NonConformance GetNonConformance(string token, int nonConformanceID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        NonConformance[] GetNonConformances(string token, NonConformanceQuery query);

        /// <summary>
        /// Shares NonConformanceQuery with GetNonConformances but returns only integer IDs, which
        /// match the int parameter that GetNonConformance takes.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        int[] GetNonConformanceIDs(string token, NonConformanceQuery query);        
        #endregion
    }
}
