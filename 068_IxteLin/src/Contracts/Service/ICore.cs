/*
 * Declares the core WCF contract for listing connections, signing in against a named database,
 * reading or searching managed lists, and asking about the server's authentication type, licence
 * state and the signed-in person. Every operation can return a typed ServiceFault. All but
 * AvailableConnections are exposed over HTTP POST, with their parameters wrapped in a request
 * element named after the operation.
 */
using System;
using System.ServiceModel;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
    [ServiceContract( Namespace = "http://services.example/WebServices/v1.1/" )]
    public interface ICore
    {

        /// <summary>
        /// WebGet with no UriTemplate exposes this as an HTTP GET at the operation's name, and it
        /// needs no token argument.
        /// </summary>
        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebGet]
        string[] AvailableConnections();

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        string Authenticate( string userName, string password, string database );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        string AuthenticateWindowsID( string windowsUserName, string database );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        ManagedList GetManagedList( string token, ManagedListType type );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        ManagedList SearchManagedList( string token, ManagedListType type, string searchString );

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        AuthenticationType GetServerAuthenticationType( string dbName );

        /// <summary>
        /// Returns a nullable bool, so the reply has three states: true, false or null; like
        /// GetServerAuthenticationType, it takes no token.
        /// </summary>
        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        Nullable<bool> HasServerLicenseExpired();

        [OperationContract]
        [FaultContract( typeof( ServiceFault ) )]
        [WebInvoke( BodyStyle = WebMessageBodyStyle.WrappedRequest )]
        Person GetLoggedInPersonDetails( string token );
    }
}
