using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// One file (or link) of an <see cref="Attachment"/>: its metadata, and the file data to store
    /// when the attachment embeds its files. Saved as a child of its AttachmentItemsCollection.
    /// </summary>
    [Serializable]
    [AuditLogFriendlyName("DisplayFileName")]
    public class AttachmentItem : BacchusBusinessBase<AttachmentItem>
    {
        protected byte[] mFileData;
        protected string mDisplayFileName = string.Empty;
        protected string mSourceLocation = string.Empty;
        protected string mRelativePath = string.Empty;
        protected string mAbsolutePath = string.Empty;
        protected string mDisplayPath = string.Empty;
        internal bool mDisplayPathIsValid;
        protected long mFileSize;
        protected SmartDate mModifiedDate = new SmartDate(true);
        protected string mExtension = string.Empty;
        protected bool mIsIndex;
        protected bool mIsEmbedded;
        protected bool mPersistCurrentFileData;
        private IAttachmentSProcProvider mSProcNames;

        protected AttachmentItem()
        {
            MarkAsChild();
            // A temporary ID, so the item counts as new until it is saved.
            SetID(NewID);
        }

        internal static AttachmentItem NewAttachmentItem()
        {
            return new AttachmentItem();
        }

        public static AttachmentItem GetAttachmentItem(SafeDataReader reader)
        {
            AttachmentItem item = new AttachmentItem();
            item.Fetch(reader, true);
            return item;
        }

        #region Properties

        public byte[] FileData
        {
            get { return mFileData; }
            set
            {
                mFileData = value;
                mPersistCurrentFileData = true;
            }
        }

        public string SourceLocation
        {
            get { return mSourceLocation; }
            set
            {
                if (value != mSourceLocation)
                {
                    mSourceLocation = value;
                    mExtension = Path.GetExtension(mSourceLocation);
                    PropertyHasChanged("SourceLocation");
                }
            }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public string RelativePath
        {
            get { return mRelativePath; }
            set { mRelativePath = value; }
        }

        /// <summary>
        /// Linked files show their full path (the source until saved), stored files their path
        /// relative to the attachment.
        /// </summary>
        public string DisplayPath
        {
            get
            {
                if (!mDisplayPathIsValid)
                {
                    AttachmentItemsCollection collection = Parent as AttachmentItemsCollection;
                    Attachment attachment = collection == null ? null : collection.Parent as Attachment;
                    if (attachment != null)
                    {
                        if (attachment.StorageType == FileStorageType.Linked)
                            mDisplayPath = IsNew ? mSourceLocation : mAbsolutePath;
                        else
                            mDisplayPath = mRelativePath;
                    }
                }
                return mDisplayPath;
            }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public string DisplayFileName
        {
            get { return mDisplayFileName; }
            set { mDisplayFileName = value; }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public string AbsolutePath
        {
            get { return mAbsolutePath; }
            set
            {
                if (value != mAbsolutePath)
                {
                    mAbsolutePath = value;
                    PropertyHasChanged("AbsolutePath");
                }
            }
        }

        /// <summary>
        /// The path stored: the absolute path, else the source location of a file not embedded.
        /// </summary>
        public string PersistedPath
        {
            get
            {
                if (mAbsolutePath.Trim().Length > 0)
                    return mAbsolutePath;
                return mIsEmbedded ? string.Empty : mSourceLocation;
            }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public string Extension
        {
            get { return mExtension; }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public long FileSize
        {
            get { return mFileSize; }
            set
            {
                if (value != mFileSize)
                {
                    mFileSize = value;
                    PropertyHasChanged("FileSize");
                }
            }
        }

        public DateTime ModifiedDateTime
        {
            get { return mModifiedDate.Date; }
        }

        /// <summary>
        /// True when the absolute path is a URL (a blank path never is).
        /// </summary>
        public bool IsURL
        {
            get { return mAbsolutePath.Trim().Length > 0 && OblaVo.Utilities.FileUtilities.IsURLValid(mAbsolutePath); }
        }

        public string ModifiedDate
        {
            get { return mModifiedDate.Text; }
            set
            {
                if (value != mModifiedDate.Text)
                {
                    mModifiedDate.Text = value;
                    PropertyHasChanged("ModifiedDate");
                }
            }
        }

        [Visibility(VisibilityTargets.MasterList)]
        public bool IsEmbedded
        {
            get { return mIsEmbedded; }
            set { mIsEmbedded = value; }
        }

        /// <summary>
        /// The default file of the attachment: setting it clears the flag on the other items.
        /// </summary>
        [Visibility(VisibilityTargets.MasterList)]
        public bool IsIndex
        {
            get { return mIsIndex; }
            set
            {
                if (value != mIsIndex)
                {
                    mIsIndex = value;
                    PropertyHasChanged("IsIndex");
                    AttachmentItemsCollection collection = Parent as AttachmentItemsCollection;
                    if (value && collection != null)
                        collection.ValidateIndex(this);
                }
            }
        }

        internal IAttachmentSProcProvider SProcNames
        {
            get { return mSProcNames; }
            set { mSProcNames = value; }
        }

        public override string FriendlyName
        {
            get { return mRelativePath; }
        }

        #endregion

        internal void SetDirty()
        {
            MarkDirty();
        }

        #region Data Access

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("AttachmentID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            base.Fetch(reader, textBased);
        }

        protected override void ReFetch()
        {
        }

        /// <summary>
        /// The procedure names come from the attachment that owns the items.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            base.DoBeforeUpdate(args);
            ISupportAttachmentItems owner = args.Parent as ISupportAttachmentItems;
            if (mSProcNames == null && owner != null)
                mSProcNames = owner.SProcNames;
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            SetParentID(args.Parent.ID);
            base.DoInsertUpdate(args);
        }

        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
            SetParentID(args.Parent.ID);
            base.DoModifyUpdate(args);
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            mFileData = null;
            mPersistCurrentFileData = false;
        }

        protected internal override AttachmentItem GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            ISupportAttachmentItems owner = parentServerObject as ISupportAttachmentItems;
            return owner != null ? owner.AttachmentItems.ItemByID(ID) : null;
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> result = new Collection<IDataParameter>();
            if (updateType == BusinessBaseUpdateType.Modify)
                result.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            result.Add(ConnectionFactory.GetParameter("AttachmentID", ParentID, -1, "Sql"));
            result.Add(ConnectionFactory.GetParameter("AbsolutePath", PersistedPath.Trim(), string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("RelativePath", mRelativePath.Trim(), string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("DisplayFileName", mDisplayFileName.Trim(), string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("FileSize", mFileSize));
            result.Add(ConnectionFactory.GetParameter("Extension", mExtension.Trim(), string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("ModifiedDate", mModifiedDate.DBValue, null, "Sql"));
            result.Add(ConnectionFactory.GetParameter("IsIndex", mIsIndex, null, "Sql"));
            result.Add(ConnectionFactory.GetParameter("IsEmbedded", mIsEmbedded, null, "Sql"));
            if (updateType == BusinessBaseUpdateType.Modify)
                result.Add(ConnectionFactory.GetParameter("UseFileData", mPersistCurrentFileData, null, "Sql"));
            result.Add(ConnectionFactory.GetParameter("FileData", mFileData, null, "Sql"));
            return result;
        }

        protected override string DeleteSProcName
        {
            get { return mSProcNames.DeleteAttachmentItemByPK; }
        }

        protected override string InsertSProcName
        {
            get { return mSProcNames.InsertAttachmentItem; }
        }

        protected override string UpdateSProcName
        {
            get { return mSProcNames.UpdateAttachmentItemsByID; }
        }

        #endregion
    }
}
