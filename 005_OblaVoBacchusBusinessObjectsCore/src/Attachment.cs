using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Managed attachment container with support for embedded, linked, referenced and stand-alone 
    /// text attachments.
    /// </summary>
    /// <remarks>
    /// <para>
    /// All user managed files are stored in a contentprovider of type <b><see cref="IContentProvider">
    /// IContentProvider</see></b>. Linked, embedded and Referenced files are all stored in RDBMS, 
    /// but each type has the option to be stored as files, in which case, the database stores the metadata 
    /// for such files, and the files themselves on a disk accessible by the server.
    /// </para>
    /// <seealso cref="IContentProvider"/>
    /// </remarks>
    [Serializable]
    [AuditLogFriendlyName("Name")]
    public class Attachment : BacchusBusinessBase<Attachment>, ISupportAttachmentItems
    {
        protected StorageOptionsDefinition mStorageOptionsDefinition;
        protected bool mRemoveFiles;

        [NotUndoable]
        protected IContentProvider mAttachmentProvider;

        #region Constructor, SProc & Eventhandlers

        /// <summary>
        /// Protected default constructor.
        /// </summary>
        protected Attachment()
        {
            MarkAsChild();
            RegisterAndSubscribe();
            // The ID is assigned once at construction; fetching from a reader replaces it with the
            // stored ID.
            SetID(NewID);
        }

        /// <summary>
        /// Marks every item dirty so that the next save rewrites each item, not just the attachment
        /// row.
        /// </summary>
        private void DirtyAttachmentItems()
        {
            foreach (AttachmentItem attachmentItem in AttachmentItems)
            {
                attachmentItem.SetDirty();
            }
        }

        #endregion

        /// <summary>
        /// Gets/sets the storage option defined, i.e. SystemManagedEmbed, GlobalDefault, UserSpecified etc.
        /// </summary>
        public StorageOptionsDefinition StorageOptionsDefinition
        {
            get { return mStorageOptionsDefinition; }
            set
            {
                mStorageOptionsDefinition = value;
                PropertyHasChanged("StorageOptionsDefinition");
            }
        }

        [NonSerialized]
        private Image mIcon;


        #region Properties

        /// <summary>
        /// Gets/sets the date created.
        /// </summary>
        public string DateCreated
        {
            get { return mDateCreated.Text; }
            set
            {
                if (value != mDateCreated.Text)
                {
                    mDateCreated.Text = value;
                    PropertyHasChanged("DateCreated");
                }
            }
        }

        /// <summary>
        /// Gets the default attachment item for the attachment.
        /// </summary>
        public AttachmentItem DefaultAttachmentItem
        {
            get
            {
                foreach (AttachmentItem item in AttachmentItems)
                {
                    if (item.IsIndex) return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets/sets the name of this attachment.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public string Name
        {
            get { return mName; }
            set
            {
                if (value != mName)
                {
                    mName = value;
                    PropertyHasChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets/sets the icon.
        /// </summary>
        public Image Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        /// <summary>
        /// Gets/sets the target location for this target file storage type.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public string TargetLocation
        {
            get { return mTargetLocation; }
            set
            {
                mTargetLocation = value;
                PropertyHasChanged("TargetLocation");
                // Items are dirtied after the change notification, so every item is saved again
                // against the new target location.
                DirtyAttachmentItems();
            }
        }

        /// <summary>
        /// Gets/sets the target folder name for embedded storage.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public string TargetFolderName
        {
            get { return mTargetFolderName; }
            set
            {
                mTargetFolderName = value;
                PropertyHasChanged("TargetFolderName");
            }
        }

        /// <summary>
        /// Gets/sets whether the file or link will be removed from the storage target if the attachment is removed.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public bool RemoveFiles
        {
            get { return mRemoveFiles; }
            set
            {
                if (value != mRemoveFiles)
                {
                    mRemoveFiles = value;
                    PropertyHasChanged("RemoveFiles");
                }
            }
        }

        #region Fields

        /// <summary>
        /// Defaults for a new attachment: embedded storage, no creator (-1) and a creation date
        /// that starts out empty.
        /// </summary>
        protected string mName = string.Empty;
        protected FileStorageType mStorageType = FileStorageType.SystemManagedEmbed;
        /// <summary>
        /// -1 means no creator yet; AssignServerDefaults fills it with the current user only while
        /// it is still -1.
        /// </summary>
        protected int mCreatedByPersonID = -1;
        protected SmartDate mDateCreated = new SmartDate(true);
        protected string mTargetLocation = string.Empty;
        protected string mTargetFolderName = string.Empty;

        #endregion

        /// <summary>
        /// Gets/sets the file/link storage type.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public FileStorageType StorageType
        {
            get { return mStorageType; }
            set
            {
                if (value != mStorageType)
                {
                    mStorageType = value;
                    // Item paths are invalidated before the change is raised, so listeners never
                    // see paths built for the old storage type.
                    AttachmentItems.InvalidateItemPaths();
                    PropertyHasChanged("StorageType");
                }
            }
        }


        /// <summary>
        /// Gets the created by person id.
        /// </summary>
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        #endregion

        /// <summary>
        /// Gets/sets the attachment content provider.
        /// </summary>
        public IContentProvider AttachmentProvider
        {
            get { return mAttachmentProvider; }
            set { mAttachmentProvider = value; }
        }

        #region Fields

        /// <summary>
        /// Registered for all events so that changes in the items collection reach this attachment.
        /// </summary>
        [Register("___ALL_EVENTS___")]
        protected AttachmentItemsCollection mAttachmentItems = AttachmentItemsCollection.NewAttachmentItemsCollection();

        #endregion

        /// <summary>
        /// Gets the attachment items collection.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.Both)]
        public virtual AttachmentItemsCollection AttachmentItems
        {
            get { return mAttachmentItems; }
        }

        /// <summary>
        /// Returns true at the first item that clashes. In Linked storage a clash is a new item
        /// whose source location equals sourcePath, or any item whose absolute path equals it. In
        /// every storage type except Referenced it is also an item with the same display file name
        /// and relative path.
        /// </summary>
        internal bool CheckForDuplicateFile(string sourcePath, string fileName, string relativePath)
        {
            foreach (AttachmentItem item in AttachmentItems)
            {
                // The storage type is the attachment's, not the item's, so all items are tested
                // under the same rule.
                FileStorageType fileStorageType = mStorageType;
                bool? isNew = item.IsNew;
                if (fileStorageType == FileStorageType.Linked
                    && (((isNew.HasValue && (isNew.GetValueOrDefault()))
                         && item.SourceLocation == sourcePath)
                        || item.AbsolutePath == sourcePath)
                    || (mStorageType != FileStorageType.Referenced
                    && item.DisplayFileName == fileName && item.RelativePath == relativePath)) return true;
            }
            return false;
        }

        /// <summary>
        /// Sets an error on this attachment to represent concurrency violation.
        /// </summary>
        protected internal void SetAttachmentItemsCollectionConcurrencyRule()
        {
            // The rule is an assertion that always fails, so the attachment stays invalid and
            // shows the message with its name.
            ValidationRules.CheckRule(
                CommonRuleFactory.GetAssertErrorRule(
                "CollectionConcurrency",
                    string.Format(Strings.SAttachmentItemsChanged, Name)
                )
            );
        }

        /// <summary>
        /// Gets a value indicating whether a file storage type is supported.
        /// </summary>
        /// <param name="storageType">Storage type to be validated.</param>
        /// <returns>True if supported, False otherwise.</returns>
        protected virtual bool ValidStorageType(FileStorageType storageType)
        {
            // Only Referenced, Linked and SystemManagedEmbed pass. Both fetch paths throw on any
            // other stored value, so an unknown type never loads in silence.
            switch (storageType)
            {
                case FileStorageType.Referenced:
                case FileStorageType.Linked:
                case FileStorageType.SystemManagedEmbed:
                    return true;
                default:
                    return false;
            }
        }

        public void SetError(string errorText)
        {
            ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("AttachmentName", errorText));
        }

        /// <summary>
        /// Mark the attachment as old
        /// </summary>
        public void MarkAsClean()
        {
            MarkOld();
        }

        /// <summary>
        /// Sets a concurrency error rule on this attachment.<para/>
        /// This is called from the server side AttachmentItems collection where the concurrency check
        /// fails.
        /// </summary>
        public void SetConcurrencyError()
        {
            SetAttachmentItemsCollectionConcurrencyRule();
        }

        #region Factory

        /// <summary>
        /// Factory method. Creates a new <see cref="Attachment"/> object.
        /// </summary>
        /// <returns></returns>
        internal static Attachment NewAttachment()
        {
            return new Attachment();
        }

        /// <summary>
        /// Factory method. Returns a fetched <see cref="Attachment"/>.
        /// </summary>
        /// <param name="reader">A DataReader.</param>
        /// <returns></returns>
        internal static Attachment GetAttachment(IAttachmentSProcProvider sProcNames, SafeDataReader reader)
        {
            var result = new Attachment();
            result.mSProcNames = sProcNames;
            // The SProc names are set before Fetch, because fetching the child items through
            // FetchChildCollectionsFromReader reads mSProcNames.
            result.Fetch(reader, true);
            return result;
        }

        /// <summary>
        /// Factory method. Returns a fetched <see cref="Attachment"/>.
        /// </summary>
        /// <param name="reader">A DataReader.</param>
        /// <returns></returns>
        public static Attachment GetAttachment(SafeDataReader reader)
        {
            var result = new Attachment();
            // This overload leaves mSProcNames null, so the child items are fetched without SProc
            // names, and saving needs SProcNames to be set first.
            result.Fetch(reader, true);
            return result;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="Attachment"/> from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">A DataReader.</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased) FetchByColumnNames(reader);
            else FetchByIndex(reader);
            // Own columns are read first and base.Fetch runs after, which includes fetching the
            // child item collection.
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Loads this Attachment by column names
        /// </summary>
        /// <param name="reader">A DataReader.</param>
        protected virtual void FetchByColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ParentID"));
            mName = reader.GetString("Name");
            FileStorageType storageType = (FileStorageType)reader.GetInt32("StorageType");
            if (ValidStorageType(storageType))
            {
                mStorageType = storageType;
            }
            else
            {
                throw new OblaVo.Bacchus.Core.Exceptions.InvalidDataException(
                    String.Format(Strings.SInvalidFileStorageType, storageType)
                    );
            }
            mTargetLocation = reader.GetString("TargetLocation");
            mTargetFolderName = reader.GetString("TargetFolderName");
            mRemoveFiles = reader.GetBoolean("RemoveFiles");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Reads exactly 8 bytes of the row version into VersionString, which is used for the
            // concurrency check.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        /// <summary>
        /// Loads this Attachment by index
        /// </summary>
        /// <param name="reader">A DataReader.</param>
        protected virtual void FetchByIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            SetParentID(reader.GetInt32(1));
            mName = reader.GetString(2);
            FileStorageType storageType = (FileStorageType)reader.GetInt32(3);
            if (ValidStorageType(storageType))
            {
                mStorageType = storageType;
            }
            else
            {
                throw new OblaVo.Bacchus.Core.Exceptions.InvalidDataException(
                    String.Format(Strings.SInvalidFileStorageType, storageType)
                    );
            }
            // Only the index-based load sets the definition to UserSpecified; the column-name load
            // leaves the field as it is.
            mStorageOptionsDefinition = StorageOptionsDefinition.UserSpecified;
            mTargetLocation = reader.GetString(4);
            mTargetFolderName = reader.GetString(5);
            mRemoveFiles = reader.GetBoolean(6);
            mCreatedByPersonID = reader.GetInt32(7);
            // Column order must match FetchByIndex: ID, ParentID, Name, StorageType,
            // TargetLocation, TargetFolderName, RemoveFiles, CreatedByPersonID, Version.
            reader.GetBytes(8, 0, VersionString, 0, 8);
        }

        /// <summary>
        /// Reloads the Attachment data from the data source.
        /// </summary>
        protected override void ReFetch()
        {
            // Attachments object can't be reloaded. Its data is already updated at this point.
        }
        #endregion

        /// <summary>
        /// See base class for more information.
        /// </summary>
        protected internal override Attachment GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // The parent is cast to ISupportAttachment without a check, so a parent of any other
            // type throws InvalidCastException.
            return parentServerObject != null ? ((ISupportAttachment)parentServerObject).GetAttachmentsCollection().ItemByID(this.ID) : null;
        }

        #region Update Child Collections

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mAttachmentItems != null)
            {
                mAttachmentItems.Update(this, args);
            }
        }

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            // The collection is replaced with one fetched using this attachment's SProc names,
            // dropping any items added before.
            mAttachmentItems = AttachmentItemsCollection.GetAttachmentItemsCollection(this, mSProcNames);
            base.FetchChildCollectionsFromReader(reader);
        }

        protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters; only insert and modify build the field list below.
            if (updateType == BusinessBaseUpdateType.Delete) 
                return base.GetParametersCollection(updateType);

            var result = new System.Collections.ObjectModel.Collection<IDataParameter>();
            // ID is sent only on modify, since insert gets its ID from the database.
            // CreatedByPersonID is sent only on insert, so it never changes afterwards.
            if (updateType == BusinessBaseUpdateType.Modify)
                result.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            result.Add(ConnectionFactory.GetParameter("ParentID", ParentID, -1, "Sql"));
            // The name is trimmed before saving, so leading and trailing spaces never reach the
            // database.
            result.Add(ConnectionFactory.GetParameter("Name", mName.Trim(), string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("StorageType", mStorageType, -1, "Sql"));
            result.Add(ConnectionFactory.GetParameter("TargetLocation", mTargetLocation, string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("TargetFolderName", mTargetFolderName, string.Empty, "Sql"));
            result.Add(ConnectionFactory.GetParameter("RemoveFiles", mRemoveFiles, false, "Sql"));
            if (updateType == BusinessBaseUpdateType.Insert)
                result.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));

            return result;
        }

        /// <summary>
        /// The creator and creation date are not copied and keep their current values.
        /// </summary>
        protected override void CopyValuesFrom(Attachment dbObj)
        {
            if (dbObj != null)
            {
                this.mName = dbObj.Name;
                this.mStorageType = dbObj.StorageType;
                this.mTargetLocation = dbObj.TargetLocation;
                this.mTargetFolderName = dbObj.TargetFolderName;
                this.mStorageOptionsDefinition = dbObj.StorageOptionsDefinition;
                this.mRemoveFiles = dbObj.RemoveFiles;
            }
        }

        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            if (mDateCreated.IsEmpty)
            {
                // Today is formatted with the "g" pattern, so the time part is midnight and the
                // text depends on the current culture.
                mDateCreated.Text = DateTime.Today.ToString("g");
            }

            base.AssignServerDefaults();
        }
        #endregion

        public IAttachmentSProcProvider SProcNames
        {
            get { return mSProcNames; }
            set
            {
                mSProcNames = value;
                // Setting SProc names also reparents the items collection; this throws if
                // mAttachmentItems is null.
                mAttachmentItems.Parent = this;
            }
        }
        protected IAttachmentSProcProvider mSProcNames;

        protected override string DeleteSProcName
        {
            get { return mSProcNames.DeleteAttachmentByPK; }
        }
        protected override string InsertSProcName
        {
            get { return mSProcNames.InsertAttachment; }
        }

        protected override string UpdateSProcName
        {
            get { return mSProcNames.UpdateAttachmentByID; }
        }

        protected override void AddClientSideRules()
        {
            ValidationRules.AddRule(NameRequired, "Name");
        }

        private static bool NameRequired(object target, Csla.Validation.RuleArgs e)
        {
            Attachment attachment = target as Attachment;
            // A blank name is an error only when the attachment has items; an empty attachment may
            // keep an empty name.
            if (attachment.Name.Trim().Length == 0
                && attachment.AttachmentItems.Count > 0)
            {
                e.Description = Strings.SMustSpecifyTextInAttachment;
                return false;
            }
            return true;
        }

        public void InitialiseAttachmentItems()
        {
            if (mAttachmentItems == null)
            {
                mAttachmentItems = AttachmentItemsCollection.NewAttachmentItemsCollection();
                // A new collection must be registered again so that its events reach this
                // attachment.
                RegisterAndSubscribe();
            }
        }

        public void FetchAttachmentItem(SafeDataReader reader)
        {
            if (mAttachmentItems != null)
                mAttachmentItems.Add(AttachmentItem.GetAttachmentItem(reader));
        }
    }
}
