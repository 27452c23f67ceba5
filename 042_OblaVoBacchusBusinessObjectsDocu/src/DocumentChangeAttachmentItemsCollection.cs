using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    #region DocumentChangeAttachmentItemsCollection

    /// <summary>
    /// Collection of DocumentChangeAttachmentItem objects.
    /// </summary>
    [Serializable()]
    public class DocumentChangeAttachmentItemsCollection : DocumentAttachmentItemsCollection
    {
        #region Constructors

        /// <summary>
        /// Constructor. This method should not be directly used outside of the factory methods below.
        /// </summary>
        private DocumentChangeAttachmentItemsCollection() { }

        /// <summary>
        /// Create a new item on the list 
        /// </summary>
        /// <returns></returns>
        public override AttachmentItem AddNewAttachmentItem()
        {
            // This overrides the base method so that new items are change items rather than
            // document attachment items.
            return AddNewAttachmentItem("", "", "", 0, DateTime.MinValue);
        }

        /// <summary>
        /// Create a new item on the list with the given values
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="displayFileName"></param>
        /// <param name="displayPath"></param>
        /// <param name="fileSize"></param>
        /// <param name="modifiedDate"></param>
        /// <returns></returns>
        public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate)
        {
            AttachmentItem itemToAdd = DocumentChangeAttachmentItem.NewDocumentChangeAttachmentItem();

            itemToAdd.SourceLocation = sourcePath;
            itemToAdd.DisplayFileName = displayFileName;
            itemToAdd.RelativePath = displayPath;
            itemToAdd.FileSize = fileSize;
            itemToAdd.ModifiedDate = modifiedDate.ToString("g");

            List.Add(itemToAdd);
            return itemToAdd;
        }
        #endregion Constructors

        #region Containment Methods

        /// <summary>
        /// Creates a new instance of the object. 
        /// </summary>
        /// <returns></returns>
        internal static DocumentChangeAttachmentItemsCollection NewDocumentChangeAttachmentItemsCollection()
        {
            return new DocumentChangeAttachmentItemsCollection();
        }

        /// <summary>
        /// Creates a new instance of the object and loads it with data from the given data source. 
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        internal static DocumentAttachmentItemsCollection GetDocumentChangeAttachmentItemsCollection(Document parent)
        {
            // This builds the change-specific collection, so Fetch uses the overridden SprocName
            // and AddRecordToList.
            DocumentChangeAttachmentItemsCollection collection = new DocumentChangeAttachmentItemsCollection();
            collection.Fetch(parent);
            return collection;
        }

        /// <summary>
        /// Adds a record to the list of DocumentAttachment Items retrieved from the underlying data source.
        /// </summary>
        /// <param name="reader"></param>
        protected override void AddRecordToList(SafeDataReader reader)
        {
            this.List.Add(DocumentChangeAttachmentItem.GetDocumentChangeAttachmentItem(reader));
        }

        #endregion Containment Methods

        #region Properites
        /// <summary>
        /// Get the SQL sproc for fetching the attachment items.
        /// </summary>
        protected override string SprocName
        {
            get { return "SelectDocumentChangeAttachmentItemsByRevisionIDOnRevisionID"; }
        }

        #endregion Properties

        #region Server-side methods

        /// <summary>
        /// return the correct child server-side collection on thge server-side parent
        /// </summary>
        /// <param name="parentServerObject"></param>
        /// <returns></returns>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Document).DocumentChangeAttachment.AttachmentItems;
            }

            return null;
        }

        protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
            DocumentChangeAttachmentItemsCollection collection = serverCollection as DocumentChangeAttachmentItemsCollection;
            // A checksum mismatch means a concurrent edit. The error is raised on the change
            // attachment.
            if (collection != null && collection.mChecksum != mChecksum)
            {
                (parentObject as Document).DocumentChangeAttachment.SetConcurrencyError();
            }
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            DocumentChangeAttachmentItemsCollection collection = coll as DocumentChangeAttachmentItemsCollection;
            this.mChecksum = collection.mChecksum;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Used by CSLA internal code. 
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(DocumentAttachmentItemsCollection)) { }
        }

        #endregion Criteria
    }
    #endregion

}
