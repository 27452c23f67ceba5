/*
 * Records that a document folder is published to a person or a group.
 * DocumentFolderPublishedToItemsCollection creates new entries and builds loaded ones from reader
 * rows. FolderIDString gives the base class the folder-ID column name.
 */
using System;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using DataAccess = GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFolderPublishedToItem : GQ.FolderPublishedToItem {

        #region Constructors
        private DocumentFolderPublishedToItem() {
            /* require use of factory method */
            MarkAsChild();
        }

        private DocumentFolderPublishedToItem(int ID)
            : this() {
            SetID(ID);
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Unlike DocumentFolderDocument, a new entry gets its own ID from Session2.NewID; the
        /// collection then fills in the person or group fields.
        /// </summary>
        internal static DocumentFolderPublishedToItem NewDocumentFolderPublishedToItem() {
            return new DocumentFolderPublishedToItem(CSLAUtils.Session.Session2.NewID);
        }

        internal static DocumentFolderPublishedToItem GetDocumentFolderPublishedToItem(CSLA.Data.SafeDataReader reader) {
            DocumentFolderPublishedToItem newObj = new DocumentFolderPublishedToItem();
            newObj.Fetch(reader);
            return newObj;
        }

        #endregion

        protected override string FolderIDString {
            get { return "DocumentFolderID"; }
        }
    }
}
