using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
	/// <summary>
	/// Provides members to access audit data.
	/// </summary>
	[ServiceContract]
	public interface IAudit
	{
		/// <summary>
		/// Creates a new audit in LorbeLia.
		/// </summary>
		/// <param name="token">A session token identifying a valid session established between the web service and external application.</param>
		/// <param name="newAudit">The audit to save in LorbeLia.</param>
		/// <returns>The audit as saved in LorbeLia.</returns>
		[FaultContract(typeof(ServiceFault))]
        [WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
		Audit CreateNewAudit(string token, Audit newAudit);

		/// <summary>
		/// Loads an audit from LorbeLia.
		/// </summary>
		/// <param name="token">A session token identifying a valid session established between the web service and external application.</param>
		/// <param name="auditID">The unique identifier of the audit to retrieve from the database.</param>
		/// <returns>The audit with the specified identifier.</returns>
		[FaultContract(typeof(ServiceFault))]
        [WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
		Audit GetAudit(string token, int auditID);

		/// <summary>
		/// Loads all audits in LorbeLia that meet the specified criteria.
		/// </summary>
		/// <param name="token">A session token identifying a valid session established between the web service and external application.</param>
		/// <param name="query">A criteria object against which to compare an audit.</param>
		/// <returns>An array with all the audits that match the query criteria.</returns>
		[FaultContract(typeof(ServiceFault))]
        [WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
		Audit [] GetAudits(string token, AuditQuery query);

		/// <summary>
		/// Returns only the identifiers of the audits matching the query, using the same criteria
		/// as GetAudits. Each call needs a valid session token; failures are reported as a
		/// ServiceFault.
		/// </summary>
		[FaultContract(typeof(ServiceFault))]
        [WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
		int[] GetAuditIDs(string token, AuditQuery query);
	}
}
