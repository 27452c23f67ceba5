/*
 * Abstract attachment business object that holds a name, a storage type, a target location and
 * folder, and creator and creation-date values, and exposes an item collection that subclasses
 * supply. Most setters report the change through MarkDirtyNotify. Changing TargetLocation also
 * marks every item dirty. Changing StorageType first invalidates the item paths and only then
 * reports the change. CheckForDuplicateFile compares a candidate file against the existing items
 * using a rule chosen by storage type. Validation requires a name once any item exists, and the
 * server defaults fill in the creator and the creation date only when they are still unset.
 */
using System;
using System.Drawing;
using System.Reflection;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public abstract class Attachment : BacchusBusinessBase2
    {

        #region Val props

        /// <summary>
        /// Starts as NotSet; CopyValuesTo copies it from the source object along with the other
        /// editable fields.
        /// </summary>
        protected StorageOptionsDefinition mStorageOptionsDefinition = StorageOptionsDefinition.NotSet;

        protected bool mRemoveFiles = false;

        #endregion

        #region Business Props and Methods

        #region not needing Setters
        /// <summary>
        /// NotUndoable keeps the provider out of CSLA undo snapshots, so cancelling an edit does
        /// not restore an earlier provider.
        /// </summary>
        [NotUndoable()] protected IContentProvider mAttachmentProvider;
        #endregion

        /// <summary>
        /// NonSerialized, so the icon is not carried through serialization and is null on a
        /// deserialized copy.
        /// </summary>
        [NonSerialized] private Image mIcon;

        public abstract AttachmentItemsCollection AttachmentItems { get; }

        public virtual OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module Module
        {
            get { return CommonTypes.Attachment.Module.None; }
        }

        public virtual OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType ObjectType
        {
            get { return CommonTypes.Attachment.ObjectType.Normal; }
        }

        public StorageOptionsDefinition StorageOptionsDefinition
        {
            get { return mStorageOptionsDefinition; }
            // Unlike Name, this setter reports a change even when the same value is assigned
            // again.
            set
            {
                mStorageOptionsDefinition = value;
                MarkDirtyNotify("StorageOptionsDefinition", mStorageOptionsDefinition);
            }
        }

        public string DateCreated
        {
            get { return mDateCreated.Text; }
            set
            {
                if (value != mDateCreated.Text)
                {
                    mDateCreated.Text = value;
                    MarkDirtyNotify("DateCreated", mDateCreated);
                }
            }
        }

        public AttachmentItem DefaultAttachmentItem
        {
            // Returns the first item whose IsIndex is true, or null when the collection is empty
            // or has no such item.
            get
            {
                foreach (AttachmentItem item in AttachmentItems)
                {
                    if (item.IsIndex)
                        return item;
                }
                return null;
            }
        }

        [Visibility(VisibilityTargets.DataView)]
        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    MarkDirtyNotify("Name", mName);
                }
            }
        }

        /// <summary>
        /// Setting the icon does not mark the object dirty.
        /// </summary>
        public Image Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        [Visibility(VisibilityTargets.DataView)]
        public string TargetLocation
        {
            get { return mTargetLocation; }
            // Always marks both the attachment and every item dirty, even when the value is
            // unchanged, so each item is saved along with the new location.
            set
            {
                mTargetLocation = value;
                MarkDirtyNotify("TargetLocation", mTargetLocation);
                DirtyAttachmentItems();
            }
        }

        [Visibility(VisibilityTargets.DataView)]
        public string TargetFolderName
        {
            get { return mTargetFolderName; }
            // Does not mark the object dirty, although the value is still copied by CopyValuesTo
            // and sent when the object is saved.
            set { mTargetFolderName = value; }
        }

        [Visibility(VisibilityTargets.DataView)]
        public bool RemoveFiles
        {
            get { return mRemoveFiles; }
            set
            {
                if (value != mRemoveFiles)
                {
                    mRemoveFiles = value;
                    MarkDirtyNotify("RemoveFiles", mRemoveFiles);
                }
            }
        }

        [Visibility(VisibilityTargets.DataView)]
        public FileStorageType StorageType
        {
            get { return mStorageType; }
            set
            {
                if (value != mStorageType)
                {
                    mStorageType = value;
                    // Invalidates the item paths before the change is announced, so any listener
                    // that reacts to the notification already sees invalidated paths.
                    AttachmentItems.InvalidateItemPaths();
                    MarkDirtyNotify("StorageType", mStorageType);
                }
            }
        }

        /// <summary>
        /// Read-only here; it is set only by AssignServerDefaults or by a subclass while loading.
        /// </summary>
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        public IContentProvider AttachmentProvider
        {
            get { return mAttachmentProvider; }
            set { mAttachmentProvider = value; }
        }

        /// <summary>
        /// Marks each item in AttachmentItems dirty.
        /// </summary>
        void DirtyAttachmentItems()
        {
            foreach (AttachmentItem item in AttachmentItems)
            {
                item.SetDirty();
            }
        }

        #endregion

        protected string mName = string.Empty;
        protected FileStorageType mStorageType = FileStorageType.SystemManagedEmbed;
        /// <summary>
        /// -1 means no creator has been recorded yet; AssignServerDefaults tests for this value.
        /// </summary>
        protected int mCreatedByPersonID = -1;
        /// <summary>
        /// Starts empty; AssignServerDefaults fills it in when it is still empty.
        /// </summary>
        protected SmartDate mDateCreated = new SmartDate(true);
        protected string mTargetLocation = string.Empty;
        protected string mTargetFolderName = string.Empty;

        /// <summary>
        /// Returns true on the first matching item. The first clause applies only to Linked
        /// storage: it matches a new item whose SourceLocation equals sourcePath, or any item whose
        /// AbsolutePath equals sourcePath. The second clause applies to any storage type
        /// numerically at or above Archived, so it depends on the enum's order: it matches when
        /// both DisplayFileName and RelativePath are equal. For example, with Archived storage and
        /// an item "a.doc" under "x", the call ("…", "a.doc", "x") returns true.
        /// </summary>
        internal bool CheckForDuplicateFile(string sourcePath, string fileName, string relativePath)
        {
            foreach (AttachmentItem item in AttachmentItems)
            {
                if ((mStorageType == FileStorageType.Linked && ((item.IsNew && item.SourceLocation == sourcePath) || item.AbsolutePath == sourcePath)) ||
                    (mStorageType >= FileStorageType.Archived && item.DisplayFileName == fileName && item.RelativePath == relativePath))
                {
                    return true;
                }

            }
            return false;
        }


        protected Attachment()
        {

        }

        protected internal void SetAttachmentItemsCollectionConcurrencyRule()
        {
            // The condition passed is the constant true, so the rule is broken as soon as this
            // runs and the message names the attachment.
            BrokenRules.Assert("AttachmentItemsChanged", string.Format("The structure of attachment {0} has changed", mName), "CollectionConcurrency", true);
        }

        /// <summary>
        /// Accepts exactly three storage types; Attachment2.Fetch throws for any other stored
        /// value. Subclasses may override this to accept more.
        /// </summary>
        protected virtual bool ValidStorageType(FileStorageType storageType)
        {
            switch (storageType)
            {
                case FileStorageType.SystemManagedEmbed:
                case FileStorageType.Archived:
                case FileStorageType.Linked:
                    return true;
            }
            return false;
        }

        public void SetError(string errorText)
        {
            // The rule key includes the ID, so failures of different attachments are kept as
            // separate broken rules.
            BrokenRules.Assert(string.Format("{0}AttachmentFailed", this.ID), string.Format("The update of attachment {0} failed - {1}", this.FriendlyName, errorText), "AttachmentName", true);
        }

        public void MarkAsClean()
        {
            // In CSLA, MarkOld clears the new and dirty flags, so the object is treated as already
            // saved.
            base.MarkOld();
        }

        /// <summary>
        /// Copies the editable fields only when the source is an Attachment, and does nothing
        /// otherwise. The creator and the creation date are not copied.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            Attachment dbAttachment = dbObj as Attachment;
            if (dbAttachment != null)
            {
                mName = dbAttachment.Name;
                mStorageType = dbAttachment.StorageType;
                mTargetLocation = dbAttachment.TargetLocation;
                mTargetFolderName = dbAttachment.TargetFolderName;
                mStorageOptionsDefinition = dbAttachment.StorageOptionsDefinition;
                mRemoveFiles = dbAttachment.RemoveFiles;
            }
        }

        protected override void CheckSimpleRules()
        {
            // Broken only when the trimmed name is empty and at least one item exists; an
            // attachment with no items may have an empty name.
            BrokenRules.Assert(string.Format("{0}AttachmentNoNameSpecified", ID), "You must specify some text in your Attachment", "Name", Name.Trim().Length == 0 && AttachmentItems.Count > 0);
            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

            // Uses DateTime.Today, so the stored time part is midnight, formatted with the general
            // short pattern "g".
            if (mDateCreated.IsEmpty)
                mDateCreated.Text = DateTime.Today.ToString("g");
            base.AssignServerDefaults();
        }

    }
}
