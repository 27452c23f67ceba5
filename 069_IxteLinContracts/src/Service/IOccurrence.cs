/*
 * Declares the occurrence operations that a WCF host exposes both as SOAP operations and as REST
 * endpoints. The data-field, report-type and reference-list lookups are GET requests that take
 * their values from URL path segments and carry no token. Every other operation is a POST whose
 * body wraps each argument under its parameter name, with a token first. Each operation declares
 * ServiceFault as its typed fault.
 */
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// The namespace qualifies message elements and the WSDL. ISupplier and ITraining use the same
    /// value, so changing it here alone would split the schema that clients bind to.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public interface IOccurrence
    {
        /// <summary>
        /// UriTemplate variables bind by name, not position, so databaseName comes from the first
        /// segment although it is the second parameter. A variable that matches no parameter stops
        /// the contract from loading.
        /// </summary>
        [WebGet(UriTemplate = "GetDataFieldsForReportType/{databaseName}/{reportTypeName}")]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DataField[] GetDataFieldsForReportType(string reportTypeName, string databaseName);

        /// <summary>
        /// showArchived is a string because path-segment variables in a UriTemplate must be
        /// strings, so any conversion to a flag happens in the implementation.
        /// </summary>
        [WebGet(UriTemplate = "GetDataFields/{databaseName}/{showArchived}")]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DataField[] GetDataFields(string databaseName, string showArchived);

        [WebGet(UriTemplate = "ListAvailableReportTypes/{databaseName}")]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ManagedList ListAvailableReportTypes(string databaseName);

        /// <summary>
        /// The {*referenceListName} wildcard takes the rest of the path, slashes included, so a
        /// name such as "A/B" arrives whole; the wildcard must stay the last segment.
        /// </summary>
        [WebGet(UriTemplate = "GetReferenceList/{databaseName}/{*referenceListName}")]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ManagedList GetReferenceList(string referenceListName, string databaseName);

        /// <summary>
        /// WebInvoke with no Method means POST, and WrappedRequest makes the body an object with
        /// token, referenceListName and databaseName members.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ManagedList GetReferenceListSecure(string token, string referenceListName, string databaseName);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence AcceptOccurrence(string token, int occurrenceID, OccurrenceAcceptanceType type, string standardEventTemplateName, string username, string password, string accessToken);

        /// <summary>
        /// Takes the same arguments as AcceptOccurrence, except that the occurrence is picked by
        /// its number string rather than its integer ID.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence AcceptOccurrenceByNumber(string token, string occurrenceNumber, OccurrenceAcceptanceType type, string standardEventTemplateName, string username, string password, string accessToken);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence CreateNewOccurrence(string token, Occurrence newOccurrence);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence GetOccurrence(string token, int occurrenceID);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence[] GetOccurrences(string token, OccurrenceQuery query);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        int[] GetOccurrenceIDs(string token, OccurrenceQuery query);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        string GetOccurrenceGotoUrl(string token, int occurrenceID);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void RejectOccurrence(string token, int occurrenceID, string note);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        OccurrenceReportFormData[] GetFormDataByFormIDs(string token, int[] formIDs);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ReportTypeManagedListItem[] GetReportTypesForJobRole(string token);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ReportFormChange[] GetChangedForms(string token, RecordVersion[] reportFormVersions, DateTime lastSynced);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        OccurrenceOperationalDataSet[] GetOperationalDataSets(string token);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        OccurrenceOperationalDataSet UpsertOperationalDataSet(string token, OccurrenceOperationalDataSet operationalDataSet);

        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Occurrence AddNote(string token, int occurrenceID, string note);
    }
}
