/*
 * Declares the document operations, each invoked as a wrapped request that takes a token first and
 * declares ServiceFault as its typed fault. Reads come in three result shapes for each selector:
 * full Document arrays, int ID arrays and DocumentSummary arrays. The selector is a DocumentQuery,
 * a folder ID or a workload. The int[] results have the shape the ByIDs reads accept.
 * Revision-level operations such as tags, check-out/in and URL attachments take a revision ID
 * rather than a document ID.
 */
using System;

using System.ServiceModel;
using System.ServiceModel.Web;

using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Contracts.Service
{
    /// <summary>
    /// IxteLin.Contracts.Service.IDocument specifies the interface for the document service.
    /// </summary>
    [ServiceContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]

    public interface IDocument
    {
        #region Create/Delete/Update
        /// <summary>
        /// With WrappedRequest, each parameter travels as a child element named after it, so
        /// renaming token or newDocument changes the wire contract. The operation returns a
        /// Document.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document CreateNewDocument(string token, Document newDocument);

        #endregion

        #region Read

        /// <summary>
        /// Looks up by integer document ID. The sibling reads below key instead on a document
        /// number, on a number plus revision reference, or on a revision ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document GetDocument(string token, int documentID);

        /// <summary>
        /// Takes the same document ID as GetDocument but returns a FolderDocument instead of a
        /// Document.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        FolderDocument GetDocumentAndFolders(string token, int documentID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document GetDocumentByNumber(string token, string documentNumber);

        /// <summary>
        /// Needs both the document number and a revision reference, whereas GetDocumentByNumber
        /// takes the number alone.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document GetDocumentByRevisionReference(string token, string documentNumber, string documentRevisionReference);

        /// <summary>
        /// Unlike its siblings, this operation leaves RequestFormat unset, so its request format
        /// comes from the endpoint's default rather than being fixed to XML. Its key is a revision
        /// ID, not a document ID.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document GetDocumentByRevisionID(string token, int documentRevisionID);

        /// <summary>
        /// Returns full Document objects for a query. GetDocumentIDs and GetDocumentSummaries take
        /// the same DocumentQuery and return lighter shapes.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document[] GetDocuments(string token, DocumentQuery query);

        /// <summary>
        /// The int[] returned here has the shape that GetDocumentsByIDs and
        /// GetDocumentSummariesByIDs accept, so a caller can fetch IDs first and load records in
        /// later calls.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        int[] GetDocumentIDs(string token, DocumentQuery query);

        /// <summary>
        /// Takes a batch of document IDs as one array element of the wrapped body and returns a
        /// Document array in a single call.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document[] GetDocumentsByIDs(string token, int[] documentIDs);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentSummary[] GetDocumentSummaries(string token, DocumentQuery query);

        /// <summary>
        /// The summary counterpart of GetDocumentsByIDs, taking the same int[] of document IDs.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentSummary[] GetDocumentSummariesByIDs(string token, int[] documentIDs);

        /// <summary>
        /// Keyed by document ID, whereas AddUrlAttachmentItem adds an attachment by revision ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentAttachment GetDocumentAttachment(string token, int documentID);

        /// <summary>
        /// Returns one folder by ID. GetDocumentFolders and GetDocumentFoldersByCategory return
        /// arrays filtered by FolderType, and the latter also filters by a category ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentFolder GetDocumentFolderByID(string token, int folderID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentFolder[] GetDocumentFolders(string token, FolderType type);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentFolder[] GetDocumentFoldersByCategory(string token, FolderType type, int categoryID);

        /// <summary>
        /// The three folder reads share a folderID and differ only in result shape: IDs, full
        /// Documents or DocumentSummary records.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))] 
        int[] GetDocumentIDsByFolder(string token, int folderID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document[] GetDocumentsByFolder(string token, int folderID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentSummary[] GetDocumentSummariesByFolder(string token, int folderID);

        /// <summary>
        /// Takes the note as plain text together with the document ID and returns a Document.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document AddNote(string token, int documentID, string note);

        /// <summary>
        /// The three workload reads take a DocumentWorkloadType and mirror the folder reads' ID,
        /// Document and summary shapes. GetWorkloads returns DocumentWorkload records instead.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        int[] GetDocumentIDsByWorkload(string token, DocumentWorkloadType workload);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document[] GetDocumentsByWorkload(string token, DocumentWorkloadType workload);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentSummary[] GetDocumentSummariesByWorkload(string token, DocumentWorkloadType workload);

        /// <summary>
        /// Besides the session token, this operation takes userName, password and accessToken as
        /// separate named elements of the wrapped body, alongside the document ID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document AcknowledgeDocument(string token, int documentID, string userName, string password, string accessToken);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        DocumentWorkload[] GetWorkloads(string token);

        /// <summary>
        /// Tag operations address a revision by revisionID. Adding a tag takes its source,
        /// reference and text together. Each of the three Update operations below changes one of
        /// these fields on a tag identified by tagID.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void AddDocumentRevisionTag(string token, int revisionID, string tagSource, string tagReference, string tagText);

        /// <summary>
        /// Returns nothing, so a declared ServiceFault is the typed way a failure reaches the
        /// caller.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void RemoveDocumentRevisionTag(string token, int revisionID, int tagID);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void UpdateDocumentRevisionTagSource(string token, int revisionID, int tagID, string tagSource);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void UpdateDocumentRevisionTagReference(string token, int revisionID, int tagID, string tagReference);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        void UpdateDocumentRevisionTagText(string token, int revisionID, int tagID, string tagText);

        /// <summary>
        /// Revises an active document and makes the latest revision Active (will provide a transition period)
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document ReviseDocumentToActive(string token, int documentID, string newRevisionReference, DateTime activeDate,
            string changeDetails, DocumentStatusType deactivatedRevisionStatus, bool keepCopyHoldersFromCurrentRevision);
        
        /// <summary>
        /// AddUrlAttachmentItem: Add an url as an attachment item to a document
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document AddUrlAttachmentItem(string token, int revisionID, string newURL);

        /// <summary>
        /// Works on a document ID, not a revision ID, and returns the resulting Document.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document DistributeActiveDocument(string token, int documentID);

        /// <summary>
        /// The status is a DocumentStatusType, the same enum that ReviseDocumentToActive takes for
        /// the revision it deactivates.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        Document DeactivateDocument(string token, int documentID, DocumentStatusType status);

        /// <summary>
        /// Check-out and check-in take the same revisionId and externalId arguments and report
        /// their outcome as a bool rather than a Document.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        bool DocumentCheckOut(string token, int revisionId, string externalId);

        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        bool DocumentCheckIn(string token, int revisionId, string externalId);

        /// <summary>
        /// Returns a string for a document ID. IIncident declares the matching GetIncidentUrlById.
        /// </summary>
        [OperationContract, WebInvoke(RequestFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        [FaultContract(typeof(ServiceFault))]
        string GetDocumentUrlById(string token, int documentId);

        #endregion
    }
}
