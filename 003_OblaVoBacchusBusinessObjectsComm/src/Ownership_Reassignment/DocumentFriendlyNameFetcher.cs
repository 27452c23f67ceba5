/*
 * Labels a document as "number - (revision reference)" by querying the Document context,
 * optionally narrowed to one revision status. The revision, change request, copyholder and
 * approval fetchers build on this class and reuse mStatusId and mDocumentNumber.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class DocumentFriendlyNameFetcher : FriendlyNameFetcher2
    {
        protected int mDocumentId;
        /// <summary>
        /// Revision status that narrows the query; -1 means no status clause, so every matching row
        /// is read and the last one sets the root label.
        /// </summary>
        protected int mStatusId;
        /// <summary>
        /// Document number from the last row read; it is set while reading results, not by a
        /// constructor.
        /// </summary>
        protected string mDocumentNumber;

        public DocumentFriendlyNameFetcher(int documentId)
            : this(documentId, -1)
        {

        }

        public DocumentFriendlyNameFetcher(int documentId, int statusId)
        {
            mDocumentId = documentId;
            mStatusId = statusId;
        }

        protected override string Context
        {
            get { return "Document"; }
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
                    // Copies the cached root label without reading this row, so the leaf stays
                    // empty unless RootIdentifier was read first.
                    mLeafIdentifier = mRootIdentifier;
                }
            }
        }

        protected override Condition CreateRootFilter()
        {
            var condition = new SimpleCondition("Document.ID", Operator.Equal, mDocumentId);
            if (mStatusId == -1)
                return condition;
            var andCond = new Condition[] { condition, new SimpleCondition("Document.Revision.StatusID", Operator.Equal, mStatusId) };
            return new Conjunction(andCond);
        }

        protected override string[] CreateRootFields()
        {
            return new List<string> { "Document.Number", "Document.Revision.RevisionReference" }.ToArray();
        }

        protected override Condition CreateLeafFilter()
        {
            return CreateRootFilter();
        }

        protected override string[] CreateLeafFields()
        {
            return CreateRootFields();
        }
    }
}
