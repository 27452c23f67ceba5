/*
 * Holds a document folder's published-to entries as a child collection. It supplies the base
 * FolderPublishedToItemsCollection with the fetch procedure name, the per-row factory and a
 * factory for new entries. DocumentFolder creates it empty for new folders, or loads it with
 * itself as parent.
 */
using System;
using System.Linq;
using CSLA;
using DataAccess = GotDotNet.ApplicationBlocks.Data;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFolderPublishedToItemsCollection : GQ.FolderPublishedToItemsCollection {

        #region Constructor

        private DocumentFolderPublishedToItemsCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion

        #region Factory Methods

        internal static DocumentFolderPublishedToItemsCollection NewDocumentFolderPublishedToItemsCollection() {
            return new DocumentFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// The base Fetch runs FetchSprocName for the parent and builds each row with
        /// PopulateChildObject.
        /// </summary>
        internal static DocumentFolderPublishedToItemsCollection GetDocumentFolderPublishedToItemsCollection(DocumentFolder parent) {
            DocumentFolderPublishedToItemsCollection newObj = new DocumentFolderPublishedToItemsCollection();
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
            return DocumentFolderPublishedToItem.GetDocumentFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName {
            get { return "SelectDocumentFolderPublishedToItemsByDocumentFolderIDOnDocumentFolderID"; }
        }
        #endregion
        /// <summary>
        /// Builds a new entry for either a person or a group. The same id and name go into PersonID
        /// and PersonName when isGroup is false, and into GroupID and GroupName when it is true;
        /// the other pair is not set. For example, (5, "Sales", true) sets GroupID 5 and GroupName
        /// "Sales". The entry's own ID is separate and comes from Session2.NewID.
        /// </summary>
        protected override GQ.FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup) {
            DocumentFolderPublishedToItem item = DocumentFolderPublishedToItem.NewDocumentFolderPublishedToItem();
            if (!isGroup) {
                item.PersonID = id;
                item.PersonName = name;
            } else {
                item.GroupID = id;
                item.GroupName = name;
            }
            return item;
        }
    }

}
