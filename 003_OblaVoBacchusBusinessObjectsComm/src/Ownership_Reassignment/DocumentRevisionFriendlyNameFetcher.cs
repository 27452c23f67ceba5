/*
 * Labels a document revision by looking up its document id and status id in two queries and
 * passing both to the document fetcher, so the label shows the document number with that
 * revision's reference.
 */
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class DocumentRevisionFriendlyNameFetcher : DocumentFriendlyNameFetcher
    {
        protected int mRevisionId;

        public DocumentRevisionFriendlyNameFetcher(int revisionId)
            : base(GenerateIdSql("Document", "Document.Revision.DocumentID", "Document.Revision.ID", revisionId),
                   GenerateIdSql("Document", "Document.Revision.StatusID", "Document.Revision.ID", revisionId))
        {
            mRevisionId = revisionId;
        }
    }
}
