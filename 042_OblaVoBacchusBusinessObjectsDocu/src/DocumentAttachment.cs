/*
 * Holds a document's attachment settings: name, storage type and options, target location and
 * folder, remove-files flag and unique-folder flag. It also owns the collection of
 * DocumentAttachmentItem entries. An instance is created empty by NewDocumentAttachment, or by
 * GetDocumentAttachment, whose Fetch reads the settings by column name or by ordinal, loads the
 * items for the parent Document and then marks itself old. Saving writes no attachment row of its
 * own; it passes the parent's server object down to the items collection. Large-file items get
 * separate handling: the AttachmentManager copies them between parents, and each item deletes its
 * own physical file.
 */
#region Using directives

using System;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class DocumentAttachment : Attachment, ILargeAttachment
    {

        #region Private Members

        /// <summary>
        /// Created by InitialiseItems in the constructor and replaced by LoadItems during Fetch.
        /// Subclasses can override both methods to supply their own collection.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        protected DocumentAttachmentItemsCollection mDocumentAttachmentItemsCollection;
        /// <summary>
        /// New attachments default to true; Fetch overwrites it from the AttachmentUseUniqueFolder
        /// column or from ordinal 36.
        /// </summary>
        private bool mUseUniqueFolder = true;

        #endregion

        #region Public Properties

        public bool UseUniqueFolder
        {
            get { return mUseUniqueFolder; }
            set
            {
                // Returns early on an unchanged value so the object is not marked dirty. For
                // example, setting true on a fresh attachment does nothing.
                if (value == mUseUniqueFolder) return;
                mUseUniqueFolder = value;
                MarkDirtyNotify("UseUniqueFolder", mUseUniqueFolder, string.Empty);
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        public override AttachmentItemsCollection AttachmentItems
        {
            get { return mDocumentAttachmentItemsCollection; }
        }

        public bool HasAttachmentItems
        {
            get
            {
                // An attachment with a null collection or zero items both report false.
                return AttachmentItems != null && AttachmentItems.Count > 0;
            }
        }

        public bool HasAllAttachmentItemsReadOnly
        {
            get
            {
                // Every item must be a DocumentAttachmentItem for the cast to succeed. An item
                // counts as read-only when ReadOnlyFileSize is above zero. On an empty collection
                // All returns true, so an attachment with no items reports all items read-only.
                return
                    AttachmentItems.Cast<DocumentAttachmentItem>().All(aI => aI.ReadOnlyFileSize > 0);
            }
        }

        public bool HasSomeAttachmentItemsReadOnly
        {
            get
            {
                // Any returns false on an empty collection, so HasSomeAttachmentItemsReadOnly and
                // HasAllAttachmentItemsReadOnly can disagree when there are no items.
                return
                    AttachmentItems.Cast<DocumentAttachmentItem>().Any(aI => aI.ReadOnlyFileSize > 0);
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The collection must exist before RegisterToObjects runs; LoadItems calls
        /// RegisterToObjects again after it swaps the collection in.
        /// </summary>
        protected DocumentAttachment()
        {
            MarkAsChild();
            InitialiseItems();
            RegisterToObjects();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes the name of the selected attachment and merges its items into this collection.
        /// Storage type and options are copied only when this attachment is not SystemManagedEmbed,
        /// and in that case mRemoveFiles is forced to false. Example: if this attachment is
        /// SystemManagedEmbed and the selected one is Linked, this one stays SystemManagedEmbed and
        /// only the name and items change.
        /// </summary>
        public void ApplyAttachment(DocumentAttachment selectedAttachment)
        {
            mName = selectedAttachment.Name;
            if (mStorageType != FileStorageType.SystemManagedEmbed)
            {
                mStorageType = selectedAttachment.StorageType;
                mStorageOptionsDefinition = selectedAttachment.StorageOptionsDefinition;
                mRemoveFiles = false;
            }
            mDocumentAttachmentItemsCollection.ApplyAttachmentItems(selectedAttachment.mDocumentAttachmentItemsCollection);
        }

        public void ClearReadOnlyFileData()
        {
            // The collection method receives the same collection it is called on.
            mDocumentAttachmentItemsCollection.ClearReadOnlyFileData(mDocumentAttachmentItemsCollection);
        }

        public bool ContainsNewAttachmentItems
        {
            get
            {
                // Stops at the first new item; an empty collection yields false.
                foreach (AttachmentItem item in mDocumentAttachmentItemsCollection)
                {
                    if (item.IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// For each large-file item, asks the AttachmentManager to copy the stored file from
        /// sourceParentID to the item's own ParentID. Nothing happens when the collection is null
        /// or sourceParentID is zero or negative.
        /// </summary>
        public void PerformCopyForLargeAttachment(int sourceParentID)
        {
            if (mDocumentAttachmentItemsCollection != null && sourceParentID > 0)
            {
                foreach (DocumentAttachmentItem item in mDocumentAttachmentItemsCollection)
                {
                    // Module and ObjectType both return Document in this class, so the None checks
                    // only take effect in subclasses that override them.
                    if (item.IsLargeFileAttachment &&
                         this.ObjectType != CommonTypes.Attachment.ObjectType.None && this.Module != CommonTypes.Attachment.Module.None)
                    {
                        // Source and destination differ only in ParentID. Both use the item's
                        // DisplayFileName, so the file keeps its name under the new parent.
                        BaseAttachmentContract sourceAttachment = new BaseAttachmentContract
                        {
                            ParentID = sourceParentID,
                            Module = Module,
                            ObjectType = ObjectType,
                            FileName = item.DisplayFileName
                        };

                        BaseAttachmentContract destinationAttachment = new BaseAttachmentContract
                        {
                            ParentID = item.ParentID,
                            Module = Module,
                            ObjectType = ObjectType,
                            FileName = item.DisplayFileName
                        };

                        AttachmentManager.Instance.CopyAttachment(sourceAttachment, destinationAttachment);
                    }
                }
            }
        }

        public void HandleDeletedIndividualLargeAttachmentPhysicalFile()
        {
            if (mDocumentAttachmentItemsCollection == null)
            {
                return;
            }

            // Only the null collection is guarded here; per-item handling belongs to the
            // collection.
            mDocumentAttachmentItemsCollection.HandleDeletedIndividualLargeAttachmentPhysicalFile();
        }

        public void HandleDeleteLargeAttachmentPhysicalFile()
        {
            if (mDocumentAttachmentItemsCollection == null)
            {
                return;
            }

            // Only items flagged IsLargeFileAttachment have a physical file to remove. Each item
            // gets this attachment's ID, module and object type so it can locate its stored file.
            foreach (DocumentAttachmentItem item in mDocumentAttachmentItemsCollection)
            {
                if (item.IsLargeFileAttachment)
                {
                    item.DeleteLargeAttachmentPhysicalFile(this.ID, this.Module, this.ObjectType);
                }
            }
        }
        #endregion

        #region Factory Methods

        internal static DocumentAttachment NewDocumentAttachment()
        {
            return new DocumentAttachment();
        }

        internal static DocumentAttachment GetDocumentAttachment(SafeDataReader reader, bool textBased, Document document)
        {
            DocumentAttachment documentAttachment = new DocumentAttachment();
            documentAttachment.Fetch(reader, textBased, document);
            return documentAttachment;
        }

        /// <summary>
        /// textBased selects name-based or ordinal-based reads. Most names and ordinals come from
        /// virtual properties that subclasses can remap. ID ("ID" or ordinal 0), storage options
        /// ("AttachmentStorageOptionsDefinition" or 34) and unique-folder
        /// ("AttachmentUseUniqueFolder" or 36) are fixed here.
        /// </summary>
        protected virtual void Fetch(SafeDataReader reader, bool textBased, Document document)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString(NameColumn);
                mStorageType = (FileStorageType)reader.GetInt32(StorageTypeColumn);
                // The integer column is cast straight to the enum, so an unknown value is kept as
                // an unnamed enum value.
                mStorageOptionsDefinition = (StorageOptionsDefinition)reader.GetInt32("AttachmentStorageOptionsDefinition");
                mTargetLocation = reader.GetString(TargetLocationColumn);
                mUseUniqueFolder = reader.GetBoolean("AttachmentUseUniqueFolder");
                mTargetFolderName = reader.GetString(TargetFolderNameColumn);
                mRemoveFiles = reader.GetBoolean(RemoveFilesColumn);
            }
            else
            {
                SetID(reader.GetInt32(0));
                mName = reader.GetString(NameIndex);
                mStorageType = (FileStorageType)reader.GetInt32(StorageTypeIndex);
                mStorageOptionsDefinition = (StorageOptionsDefinition)reader.GetInt32(34);
                mTargetLocation = reader.GetString(TargetLocationIndex);
                mUseUniqueFolder = reader.GetBoolean(36);
                mTargetFolderName = reader.GetString(TargetFolderNameIndex);
                mRemoveFiles = reader.GetBoolean(RemoveFilesIndex);
            }

            // Items are loaded after the attachment fields. MarkOld comes last so the freshly read
            // object is treated as existing, not new.
            LoadItems(document);

            MarkOld();
        }

        protected override void DoDataPortalUpdate(OblaVo.Bacchus.BusinessObjects.Common.UpdateEventArgs updateArgs)
        {
            // The attachment has no server object of its own, so it reuses the parent's.
            // DocumentAttachmentItem.GetServerObject casts the parent server object it receives to
            // Document.
            updateArgs.ServerObject = updateArgs.ParentServerObject;
            if (mDocumentAttachmentItemsCollection != null)
            {
                // Only the items are saved; no attachment-level parameters are built here.
                mDocumentAttachmentItemsCollection.Update(updateArgs.Parent, updateArgs);
            }
        }

        #endregion

        #region Abstract Methods

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        protected override void ReFetch()
        {
        }

        #endregion

        #region Business Methods

        public override string FriendlyName
        {
            get { return mName; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Concurrency errors are reported on the items collection through the base rule.
        /// </summary>
        protected internal void SetConcurrencyError()
        {
            SetAttachmentItemsCollectionConcurrencyRule();
        }

        #endregion

        #region Overridable methods

        protected virtual void InitialiseItems()
        {
            mDocumentAttachmentItemsCollection = DocumentAttachmentItemsCollection.NewDocumentAttachmentItemsCollection();
        }

        protected virtual void LoadItems(Document parent)
        {
            mDocumentAttachmentItemsCollection = DocumentAttachmentItemsCollection.GetDocumentAttachmentItemsCollection(parent);
            RegisterToObjects();
        }

        protected virtual string NameColumn
        {
            get { return "AttachmentName"; }
        }

        protected virtual string StorageTypeColumn
        {
            get { return "AttachmentStorageType"; }
        }

        protected virtual string TargetLocationColumn
        {
            get { return "AttachmentTargetLocation"; }
        }

        protected virtual string TargetFolderNameColumn
        {
            get { return "AttachmentTargetFolderName"; }
        }

        protected virtual string RemoveFilesColumn
        {
            get { return "AttachmentRemoveFiles"; }
        }

        /// <summary>
        /// Ordinals 32, 33, 35, 37 and 38 are overridable. The ordinals between them, 34 and 36,
        /// are read directly in Fetch.
        /// </summary>
        protected virtual int NameIndex
        {
            get { return 32; }
        }

        protected virtual int StorageTypeIndex
        {
            get { return 33; }
        }

        protected virtual int TargetLocationIndex
        {
            get { return 35; }
        }

        protected virtual int TargetFolderNameIndex
        {
            get { return 37; }
        }

        protected virtual int RemoveFilesIndex
        {
            get { return 38; }
        }

        public override OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module Module
        {
            get { return CommonTypes.Attachment.Module.Document; }
        }

        public override OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType ObjectType
        {
            get { return CommonTypes.Attachment.ObjectType.Document; }
        }

        #endregion

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(DocumentAttachment))
            {
            }
        }

        #endregion

        /// <summary>
        /// CopyValuesTo handles the base values. UseUniqueFolder goes through its setter, so the
        /// target is marked dirty only when the value differs.
        /// </summary>
        internal void CopyTo(DocumentAttachment updated)
        {
            CopyValuesTo(updated);
            updated.UseUniqueFolder = this.UseUniqueFolder;
        }
    }
}
