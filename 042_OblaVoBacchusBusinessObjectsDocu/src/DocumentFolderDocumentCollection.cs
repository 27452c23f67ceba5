/*
 * Holds the documents in a folder as a child collection and plugs document-specific pieces into
 * FolderRelatedObjectsCollection: the stored procedure used to fetch, the per-row factory, and the
 * factory for an entry added by document ID. DocumentFolder creates it empty for new ReadOnly
 * folders, or loads it through GetDocumentFolderDocumentCollection with itself as parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using DataAccess = GotDotNet.ApplicationBlocks.Data;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFolderDocumentCollection : GQ.FolderRelatedObjectsCollection {

        #region Constructor

        private DocumentFolderDocumentCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// Typed indexer; yields null rather than throwing if the slot holds some other type.
        /// </summary>
        public DocumentFolderDocument this[int index] {
            get {
                return List[index] as DocumentFolderDocument;
            }
        }

        #endregion

        #region Add methods
        /// <summary>
        /// Goes through the base AddItem, so any rule about duplicates is the base's.
        /// </summary>
        public void Add(DocumentFolderDocument item) {
            AddItem(item);
        }
        #endregion

        #region Factory Methods

        internal static DocumentFolderDocumentCollection NewDocumentFolderDocumentCollection() {
            return new DocumentFolderDocumentCollection();
        }

        /// <summary>
        /// Loads the folder's documents through the base Fetch, which uses FetchSprocName and
        /// PopulateChildObject.
        /// </summary>
        internal static DocumentFolderDocumentCollection GetDocumentFolderDocumentCollection(DocumentFolder parent) {
            DocumentFolderDocumentCollection newObj = new DocumentFolderDocumentCollection();
            newObj.Fetch(parent);
            return newObj;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Populate collection from the database
        /// </summary>
        /// <param name="reader">A Data Reader object.</param>
        protected override GQ.BacchusBusinessBase2 PopulateChildObject(CSLA.Data.SafeDataReader reader) {
            return DocumentFolderDocument.GetDocumentFolderDocument(reader);
        }

        /// <summary>
        /// Called by the base with a document ID, which becomes the new entry's ID.
        /// </summary>
        protected override GQ.FolderRelatedObject CreateNewRelatedObject(int ID) {
            return DocumentFolderDocument.NewDocumentFolderDocument(ID);
        }

        /// <summary>
        /// Stored procedure the base Fetch runs for the parent folder.
        /// </summary>
        protected override string FetchSprocName {
            get { return "SelectDocumentFolderDocumentsByDocumentFolderIDOnDocumentFolderID"; }
        }
        #endregion
    }
}
