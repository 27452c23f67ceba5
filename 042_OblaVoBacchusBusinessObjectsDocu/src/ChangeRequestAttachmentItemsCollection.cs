/*
 * Holds the attachment items of one change request. It loads them with a stored procedure keyed on
 * the change request ID, and computes a checksum after the load. During save, CheckConcurrency
 * compares this checksum with the server-side collection's checksum and flags the parent
 * attachment on mismatch. Update first records which deleted items were large files. After the
 * save, HandleDeletedIndividualLargeAttachmentPhysicalFile uses that record to delete their
 * physical files and then clears it. Lookups by item or by ID are provided for both the current
 * list and the deleted list.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class ChangeRequestAttachmentItemsCollection : AttachmentItemsCollection
    {
        #region Collection Methods

        /// <summary>
        /// Removes only the first item with this ID. The loop stops right after the removal, so it
        /// never continues over a list it has just changed. An unknown ID does nothing.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (ChangeRequestAttachmentItem item in List)
            {
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    break;
                }
            }
        }

        // we need to keep track of the attachment items that are physical files and need to be deleted.
        private List<ChangeRequestAttachmentItem> _deletedAttachmentItems;

        /// <summary>
        /// Returns at once if Update has never run, because the tracking list is still null then.
        /// An item is skipped if it is back in the current list or has no display file name. The
        /// tracking list is emptied at the end, so a second call without a new Update deletes
        /// nothing.
        /// </summary>
        public void HandleDeletedIndividualLargeAttachmentPhysicalFile()
        {
            Common.Attachment attachment = Parent as Common.Attachment;
            if (_deletedAttachmentItems == null)
            {
                return;
            }

            foreach (ChangeRequestAttachmentItem item in _deletedAttachmentItems)
            {
                if (!List.Contains(item) && !string.IsNullOrEmpty(item.DisplayFileName))
                {
                    item.DeleteLargeAttachmentPhysicalFile(attachment.ID, attachment.Module, attachment.ObjectType);
                }
            }
            _deletedAttachmentItems.Clear();
        }

        /// <summary>
        /// Matches with the items' Equals, not by ID.
        /// </summary>
        public bool Contains(ChangeRequestAttachmentItem item)
        {
            foreach (ChangeRequestAttachmentItem libraryAttachment in List)
            {
                if (libraryAttachment.Equals(item))
                    return true;
            }

            return false;
        }

        public bool Contains(int ID)
        {
            foreach (ChangeRequestAttachmentItem attachmentItem in List)
            {
                if (attachmentItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, which holds items removed from the list but not yet saved.
        /// </summary>
        public bool ContainsDeleted(ChangeRequestAttachmentItem item)
        {
            foreach (ChangeRequestAttachmentItem libraryAttachment in deletedList)
            {
                if (libraryAttachment.Equals(item))
                    return true;
            }

            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (ChangeRequestAttachmentItem attachmentItem in deletedList)
            {
                if (attachmentItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Constructors

        protected ChangeRequestAttachmentItemsCollection()
        {
            // These settings are made in the protected constructor, so every instance from either
            // factory method can be sorted and searched.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static ChangeRequestAttachmentItemsCollection NewChangeRequestAttachmentItemsCollection()
        {
            return new ChangeRequestAttachmentItemsCollection();
        }

        internal static ChangeRequestAttachmentItemsCollection GetChangeRequestAttachmentItemsCollection(ChangeRequest parent)
        {
            ChangeRequestAttachmentItemsCollection attachmentItems = new ChangeRequestAttachmentItemsCollection();
            attachmentItems.Fetch(parent);
            return attachmentItems;
        }

        #endregion

        #region Data access - Fetch

        /// <summary>
        /// Both the reader and the connection are closed in finally blocks, so they are released
        /// even if building an item throws partway through.
        /// </summary>
        protected void Fetch(ChangeRequest parent)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectChangeRequestAttachmentItemsByChangeRequestIDOnChangeRequestID", parent.ID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                List.Add(ChangeRequestAttachmentItem.GetChangeRequestAttachmentItem(reader));
                            }
                            // The checksum is computed only after every row is added, so it
                            // reflects the full loaded set. It stays set if the query returns no
                            // rows.
                            CalculateChecksum();
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Navigates from the parent ChangeRequest to its attachment's items. A null parent returns
        /// null.
        /// </summary>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as ChangeRequest).ChangeRequestAttachment.AttachmentItems;
            }
            return null;
        }

        protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
            // NOTE: parent object will be ChangeRequest.

            ChangeRequestAttachmentItemsCollection serverList = serverCollection as ChangeRequestAttachmentItemsCollection;
            // A null server collection skips the check. Only a checksum mismatch sets the
            // concurrency error on the parent change request's attachment.
            if (serverList != null && serverList.mChecksum != mChecksum)
            {
                (parentObject as ChangeRequest).ChangeRequestAttachment.SetConcurrencyError();
            }
        }

        #endregion

        #region Business methods

        public override AttachmentItem AddNewAttachmentItem()
        {
            // Uses empty strings, size 0 and DateTime.MinValue. The item's ModifiedDate is
            // therefore MinValue formatted with "g", the culture's short date and short time
            // pattern.
            return AddNewAttachmentItem("", "", "", 0, DateTime.MinValue);
        }

        public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, long fileSize, DateTime modifiedDate)
        {
            AttachmentItem newAttachmentItem = ChangeRequestAttachmentItem.NewChangeRequestAttachmentItem();
            newAttachmentItem.SourceLocation = sourcePath;
            newAttachmentItem.DisplayFileName = displayFileName;
            newAttachmentItem.RelativePath = displayPath;
            newAttachmentItem.FileSize = fileSize;
            newAttachmentItem.ModifiedDate = modifiedDate.ToString("g");
            List.Add(newAttachmentItem);

            return newAttachmentItem;
        }

        /// <summary>
        /// Assumes the argument is a collection of this type. The `as` cast gives null otherwise,
        /// and reading its checksum would then throw.
        /// </summary>
        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            ChangeRequestAttachmentItemsCollection source = coll as ChangeRequestAttachmentItemsCollection;
            mChecksum = source.mChecksum;
        }

        /// <summary>
        /// A new tracking list is built on every save. Only deleted items flagged
        /// IsLargeFileAttachment are captured, and this happens before base.Update runs.
        /// </summary>
        public override void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {
            _deletedAttachmentItems = new List<ChangeRequestAttachmentItem>();
            foreach (ChangeRequestAttachmentItem item in deletedList)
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

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(ChangeRequestAttachmentItemsCollection))
            {
            }
        }

        #endregion
    }
}
