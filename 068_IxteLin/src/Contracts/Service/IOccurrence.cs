/*
 * Declares the WCF occurrence contract in two groups. Three HTTP GET lookups, addressed by
 * database name in the URL and taking no token, return report-type fields, the report-type list
 * and reference lists. POST operations that take a token create an occurrence, fetch one by ID, or
 * query occurrences or their IDs. Each may return a ServiceFault.
 */
using System;
using System.ServiceModel;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
    [ServiceContract( Namespace = "http://services.example/WebServices/v1.1/" )]
    public interface IOccurrence
    {

        /// <summary>
        /// WCF binds UriTemplate variables to parameters by name, not position, so the path's
        /// databaseName-then-reportTypeName order need not match the parameter order;
        /// GetDataFieldsForReportType/Main/Audit sets databaseName to Main.
        /// </summary>
        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebGet( UriTemplate = "GetDataFieldsForReportType/{databaseName}/{reportTypeName}" )]
        DataField[] GetDataFieldsForReportType( string reportTypeName, string databaseName );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebGet( UriTemplate = "ListAvailableReportTypes/{databaseName}" )]
        ManagedList ListAvailableReportTypes( string databaseName );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebGet( UriTemplate = "GetReferenceList/{databaseName}/{referenceListName}" )]
        ManagedList GetReferenceList( string referenceListName, string databaseName );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        Occurrence CreateNewOccurrence( string token, Occurrence newOccurrence );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        Occurrence GetOccurrence( string token, int occurrenceID );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        Occurrence[] GetOccurrences( string token, OccurrenceQuery query );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        int[] GetOccurrenceIDs( string token, OccurrenceQuery query );
    }
}
