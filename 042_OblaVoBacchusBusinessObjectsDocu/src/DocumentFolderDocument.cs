/*
 * Represents one document held in a document folder. It adds only construction to
 * FolderRelatedObject: factories for an empty entry, for an entry with a given document ID, and
 * for one filled from a data-reader row. DocumentFolderDocumentCollection uses the ID and reader
 * factories.
 */
using System;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using DataAccess = GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFolderDocument : OblaVo.Bacchus.BusinessObjects.Common.FolderRelatedObject {

        #region Constructors

        private DocumentFolderDocument() {
            /* require use of factory method */
            MarkAsChild();
        }

        /// <summary>
        /// The ID set here is the document's own ID, not a freshly generated one as in
        /// DocumentFolderPublishedToItem.
        /// </summary>
        private DocumentFolderDocument(int documentID)
            : this() {
            SetID(documentID);
        }
        #endregion

        #region Factory Methods

        internal static DocumentFolderDocument NewDocumentFolderDocument() {
            return new DocumentFolderDocument();
        }
        internal static DocumentFolderDocument NewDocumentFolderDocument(int documentID) {
            return new DocumentFolderDocument(documentID);
        }

        internal static DocumentFolderDocument GetDocumentFolderDocument(CSLA.Data.SafeDataReader reader) {
            DocumentFolderDocument newObj = new DocumentFolderDocument();
            newObj.Fetch(reader);
            return newObj;
        }

        #endregion

    }

}
