using System;
using System.IO;
using System.Data;

using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Provides a generic base class for attachments
	/// </summary>
	[Serializable]
	[AuditLogFriendlyNameAttribute("DisplayFileName")]
	public abstract class AttachmentItem : BacchusBusinessBase2
	{
		protected byte[] mFileData;

		/// <summary>
		/// the description of the attachment
		/// </summary>
		protected string mDisplayFileName = string.Empty;

		/// <summary>
		/// the preferred download location is the file already exists in the file system
		/// </summary>
		protected string mSourceLocation = string.Empty;

		/// <summary>
		/// the attachments path, relative to the storage path
		/// </summary>
		protected string mRelativePath = string.Empty;

		/// <summary>
		/// the attachments full path
		/// </summary>
		protected string mAbsolutePath = string.Empty;

		/// <summary>
		/// the cached path to display
		/// </summary>
		protected string mDisplayPath = string.Empty;

		/// <summary>
		/// flag to invalidate DisplayPath cache
		/// </summary>
		internal bool mDisplayPathIsValid = false;

		/// <summary>
		/// the size of the attachment in bytes
		/// </summary>
		protected long mFileSize = 0;

		/// <summary>
		/// last modified date of the underlying file
		/// </summary>
		protected SmartDate mModifiedDate = new SmartDate(true);

		/// <summary>
		/// the attachments extension, if available
		/// </summary>
		protected string mExtension = string.Empty;

		/// <summary>
		/// used to set a file as the default for the FK that uses this collection
		/// </summary>
		protected bool mIsIndex;

		/// <summary>
		/// True once the uploader has prepared the file for the database; PersistedPath then yields
		/// an empty path instead of the source location.
		/// </summary>
		protected bool mIsEmbedded;

		/// <summary>
		/// indicates whether file data should be stored permanently
		/// </summary>
		protected bool mPersistCurrentFileData;

        /// <summary>
        /// Starts true and is set false only when GetFileData routes the file to the large-file
        /// folder, until that upload is done.
        /// </summary>
        public bool IsUploadSuccess { get; set; } = true;



		/// <summary>
		/// base ctor
		/// </summary>
		protected AttachmentItem()
		{
			// Items are always children of a collection, so saving goes through the parent rather
			// than the item's own data portal.
			MarkAsChild();
		}

		/// <summary>
		/// base ctor
		/// </summary>
		/// <param name="id"></param>
		protected AttachmentItem(int id)
			: this()
		{
			// A non-zero ID is needed here; the factories pass a temporary session ID so the
			// object is not treated as old.
			SetID(id);
		}

		/// <summary>
		/// the file data to be inserted into the database
		/// </summary>
		public byte[] FileData
		{
			get { return mFileData; }
			set
			{
				mFileData = value;
				// Any assignment, even null, marks the data for persisting so @UseFileData is true
				// on the next modify.
				mPersistCurrentFileData = true;
			}
		}


		/// <summary>
		/// the local drive where the file resides
		/// </summary>
		public string SourceLocation
		{
			get { return mSourceLocation; }
			set
			{
				if (value != mSourceLocation)
				{
					mSourceLocation = value;
					// Extension follows the source path, e.g. "C:\docs\plan.pdf" gives ".pdf"; an
					// empty path gives an empty extension.
					mExtension = Path.GetExtension(mSourceLocation);
					MarkDirtyNotify("SourceLocation", mSourceLocation);
				}
			}
		}

		/// <summary>
		/// the attachments path, relative to the storage path
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public string RelativePath
		{
			get { return mRelativePath; }
			set { mRelativePath = value; }
		}

		/// <summary>
		/// the path to display - switches between relative and absolute
		/// as appropriate
		/// </summary>
		public string DisplayPath
		{
			get
			{
				// The cached value is only rebuilt while the flag is false; nothing in this getter
				// sets it true, so callers that set it own the cache.
				if (!mDisplayPathIsValid)
				{
					//if the parent is a linked attachment, always use the absolute path
					//if a linked attachment, we display source location until it gets persisted 

					//if an attachment collection 
					if (IsURL)
					{
						mDisplayPath = mAbsolutePath;
					}
					else
					{
						// Outside a collection, or under a parent that is not an Attachment, the
						// previous cached value is returned unchanged.
						var collection = Parent as AttachmentItemsCollection;
						if (collection != null)
						{
							var attachment = collection.Parent as Attachment;
							if (attachment != null)
							{
								if (attachment.StorageType == FileStorageType.Linked)
								{
									// A new linked item has no absolute path yet, so the user's
									// chosen source is shown until it is saved.
									if (this.IsNew)
									{
										mDisplayPath = mSourceLocation;
									}
									else
									{
										mDisplayPath = mAbsolutePath;
									}
								}
								else
								{
									mDisplayPath = mRelativePath;
								}
							}
						}
					}

				}

				return mDisplayPath;
			}
		}

		/// <summary>
		/// the description of the attachment
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public string DisplayFileName
		{
			get { return mDisplayFileName; }
			set { mDisplayFileName = value; }
		}
                
		/// <summary>
		/// the full path referring to the file
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public string AbsolutePath
		{
			get { return mAbsolutePath; }
			set
			{
				if (value != mAbsolutePath)
				{
					mAbsolutePath = value;
					MarkDirtyNotify("AbsolutePath", mAbsolutePath);
				}
				//force db update of this value
				mAbsolutePath = value;
			}
		}

		/// <summary>
		/// the path of the file that would be persisted
		/// if the current absolute path is empty
		/// we use source location
		/// </summary>
		public string PersistedPath
		{
			get
			{
				// Trimmed so that a whitespace-only path counts as empty and falls through to the
				// source location.
				if (mAbsolutePath.Trim().Length > 0)
				{
					return mAbsolutePath;
				}
				else if (!mIsEmbedded)
				{
					//no URL or persisted standard Full path
					//return the current source location
					return mSourceLocation;
				}
				else
				{
					//item is embedded in db so absolute path is empty
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// if TRUE it means AttachmentItem is URL. 
		/// </summary>
		public bool IsURL
		{
			get
			{
				// An empty or blank absolute path is never a URL; only a non-blank path is checked
				// for URL form.
				if (mAbsolutePath.Trim().Length == 0)
				{
					return false;
				}
				else
				{
					return FileUtilities.IsURLValid(mAbsolutePath);
				}
			}
		}

		/// <summary>
		/// the attachments extension, if available
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public string Extension
		{
			get { return mExtension; }
		}

		/// <summary>
		/// the size of the attachment in bytes
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public long FileSize
		{
			get { return mFileSize; }
			set
			{
				if (value != mFileSize)
				{
					mFileSize = value;
					MarkDirtyNotify("FileSize", mFileSize);
				}
			}
		}

		/// <summary>
		/// last modified date of the underlying file
		/// </summary>
		public string ModifiedDate
		{
			get { return mModifiedDate.Text; }
			set
			{
				if (value != mModifiedDate.Text)
				{
					mModifiedDate.Text = value;
					MarkDirtyNotify("ModifiedDate", mModifiedDate);
				}
			}
		}

		/// <summary>
		/// returns the date as a System.DateTime
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public DateTime ModifiedDateTime
		{
			get { return mModifiedDate.Date; }
		}

		/// <summary>
		///files uploaded to db are embedded. files attached as
		///local or network paths are not embedded
		/// </summary>
		[Visibility(VisibilityTargets.MasterList)]
		public bool IsEmbedded
		{
			get { return mIsEmbedded; }
			set { mIsEmbedded = value; }
		}


		/// <summary>
		/// default attachment, if the parent is a single select lookup the file
		/// to be viewed if that field is activated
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
					MarkDirtyNotify("IsIndex", mIsIndex);

					// Clearing other index flags keeps at most one default file per collection;
					// the collection's re-entry guard stops the recursion this causes.
					if (Parent != null)
					{
						((AttachmentItemsCollection)Parent).ValidateIndex(this);
					}
				}
			}
		}

		/// <summary>
		/// Set by the collection when an item is removed; only removed items flagged here are
		/// counted or returned for physical deletion.
		/// </summary>
		public bool ManagedFile { get; set; }
		public bool UploadLargeFile { get; private set; }

		/// <summary>
		/// indicates whether an uploads is required when persisting the current file
		/// </summary>
		public virtual bool UploadRequired
		{
			get {
				// Assumes the item sits in a collection whose parent is an Attachment; either cast
				// failing gives a null reference here.
				var parent = Parent as AttachmentItemsCollection;
				var attachment = parent.Parent as Attachment;
				// Only new, non-URL items stored as system managed embed need their bytes fetched
				// before saving.
				return IsNew && !IsURL && (attachment.StorageType == FileStorageType.SystemManagedEmbed);
			}
		}

		protected string GetAttachmentName()
		{
			var col = Parent as AttachmentItemsCollection;
			if (col == null)
				return string.Empty;

			var item = col.Parent as Attachment;
			if (item != null)
			{
				return item.Name;
			}
			return string.Empty;
		}

		internal void SetDirty()
		{
			// Empty property name and value only flag the object as changed so it takes part in
			// the next update.
			MarkDirtyNotify("", "");
		}

		public void DeleteLargeAttachmentPhysicalFile(int parentId, CommonTypes.Attachment.Module module, CommonTypes.Attachment.ObjectType objectType)
		{
			// The large file is found by parent, module, object type and display name, so all four
			// must match what the upload used.
			var item = new BaseAttachmentContract
			{
				ParentID = parentId,
				Module = module,
				ObjectType = objectType,
				FileName = DisplayFileName
			};

			AttachmentManager.Instance.DeleteAttachment(item);
		}

		protected virtual void GetFileData()
		{
			var uploader = ((AttachmentItemsCollection)Parent).Uploader;
			if (uploader == null)
				return;

			try
			{
				if (uploader.PrepareFile(mSourceLocation))
				{
					// Size and date come from the uploader before the large-file decision, which
					// compares FileSize to the configured limit.
					mFileSize = uploader.UploadFileSize;
					mModifiedDate.Date = uploader.UploadFileModifiedDate;
					mIsEmbedded = true;
					var par = Parent as AttachmentItemsCollection;
					var module = CommonTypes.Attachment.Module.Undefined;
					var objectType = CommonTypes.Attachment.ObjectType.Undefined;
					if (par != null)
					{
						var attachment = par.Parent as Attachment;
						if (attachment != null)
						{
							module = attachment.Module;
							objectType = attachment.ObjectType;
						}
					}
				// A large file goes to the folder only when the feature is on, the size is above
				// the limit and both module and object type are known; otherwise it is embedded.
				var isSendLargeFile = AttachmentConfiguration.IsEnableLargeAttachmentSaveToFolder && FileSize > AttachmentConfiguration.LargeAttachmentSize && module != CommonTypes.Attachment.Module.Undefined && objectType != CommonTypes.Attachment.ObjectType.Undefined;

                if (isSendLargeFile)
					{
						UploadLargeFile = true;
						// Left false until UploadLargeFileData finishes; no bytes are loaded into
						// FileData on this path.
						IsUploadSuccess = false;
					}
					else
					{
						// Assigned through the property so @UseFileData is set for a modify.
						FileData = uploader.UploadFile();
						UploadLargeFile = false;
					}
				}
				else
				{
					// A missing file becomes a broken rule, not an exception, so IsValid is false
					// and the save is blocked with a message.
					SetError(string.Format("Update failed as could not find file - {0}", mSourceLocation));
				}
			}
			catch (Exception ex)
			{
				SetError(string.Format("Update of file {0} failed - {1}", mSourceLocation, ex.Message));
			}
		}

		public void UploadLargeFileData(int parentId, string fileName)
		{
			var uploader = ((AttachmentItemsCollection)Parent).Uploader;
			if (uploader == null)
				return;

			var par = Parent as AttachmentItemsCollection;
			if (par == null)
				return;

			var attachment = par.Parent as Attachment;
			if (attachment == null)
				return;

			var module = attachment.Module;
			var objectType = attachment.ObjectType;

			// The file must be prepared again here; a missing source throws instead of setting a
			// broken rule.
			if (uploader.PrepareFile(mSourceLocation))
			{
				uploader.UploadLargeFile(parentId, module, objectType, fileName);
				// The source is deleted only after the upload call returns, and only when the
				// attachment is set to remove files.
				if(attachment.RemoveFiles)
					uploader.DeleteFile(mSourceLocation);
			}
			else
			{
				throw new FileNotFoundException();
			}
		}

		/// <summary>
		/// called to allow an attachment type specific override that sets appropriate child attachment 
		/// and attachment item errors
		/// </summary>
		/// <param name="error"></param>
		public virtual void SetError(string error)
		{
			// The rule name includes the item ID so each failing item has its own rule under
			// DisplayFileName.
			BrokenRules.Assert(string.Format("{0}AttachmentItemFailed", ID), error, "DisplayFileName", true);
            //parent attachments are two levels up from the item. attachment items aren't dependent on the attachment table
            BrokenRules.Assert("AttachmentUpdateFailed", string.Format("The update of attachment {0} failed.", GetAttachmentName()), "AttachmentUpdateFailed", true);
		}

		/// <summary>
		/// Copies values from the supplied business object into this business
		/// object.
		/// </summary>
		/// <param name="dbObj">The business object to copy from.</param>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			AttachmentItem attachmentItem = dbObj as AttachmentItem;

			if (attachmentItem != null)
			{
				mAbsolutePath = attachmentItem.AbsolutePath;
				mRelativePath = attachmentItem.RelativePath;
				mDisplayFileName = attachmentItem.DisplayFileName;
				mExtension = attachmentItem.Extension;
				mModifiedDate.Text = attachmentItem.ModifiedDate;
				mFileSize = attachmentItem.FileSize;
				mIsIndex = attachmentItem.IsIndex;
				mIsEmbedded = attachmentItem.IsEmbedded;
			}
		}


		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// Base logic runs first so later checks see its state; data is fetched only for valid,
			// changed, non-deleted items.
			base.DoBeforeUpdate(args);

			//if we're valid, the item has been changed and it isn't being deleted
			if (IsValid && IsThisDirty && !IsDeleted)
			{
				if (UploadRequired)
				{
					GetFileData();
				}
			}
		}



		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
		    base.DoAfterUpdate(args);

			//clear mFileData so the DB update doesn't happen again
			//if we save again on the same object. This doesn't hold true for inserts
			mFileData = null;
			// Resetting the flag keeps a later modify from writing null over stored bytes.
			mPersistCurrentFileData = false;
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The parent's ID may only exist after the parent's insert, so it is copied here
			// before the item's own insert.
			SetParentID(args.Parent.ID);
			base.DoInsertUpdate(helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID(args.Parent.ID);
			base.DoModifyUpdate(helper, args);
		}

		/// <summary>
		/// Gets the server-side version of this object.
		/// </summary>
		/// <remarks>
		/// This method is used during an update process to obtain
		/// a copy of the object's state from the database prior to
		/// applying changes from the client.
		/// </remarks>
		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			AttachmentItemsCollection coll = null;

			if (parentServerObject is ISupportAttachmentItems)
			{
				coll = ((ISupportAttachmentItems)parentServerObject).AttachmentItems;
			}
			else if (parentServerObject is ISupportSingleAttachment)
			{
				coll = ((ISupportSingleAttachment)parentServerObject).Attachment.AttachmentItems;
			}

			//because we may or may not retrieve file data in the parent doing a linear search
			//server side for the item rather than getting it from the database should be quicker

			if (coll != null)
			{
				// Found by the ID of this item in the server collection; null when the parent
				// supports neither attachment interface.
				return coll.ItemByID(this.ID);
			}
			else
			{
				return null;
			}


		}

		/// <summary>
		/// Returns the parameters used by the child data access methods
		/// </summary>
		/// <param name="updateType"></param>
		/// <returns></returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses only the base parameters; the field parameters below are built for
			// insert and modify.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			var spParams = new System.Collections.ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				spParams.Add(ConnectionFactory.GetParameter("@ID", ID));
			}

			spParams.Add(ConnectionFactory.GetParameter("@AttachmentID", ParentID));
			// PersistedPath rather than the field, so an unsaved linked item stores its source
			// location.
			spParams.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty));
			spParams.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty));
			spParams.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty));
			spParams.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize));
			spParams.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty));
			spParams.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null));
			spParams.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null));
			spParams.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null));
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// Sent only on modify; insert always writes the supplied file data.
				spParams.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null));
			}

			spParams.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null));

			return (IDataParameter[])spParams.ToArray(typeof(IDataParameter));
		}

		/// <summary>
		/// Fetches attachment item data from the database and initializes the objects
		/// instance variables.
		/// </summary>
		/// <param name="reader">The result of querying tblAttachmentItems table rows</param>
		/// <remarks>
		/// Retrieves id, absolutePath, relativePath, displayFileName, fileSize, extension, modifiedDate
		/// timeStamp from the underlying database.
		/// </remarks>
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

			// Reads the 8-byte row version used for the optimistic concurrency check when saving.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			// The fetched ID replaces the temporary one, and MarkOld makes later saves modify
			// instead of insert.
			mOID = ID;
			MarkOld();
		}

		/// <summary>
		/// Gets a friendly name for this object for use in user messages.
		/// </summary>
		/// <value>A user-friendly name for this object.</value>
		public override string FriendlyName
		{
			get
			{
				return mRelativePath;
			}
		}

		protected override void ReFetch()
		{
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new DefaultCriteria(this.ID, this.GetType());
		}
	}


}
