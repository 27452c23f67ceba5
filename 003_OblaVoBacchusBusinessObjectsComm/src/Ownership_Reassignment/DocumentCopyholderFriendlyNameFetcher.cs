/*
 * Labels a document copyholder with the document number and revision reference of the revision it
 * holds, and adds a Copyholder suffix to the leaf. The constructor turns the copyholder into its
 * revision id for the revision fetcher, and both queries are the inherited document ones.
 */
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class DocumentCopyholderFriendlyNameFetcher : DocumentRevisionFriendlyNameFetcher
    {
        protected int mCopyHolderId;

        public DocumentCopyholderFriendlyNameFetcher(int copyHolderId)
            : base(GenerateIdSql("Document", "Document.Revision.CopyHolder.RevisionID", "Document.Revision.CopyHolder.ID", copyHolderId))
        {
            mCopyHolderId = copyHolderId;
        }

        protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
        {
            if (identifierType == IdentifierType.Root)
            {
                mDocumentNumber = reader.GetString(0);
                string revReference = reader.GetString(1);
                mRootIdentifier = string.Format("{0} - ({1})", mDocumentNumber, revReference);
            }
            else if (identifierType == IdentifierType.Leaf)
            {
                if (string.IsNullOrEmpty(mLeafIdentifier))
                {
                    // Reads the same two document columns as the root query; for number D1 and
                    // revision B the leaf is "D1 - (B) - Copyholder".
                    mDocumentNumber = reader.GetString(0);
                    string revReference = reader.GetString(1);
                    mLeafIdentifier = string.Format("{0} - ({1}) - Copyholder", mDocumentNumber, revReference);
                }
            }
        }
    }
}
