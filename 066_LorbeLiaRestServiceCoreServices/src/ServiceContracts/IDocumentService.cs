using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace LorbeLiaRestService.CoreServices.ServiceContracts
{
    /// <summary>
    /// The Documents REST Service allows selected documents to be retrieved from the LorbeLia database for use by external systems.
    /// </summary>
    [ServiceContract]
    public interface IDocumentService
    {
        /// <summary>
        /// Returns a list of active Documents matching the search criteria.
        /// </summary>
        /// <param name="searchTerms">
        /// The search terms.
        /// </param>
        /// <returns>
        /// A list of documents available to the currently authenticated user and matching the specified search criteria.
        /// </returns>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.SearchActiveDocuments)]
        Stream SearchActive(string searchTerms);

        /// <summary>
        /// Searches draft documents with the same terms query used by SearchActive.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.SearchDraftDocuments)]
        Stream SearchDraft(string searchTerms);

        /// <summary>
        /// Searches draft-approved documents.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.SearchDraftApprovedDocuments)]
        Stream SearchDraftApproved(string searchTerms);

        /// <summary>
        /// Returns void, so the content has to be written to the HTTP response directly.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.DocumentRevision)]
        void GetDocumentRevision(string number, string revision);

        /// <summary>
        /// attID is a string because UriTemplate query variables bind to strings here; it has to be
        /// parsed as an integer ID.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.ActiveDocumentAttachment)]
        void GetActiveDocumentAttachment(string number, string attID);

        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.DraftDocumentAttachment)]
        void GetDraftDocumentAttachment(string number, string attID);

        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.DraftApprovedDocumentAttachment)]
        void GetDraftApprovedDocumentAttachment(string number, string attID);

        /// <summary>
        /// Fetches one attachment of a specific revision; all three query values are required by
        /// the template.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = DocumentUriTemplates.DocumentRevisionAttachment)]
        void GetDocumentRevisionAttachment(string number, string revision, string attID);
    }
}
