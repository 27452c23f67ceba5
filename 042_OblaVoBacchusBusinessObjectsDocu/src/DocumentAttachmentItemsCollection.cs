using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	#region DocumentAttachmentItemsCollection

	/// <summary>
	/// Collection of DocumentAttachmentItem objects.
	/// </summary>
    [Serializable()]
    public class DocumentAttachmentItemsCollection : AttachmentItemsCollection
	{
        #region Member Variables
        
        /// <summary>
        /// Holds the large-file items found in the deleted list at the start of Update, so their
        /// physical files can be removed after the save. It stays null until Update has run once.
        /// </summary>
        private List<DocumentAttachmentItem> _deletedAttachmentItems;

        #endregion

        #region Methods

        /// <summary>
        /// Removes only the first item whose ID matches. It returns at once, so the loop never goes
        /// on over a list that has just changed.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (DocumentAttachmentItem DocumentAttachmentItem in List)
            {
                if (DocumentAttachmentItem.ID.Equals(ID))
                {
                    Remove(DocumentAttachmentItem);
                    return;
                }
            }
        }

        /// <summary>
        /// Replace the items of this collection with copies of the given items.
        /// </summary>
        /// <param name="attachmentItems"></param>
        internal void ApplyAttachmentItems(DocumentAttachmentItemsCollection attachmentItems)
        {
            // Clearing first makes this a full replacement rather than a merge. Each copy takes
            // the storage type of the parent DocumentAttachment, so the parent must be set and
            // must be of that type.
            this.Clear();
            foreach (DocumentAttachmentItem item in attachmentItems)
            {
                this.Add(DocumentAttachmentItem.NewDocumentAttachmentItem(item, (this.Parent as DocumentAttachment).StorageType));
            }
        }

        /// <summary>
        /// Works on the given collection, not on this one. For each item it drops the read-only
        /// copy of the file data and puts the real extension back into the display name.
        /// </summary>
        internal void ClearReadOnlyFileData(DocumentAttachmentItemsCollection attachmentItems)
        {
            foreach (DocumentAttachmentItem item in attachmentItems)
            {
                item.ReadOnlyFileData = null;
                item.ReadOnlyFileSize = 0;
                // The extension is swapped only when the display name lacks the real one. For
                // example, "plan.pdf" with Extension ".docx" and ReadOnlyFileExtension ".pdf"
                // becomes "plan.docx", while a name that already holds ".docx" is left as it is.
                item.DisplayFileName = !item.DisplayFileName.Contains(item.Extension) && !string.IsNullOrEmpty(item.ReadOnlyFileExtension) ? item.DisplayFileName.Replace(item.ReadOnlyFileExtension, item.Extension) : item.DisplayFileName;
                item.ReadOnlyFileExtension = String.Empty;
            }
        }


        /// <summary>
        /// Call this after Update. An item is removed from disk only if it is no longer in the live
        /// list and has a display name. The pending list is then emptied, so a second call does
        /// nothing.
        /// </summary>
        public void HandleDeletedIndividualLargeAttachmentPhysicalFile()
        {
            // This assumes the parent is an Attachment, since its ID, Module and ObjectType build
            // the physical path.
            Attachment parent = this.Parent as Attachment;

            if (_deletedAttachmentItems == null)
            {
                return;
            }

            foreach (AttachmentItem item in _deletedAttachmentItems)
            {
                if (!this.List.Contains(item) && !String.IsNullOrEmpty(item.DisplayFileName))
                {
                    item.DeleteLargeAttachmentPhysicalFile(parent.ID, parent.Module, parent.ObjectType);
                }
            }
            _deletedAttachmentItems.Clear();
        }

        public bool Contains(DocumentAttachmentItem item)
        {
            foreach (DocumentAttachmentItem DocumentAttachmentItem in List)
            {
                if (DocumentAttachmentItem.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(int ID)
        {
            foreach (DocumentAttachmentItem DocumentAttachmentItem in List)
            {
                if (DocumentAttachmentItem.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(DocumentAttachmentItem item)
        {
            foreach (DocumentAttachmentItem DocumentAttachmentItem in deletedList)
            {
                if (DocumentAttachmentItem.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (DocumentAttachmentItem DocumentAttachmentItem in deletedList)
            {
                if (DocumentAttachmentItem.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Constructor. This method should not be directly used outside of the factory methods below.
        /// </summary>
        protected DocumentAttachmentItemsCollection() 
		{
			/////////////////////////////////////
			// Factory methods are used        //
			// so make constructor protected.  //
			/////////////////////////////////////
            AllowSort               = true;
            AllowFind               = true;
            
            // As a child collection it is saved through its parent, not on its own.
            MarkAsChild();
		}

        /// <summary>
        /// Creates a new instance of the object. 
        /// </summary>
        /// <returns>New DocumentAttachment Items collection</returns>
        internal static DocumentAttachmentItemsCollection NewDocumentAttachmentItemsCollection()
        {
            //////////////////////////////////////////
            // Methods are hidden to facilitate     //
            // navigation through the object graph. //
            //////////////////////////////////////////
            return new DocumentAttachmentItemsCollection();
        }

        #region Containment Methods

        /// <summary>
        /// Creates a new instance of the object and loads it with data from the given data source. 
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        internal static DocumentAttachmentItemsCollection GetDocumentAttachmentItemsCollection(Document parent)
        {
            DocumentAttachmentItemsCollection collection = new DocumentAttachmentItemsCollection();
            collection.Fetch(parent);
            return collection;
        }

        /// <summary>
        /// Retrieves data from the underlying data source.
        /// </summary>
        /// <param name="parent"></param>
        protected void Fetch(Document parent)
        {

            // Loads every item row for the parent's ID, then takes a checksum of the loaded state.
            // That checksum is what the concurrency check compares against later.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, SprocName, parent.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                AddRecordToList(reader);
                            }
                            // The checksum is taken only after all rows are added, so it stands
                            // for the whole fetched set.
                            CalculateChecksum();
                        }
                        finally
                        {
                            //drain the result set
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Adds a record to the list of DocumentAttachment Items retrieved from the underlying data source.
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void AddRecordToList(SafeDataReader reader)
        {
            // This is virtual so the change-attachment subclass can build its own item type from
            // the same reader.
            this.List.Add(DocumentAttachmentItem.GetDocumentAttachmentItem(reader));
        }

        /// <summary>
        /// Get the SQL sproc for fetching the attachment items.
        /// </summary>
        protected virtual string SprocName
        {
            // This is virtual so a subclass can point the same Fetch at its own stored procedure.
            get { return "SelectDocumentAttachmentItemsByRevisionIDOnRevisionID"; }
        }

        #endregion 

        #endregion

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
            // Returns the server-side copy of this collection, reached through the parent
            // Document's DocumentAttachment.
            return (parentServerObject as Document).DocumentAttachment.AttachmentItems;
            }

            return null;
        }

        /// <summary>
        /// If the server copy's checksum differs from the one captured at fetch, someone else
        /// changed the items since then. The error is raised on the owning attachment, not on the
        /// collection.
        /// </summary>
        protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
            DocumentAttachmentItemsCollection collection = serverCollection as DocumentAttachmentItemsCollection;
            if (collection != null && collection.mChecksum != mChecksum)
            {
                (parentObject as Document).DocumentAttachment.SetConcurrencyError();
            }
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            DocumentAttachmentItemsCollection collection = coll as DocumentAttachmentItemsCollection;
            // This casts with "as" and uses the result without a null check, so the argument must
            // be a DocumentAttachmentItemsCollection.
            this.mChecksum = collection.mChecksum;
        }

        #endregion

        #region Server-side internal methods
        
        #endregion

        #region Public methods
        
        /// <summary>
        /// Create a new item on the list 
        /// </summary>
        /// <returns></returns>
        public override AttachmentItem AddNewAttachmentItem()
        {
            // Passing DateTime.MinValue still yields a formatted "g" string, not an empty date.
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
            DocumentAttachmentItem itemToAdd = DocumentAttachmentItem.NewDocumentAttachmentItem();

            itemToAdd.SourceLocation = sourcePath;
            itemToAdd.DisplayFileName = displayFileName;
            itemToAdd.RelativePath = displayPath;
            itemToAdd.FileSize = fileSize;
            // The "g" format follows the current culture, so the stored text depends on the locale
            // of the thread.
            itemToAdd.ModifiedDate = modifiedDate.ToString("g");

            List.Add(itemToAdd);            
            return itemToAdd;
        }

        /// <summary>
        /// Large-file items have to be captured before base.Update runs, because the base save may
        /// clear the deleted list.
        /// </summary>
        public override void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {
            // A new list on every update, so items from an earlier save are never processed twice.
            _deletedAttachmentItems = new List<DocumentAttachmentItem>();

            // IF A LARGE ATTACHMENT THAT IS DELETED BECOMES A FILE ATTACHMENT, WE NEED TO HANDLE PHYSICAL DELETION.

            foreach (DocumentAttachmentItem item in deletedList)
            {
                if (item.IsLargeFileAttachment)
                {
                    _deletedAttachmentItems.Add(item);
                }
            }
            base.Update(parent, updateArgs);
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
        #endregion
	}
	#endregion
}
