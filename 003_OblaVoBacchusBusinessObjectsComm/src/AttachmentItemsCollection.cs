using System;
using System.Collections;
using CSLA;
using CSLA.Server;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Provides a collection of AttachmentItem objects and establishes common CSLA base business
    /// collection functionality
    /// </summary>
    [Serializable]
    public abstract class AttachmentItemsCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// used to upload and download files to db
        /// </summary>
        [NonSerialized, NotUndoable]
        private ContentUploader mContentUploader;

        /// <summary>
        /// Taken from the IsIndex values when fetched; a different checksum on the server means
        /// another user changed the collection.
        /// </summary>
        protected string mChecksum = string.Empty;
        protected AttachmentItemsCollection() { }


        /// <summary>
        /// Abstract method that adds a new attachment item to the attachment collection.
        /// </summary>
        /// <returns>new attachment item</returns>
        public abstract AttachmentItem AddNewAttachmentItem();


        /// <summary>
        /// Abstract method that adds a new attachment item to the attachment collection.
        /// initialized with supplied parameters
        /// </summary>
        /// <param name="sourcePath">the path to download from if not in local repository</param>
        /// <param name="fileName">the name of the new item</param>
        /// <param name="relativePath">the relative path to display to the user</param>
        /// <param name="fileSize">the size of the file in bytes</param>
        /// <param name="modifiedDate">the date the file was last updated</param>
        /// <returns></returns>
        public abstract AttachmentItem AddNewAttachmentItem(string sourcePath, string fileName,
                                                                                            string relativePath, long fileSize, DateTime modifiedDate);


        /// <summary>
        /// returns true if the collection has any AttachmentItems that are persisted in the db
        /// </summary>
        /// <returns></returns>
        public bool HasSavedItems()
        {
            // True when any item has been saved before; an empty collection gives false.
            return Enumerable.Cast<AttachmentItem>(List).Any(attachmentItem =>
            {
                return !attachmentItem.IsNew;
            });

        }

        public ContentUploader Uploader
        {
            get
            {
                // Built on first use and kept until EndUpload, so all items in one update share a
                // single uploader.
                if (mContentUploader == null)
                {
                    var attachment = Parent as Attachment;
                    if (attachment == null)
                        return null;

                    var provider = attachment.AttachmentProvider;

                    // Returns null without a provider, and callers then skip uploading.
                    if (provider != null)
                        mContentUploader = new ContentUploader(provider);
                }
                return mContentUploader;
            }
        }

        /// <summary>
        /// Allows index based access to the attachment item
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public new AttachmentItem this[int index]
        {
            get { return List[index] as AttachmentItem; }
        }


        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(AttachmentItem item)
        {
            // Add and Remove use Equals, so adding an item already present is ignored, as is
            // removing one that is not.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Determines if an item is the collection.
        /// </summary>
        /// <param name="file">The item to test.</param>
        /// <returns>A value indicating if the item is in the collection.</returns>
        public bool Contains(AttachmentItem file)
        {
            foreach (AttachmentItem attItem in List)
                if (attItem.Equals(file))
                    return true;
            return false;
        }

        public void Remove(AttachmentItem item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// called when the owner changes storage type - paths need to be recalculated
        /// </summary>
        internal void InvalidateItemPaths()
        {
            // BeginUpdate and EndUpdate bracket the loop so changes are raised once rather than
            // per item.
            this.BeginUpdate();
            foreach (AttachmentItem att in List)
            {
                //clear cache
                att.mDisplayPathIsValid = false;
            }
            this.EndUpdate();
        }

        protected void CalculateChecksum()
        {
            mChecksum = ConcurrencyUtils.GenerateMD5Checksum(this, "IsIndex");
        }

        /// <summary>
        /// the count of actual files in the collection
        /// </summary>
        public int AttachmentItemCount
        {
            get
            {
                int counter = 0;
                foreach (AttachmentItem attachItem in List)
                {
                    // URL items are not counted as files.
                    if (!attachItem.IsURL)
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }

        /// <summary>
        /// returns true if the collection has an attachment item flagged as index
        /// </summary>
        public bool HasIndex
        {
            get
            {
                foreach (AttachmentItem item in List)
                {
                    if (item.IsIndex)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// when in linked archive mode, indicates whether files should remain where they
        /// are when they are attached
        /// </summary>
        public bool DeleteAfterUpload
        {
            get
            {
                var att = this.Parent as Attachment;
                return (att != null && att.RemoveFiles);
            }
        }

        /// <summary>
        /// the number of items in the deleted collection
        /// NB those objects that were never saved don't count
        /// </summary>
        public int DeletedUpdatedCount
        {
            get
            {
                int count = 0;
                foreach (AttachmentItem att in deletedList)
                {
                    // Items never saved have no stored row, so they are left out even when
                    // deleted.
                    if (!att.IsNew && att.ManagedFile)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// returns an arraylist of delete objects including all those items in the collection
        /// regardless of their state
        /// </summary>
        /// <param name="canDeleteRoot">can we delete the root file, </param>
        /// <param name="parentIsDeletedAndManaged">is the parent object deleted - if this is true the entire collection can be deleted</param>
        /// <returns></returns>
        public ArrayList GetDeletedLinkedItemsList(bool canDeleteRoot, bool parentIsDeletedAndManaged)
        {
            ArrayList res = new ArrayList();
            //all deleted items in this collection
            foreach (AttachmentItem att in deletedList)
            {
                // The root file may be deleted only when allowed or when the item has a relative
                // path below it.
                if (!att.IsNew && att.ManagedFile)
                    res.Add(new PathDeleteInfo(att.AbsolutePath, (canDeleteRoot || att.RelativePath.Trim().Length > 0)));
            }
            //check nondeleted items as well
            foreach (AttachmentItem att in List)
            {
                // Items still in the list are included only when the whole parent is deleted and
                // managed.
                if (!att.IsNew && parentIsDeletedAndManaged)
                    res.Add(new PathDeleteInfo(att.AbsolutePath, (canDeleteRoot || att.RelativePath.Trim().Length > 0)));
            }


            return res;
        }


        protected override void OnRemoveComplete(int index, object value)
        {
            // Flags the removed item as managed only when its parent stores files as system
            // managed linked.
            base.OnRemoveComplete(index, value);
            (value as AttachmentItem).ManagedFile = ((Attachment)Parent).StorageType == FileStorageType.SystemManagedLinked;
        }

        private bool mValidating = false;
        /// <summary>
        /// Invalidates all other index files
        /// </summary>
        /// <param name="newIndex"></param>
        internal void ValidateIndex(AttachmentItem newIndex)
        {
            if (!mValidating)
            {
                // Set before the loop because clearing another item's IsIndex calls back here; the
                // guard ends the recursion.
                mValidating = true;
                try
                {
                    //if the file is going to be valid, it needs to be unique
                    foreach (AttachmentItem item in List)
                    {
                        if (!item.Equals(newIndex))
                        {
                            if (item.IsIndex)
                            {
                                item.BeginUpdate();
                                item.IsIndex = false;
                                item.EndUpdate();
                            }
                        }
                    }
                }
                finally
                {
                    // Reset in finally so an exception cannot leave index checks turned off.
                    mValidating = false;
                }
            }
        }

        /// <summary>
        /// the total size of all the files combined not including url links
        /// </summary>
        public long TotalFileSize
        {
            get
            {
                long size = 0;
                foreach (AttachmentItem attachItem in List)
                {
                    //we don't care if the item is new - it's not in the deleted list yet
                    if (!attachItem.IsURL)
                    {
                        // Adds all non-URL items, new or saved, e.g. 2 files of 100 and 250 bytes
                        // plus one link gives 350.
                        size += attachItem.FileSize;
                    }
                }
                return size;
            }
        }

        /// <summary>
        /// indicates whether the collection contains local references that will
        /// need migrating to a network share before the attachments can be used
        /// by the rest of the system
        /// </summary>
        public bool ContainsLocalPaths
        {
            get
            {
                // Only linked storage can hold local paths that need moving.
                if (((Attachment)Parent).StorageType != FileStorageType.Linked)
                    return false;

                foreach (AttachmentItem item in List)
                {
                    // A new non-URL item whose source is not a UNC path, such as a local drive
                    // path, is not yet on a share.
                    if (item.IsNew && !item.IsURL && !FileUtilities.IsUNC(item.SourceLocation))
                        return true;
                }
                return false;
            }
        }


        /// <summary>
        /// used to check if another thread has modified the collection
        /// </summary>
        /// <param name="parentObject">The current parent object</param>
        /// <param name="serverCollection">The server-side collection</param>
        protected override void CheckConcurrency(BacchusBusinessBase parentObject,
                            BacchusBusinessCollectionBase serverCollection)
        {
            AttachmentItemsCollection attItems = serverCollection as AttachmentItemsCollection;
            if (attItems != null)
            {
                // Any change in the index checksum raises a concurrency rule on the owning
                // attachment instead of saving over it.
                if (attItems.mChecksum != mChecksum)
                {
                    ((Attachment)parentObject).SetAttachmentItemsCollectionConcurrencyRule();
                }
            }
        }


        /// <summary>
        /// Gets the server-side version of this object's parent.
        /// </summary>
        /// <param name="parentServerObject">The current parent object</param>
        /// <remarks>
        /// This method is used during an update process to obtain
        /// a copy of the parent object's state from the database prior to
        /// applying changes from the client.
        /// </remarks>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            //this is used when the collection is contained in a CSLA object located in memory
            if (parentServerObject != null)
                return ((Attachment)parentServerObject).AttachmentItems;
            else
                return null;
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            AttachmentItemsCollection totalRebateItemsCollection = coll as AttachmentItemsCollection;
            // Assumes coll is an AttachmentItemsCollection; any other type gives a null reference.
            mChecksum = totalRebateItemsCollection.mChecksum;
        }

        public override void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {
            try
            {
                base.Update(parent, updateArgs);
            }
            finally
            {
                // Runs in finally so the uploader is ended and dropped even when the update
                // throws.
                EndUpload();
            }
        }

        private void EndUpload()
        {
            if (mContentUploader != null)
            {
                mContentUploader.EndUpload();
                // Cleared so the next update builds a new uploader.
                mContentUploader = null;
            }
        }

    }
}
