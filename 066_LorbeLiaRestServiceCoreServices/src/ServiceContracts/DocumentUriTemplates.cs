/*
 * Relative UriTemplate strings for the document REST operations, referenced by the WebGet
 * attributes of IDocumentService. Each path names a status collection (active, draft or
 * draftapproved) or a specific revision. Brace placeholders, query values included, bind to
 * operation parameters of the same name. Example: SearchActiveDocuments with searchTerms pump
 * matches documents/active?terms=pump. DocumentRevisionAttachment with number D-100, revision 2
 * and attID 7 matches documents/revision/attachment?number=D-100&revision=2&attID=7.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace LorbeLiaRestService.CoreServices.ServiceContracts
{
    public static class DocumentUriTemplates
    {
        public const string ActiveDocumentList = "documents/active";
        public const string DraftDocumentList = "documents/draft";
        public const string DraftApprovedDocumentList = "documents/draftapproved";
        public const string SearchActiveDocuments = "documents/active?terms={searchTerms}";
        public const string SearchDraftDocuments = "documents/draft?terms={searchTerms}";
        public const string SearchDraftApprovedDocuments = "documents/draftapproved?terms={searchTerms}";
        public const string ActiveDocument = "documents/active/attachment?number={number}";
        public const string DraftDocument = "documents/draft/attachment?number={number}";
        public const string DraftApprovedDocument = "documents/draftapproved/attachment?number={number}";
        public const string DocumentRevision = "documents/revision?number={number}&revision={revision}";
        public const string ActiveDocumentAttachment = "documents/active/attachment?number={number}&attID={attID}";
        public const string DraftDocumentAttachment = "documents/draft/attachment?number={number}&attID={attID}";
        public const string DraftApprovedDocumentAttachment = "documents/draftapproved/attachment?number={number}&attID={attID}";
        public const string DocumentRevisionAttachment = "documents/revision/attachment?number={number}&revision={revision}&attID={attID}";
    }
}
