using System.ServiceModel;
using System.ServiceModel.Web;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// IxteLin.Contracts.Service.ICore specifies the interface for the core service.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]

    public interface ICore
    {
        /// <summary>
        /// This is a WebGet, so it is reachable by plain HTTP GET; changing to WebInvoke would
        /// require callers to switch to POST.
        /// </summary>
        [OperationContract,WebGet(ResponseFormat = WebMessageFormat.Xml)]
        [FaultContract(typeof(ServiceFault))]
        string[] AvailableConnections();

        /// <summary>
        /// WebGet with no parameters, so it can be fetched by GET before any sign-in since no token
        /// is passed.
        /// </summary>
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Xml)]
        [FaultContract(typeof(ServiceFault))]
        ServerInfo GetServerInfo();

        /// <summary>
        /// WrappedRequest means the three parameters arrive as named child elements of one wrapper
        /// element; renaming a parameter changes the wire format and breaks existing callers.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        string Authenticate(string userName, string password, string database);

        /// <summary>
        /// Unlike Authenticate, no password is passed here, only the Windows user name and
        /// database.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        string AuthenticateWindowsID(string windowsUserName, string database);

        /// <summary>
        /// Use this API to change user password.
        /// </summary>        
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        PasswordChangeResponse ChangeUserPassword(PasswordChangeRequest request);

        /// <summary>
        /// Authenticate Windows ID with password - if gateway setting is turned OFF
        /// Authenticate Windows ID - if gateway setting is turned ON
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        string AuthenticateWindowsIDAndPassword(string windowsUserName, string password, string database);

        /// <summary>
        /// No RequestFormat is set, unlike its neighbours, so the request format falls back to the
        /// WCF Web HTTP default.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        AuthenticateSSOResult AuthenticateSSO(string accessToken, string database);

        /// <summary>
        /// The returned string from the Authenticate operations is what callers pass back as token
        /// here and in the other operations.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        ManagedList GetManagedList(string token, ManagedListType type);

        /// <summary>
        /// Same list type as GetManagedList, filtered by searchString.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        ManagedList SearchManagedList(string token, ManagedListType type, string searchString);

        /// <summary>
        /// parentFullPath names the parent item by full path rather than by ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        CreateManagedListItemResponse CreateNewManagedListItem(string token, ManagedListItemType type, string name, string parentFullPath);

        /// <summary>
        /// Takes a database name rather than a token, so it can be called before signing in to pick
        /// the sign-in method.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        AuthenticationType GetServerAuthenticationType(string dbName);

        /// <summary>
        /// The nullable bool lets the result carry a third state besides expired and not expired.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        bool? HasServerLicenseExpired();

        /// <summary>
        /// Returns the person behind the token rather than one chosen by ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Person GetLoggedInPersonDetails(string token);

        /// <summary>
        /// isHtml is passed as a string, not a bool, so callers send it as text in the wrapped
        /// request.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void SendEmail(string token, string subject, string body, string isHtml, Recipient recipient, string from);

        /// <summary>
        /// use this API to get the LorbeLia.WebService.dll version
        /// </summary>
        [OperationContract, WebGet(ResponseFormat = WebMessageFormat.Xml)]
        [FaultContract(typeof(ServiceFault))]
        string GetLorbeLiaWebServiceVersion();

        /// <summary>
        /// This type and several below come from the IxteLin.Contracts.Contracts.Data
        /// namespace, not IxteLin.Contracts.Data; both namespaces are in use.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        IxteLin.Contracts.Contracts.Data.CustomBrandingInfo GetCustomBrandingInfo(string token);

        /// <summary>
        /// This API does bulk comparison of available ManagedList changes between a local copy and the server copy 
        /// and returns the ones which need updating
        /// </summary>        
        /// <returns>
        /// Managed lists which are changed on server and their last updates dates returned back from the server.
        /// if there is a new managed list added on server then that will be returned as changed list 
        /// if there is a deleted managed list then it will not return any data about that and client apps should delete that local copy (if available)
        /// 
        /// This method can return NULL
        /// 
        /// </returns>    
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        IxteLin.Contracts.Contracts.Data.ManagedListLastUpdatedInfo[] GetChangedManagedLists(string token, IxteLin.Contracts.Contracts.Data.ManagedListLastUpdatedInfo[] currentChangeList);

        /// <summary>
        /// This GetManagedListChanges API returns all available changes of a particular managed list under these scenarios
        /// 1. if the managed list is added newly on server then that will be returned as a newly added list (even if you pass change date as 01/01/1970 in listVersionInfo)
        /// 2. if the managed list is modified on server then that will be returned as a UPDATED new version of list
        /// 3. if the managed list is deleted on server then that will not return any data about that and client apps should delete that local copy (if available)
        /// 
        /// This method can return NULL (if there is a server/backend issue)
        /// </summary>        
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        IxteLin.Contracts.Contracts.Data.ManagedListChanges GetManagedListChanges(string token,  IxteLin.Contracts.Contracts.Data.ManagedListVersionInfo listVersionInfo);

        /// <summary>
        /// GetUsers takes only a token; GetPeople below adds filters for users only and archived
        /// entries.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        User[] GetUsers(string token);

        /// <summary>
        /// Both flags are booleans in the wrapped request, so callers must send both.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        User[] GetPeople(string token, bool showUsersOnly, bool showArchived);

        /// <summary>
        /// Upsert means the same call both creates and updates, and the stored Person is returned.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Person UpsertPerson(string token, Person personData);

        /// <summary>
        ///  Retrieves a summary of the logged in user's permissions in the system. This can be used to determine whether or not a particular function or screen should be shown in the client apps.
        /// </summary>        
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        IxteLin.Contracts.Contracts.Data.PersonPermission GetLoggedInPersonPermission(string token);   
    }
}
