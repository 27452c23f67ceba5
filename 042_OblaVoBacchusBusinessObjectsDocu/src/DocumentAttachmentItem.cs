/*
 * One file in a document revision's attachment. It adds a read-only copy of the file (bytes, size,
 * extension, temp path), which the conversion and upload code here labels ".pdf". Items are built
 * by copying another item for a given storage type, with a fresh ID, or from a data reader. During
 * a save, DoBeforeUpdate may reload embedded bytes from the database, and GetFileData pulls main
 * and read-only content through the parent collection's uploader. GetParametersCollection then
 * builds the SQL parameters, including the UseFileData and UseReadOnlyFileData flags.
 * DoAfterUpdate clears the transient read-only state.
 */
#region Using directives

using System;
using System.Collections;
using System.Linq;
using CSLA;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using System.IO;
using OblaVo.Bacchus.BusinessObjects.Documents.ConversionHelpers;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class DocumentAttachmentItem : AttachmentItem, IDocumentAttachmentItem
    {
        #region Private Members

        /// <summary>
        /// Local path of a read-only file waiting to be uploaded. GetFileData reads it through the
        /// uploader, and DoAfterUpdate clears it.
        /// </summary>
        private string mReadOnlyFileTempPath;
        /// <summary>
        /// Set to true by NewDocumentAttachmentItem for items that take their content from a URL or
        /// a source location; Fetch resets it to false.
        /// </summary>
        private bool mOverrideRemove;
        private byte[] mReadOnlyFileData;
        private long mReadOnlyFileSize;
        /// <summary>
        /// Starts empty rather than null, so the Trim in GetParametersCollection works on items
        /// that never got a read-only file.
        /// </summary>
        private string mReadOnlyFileExtension = string.Empty;
        protected bool mPersistCurrentReadOnlyFileData;

        #endregion


        #region Properties

        public int RevisionID
        {
            // Fetch fills ParentID from the RevisionID column, so the two always match.
            get { return ParentID; }
        }

        public bool OverrideRemove
        {
            get { return mOverrideRemove; }
        }

        public byte[] ReadOnlyFileData
        {
            get { return mReadOnlyFileData; }
            set
            {
                // Assigning null also raises the persist flag, so a later modify sends null bytes
                // with UseReadOnlyFileData true.
                mReadOnlyFileData = value;
                mPersistCurrentReadOnlyFileData = true;
            }
        }

        public long ReadOnlyFileSize
        {
            get { return mReadOnlyFileSize; }
            set
            {
                // Unchanged values do not mark the item dirty. GetFileData writes the field
                // directly and so also bypasses dirty marking.
                if (value == mReadOnlyFileSize) return;

                mReadOnlyFileSize = value;
                MarkDirtyNotify("ReadOnlyFileSize", mReadOnlyFileSize, string.Empty);
            }
        }

        public string ReadOnlyFileExtension
        {
            get { return mReadOnlyFileExtension; }
            set
            {
                // Unlike the size and temp path, changing the extension does not mark the item
                // dirty.
                mReadOnlyFileExtension = value;
            }
        }

        public string ReadOnlyFileTempPath
        {
            get { return mReadOnlyFileTempPath; }
            set
            {
                mReadOnlyFileTempPath = value;
                // Marks the item dirty on every assignment, including the null that DoAfterUpdate
                // assigns.
                MarkDirtyNotify("ReadOnlyFileTempPath", mReadOnlyFileTempPath, string.Empty);
            }
        }

        public string PersistedPath
        {
            get
            {
                // Feeds the @AbsolutePath parameter.
                return base.PersistedPath;
            }
        }

        public bool IsLargeFileAttachment { get; set; }

        new public string Extension
        {
            get { return base.Extension; }
        }

        public override bool UploadRequired
        {
            get
            {
                // A new item that already has a positive ID, such as one copied from an embedded
                // item that keeps its ID, never uploads. DoBeforeUpdate reloads its bytes from the
                // database instead.
                if (this.IsNew && this.ID > 0)
                {
                    return false;
                }

                if (!IsNew && IsDirty)
                {
                    // Existing dirty items upload when they have either a new source location or a
                    // pending read-only temp path. Other cases fall back to the base rule.
                    if (SourceLocation.Trim().Length > 0 || !String.IsNullOrEmpty(ReadOnlyFileTempPath))
                        return true;
                }
                return base.UploadRequired;
            }
        }

        #endregion

        #region Constructors

        protected DocumentAttachmentItem()
        {
            MarkAsChild();
        }

        private DocumentAttachmentItem(Int32 ID)
            : this()
        {
            SetID(ID);
        }

        #endregion

        #region Searcher

        /// <summary>
        /// Builds a copy of attachmentItem for the target storage type. SystemManagedEmbed with an
        /// embedded source keeps the source ID and large-file flag. SystemManagedEmbed with a
        /// non-embedded source, and every storage type other than Linked, get a new ID: URLs keep
        /// AbsolutePath, files take it as mSourceLocation, and mOverrideRemove is set. Linked gets
        /// a new ID, is not embedded, and only AbsolutePath is copied.
        /// </summary>
        internal static DocumentAttachmentItem NewDocumentAttachmentItem(DocumentAttachmentItem attachmentItem,
            FileStorageType type)
        {
            DocumentAttachmentItem child = null;
            if (type == FileStorageType.SystemManagedEmbed)
            {
                if (attachmentItem.IsEmbedded)
                {
                    child = new DocumentAttachmentItem(attachmentItem.ID);
                    child.IsLargeFileAttachment = attachmentItem.IsLargeFileAttachment;
                }
                else
                {
                    child = new DocumentAttachmentItem(Session2.NewID);
                    if (attachmentItem.IsURL)
                    {
                        child.AbsolutePath = attachmentItem.AbsolutePath;
                    }
                    else
                    {
                        child.mSourceLocation = attachmentItem.AbsolutePath;
                    }
                    child.mOverrideRemove = true;
                }
            }
            else
            {
                child = new DocumentAttachmentItem(Session2.NewID);
                child.mIsEmbedded = false;

                if (type == FileStorageType.Linked)
                {
                    child.AbsolutePath = attachmentItem.AbsolutePath;
                }
                else
                {
                    if (attachmentItem.IsURL)
                    {
                        child.AbsolutePath = attachmentItem.AbsolutePath;
                    }
                    else
                    {
                        child.mSourceLocation = attachmentItem.AbsolutePath;
                    }
                    child.mOverrideRemove = true;
                }
            }

            // These values are copied whichever branch built the child.
            child.mFileSize = attachmentItem.FileSize;
            child.mModifiedDate.Text = attachmentItem.ModifiedDate;
            child.mIsIndex = attachmentItem.IsIndex;
            // When the display name lacks the main extension but a read-only extension exists, the
            // read-only extension is swapped for the main one. Example: "report.pdf" with
            // Extension ".docx" and ReadOnlyFileExtension ".pdf" becomes "report.docx";
            // "report.docx" is kept as is.
            child.mDisplayFileName = !attachmentItem.DisplayFileName.Contains(attachmentItem.Extension) && !string.IsNullOrEmpty(attachmentItem.ReadOnlyFileExtension) ? attachmentItem.DisplayFileName.Replace(attachmentItem.ReadOnlyFileExtension, attachmentItem.Extension) : attachmentItem.DisplayFileName;
            child.mRelativePath = attachmentItem.RelativePath;
            child.mExtension = attachmentItem.Extension;
            child.IsUploadSuccess = attachmentItem.IsUploadSuccess;

            return child;
        }

        internal static DocumentAttachmentItem NewDocumentAttachmentItem()
        {
            return new DocumentAttachmentItem(Session2.NewID);
        }

        internal static DocumentAttachmentItem GetDocumentAttachmentItem(SafeDataReader reader)
        {
            DocumentAttachmentItem documentAttachmentItem = new DocumentAttachmentItem();
            documentAttachmentItem.Fetch(reader);
            return documentAttachmentItem;
        }

        #endregion

        #region Hibernate

        #region Fetch Methods

        /// <summary>
        /// Records two broken rules. One is per item, keyed by ID; for example ID 15 gives
        /// "15AttachmentItemFailed" on DisplayFileName. The other is a shared
        /// "AttachmentUpdateFailed" on AttachmentName.
        /// </summary>
        public override void SetError(string error)
        {
            BrokenRules.Assert(string.Format("{0}AttachmentItemFailed", ID), error, "DisplayFileName", true);
            BrokenRules.Assert("AttachmentUpdateFailed", string.Format("The update of attachment {0} failed", GetAttachmentName()), "AttachmentName", true);
        }

        /// <summary>
        /// Reads a row by column name. mOID takes the fetched ID, and MarkOld makes the item an
        /// existing, clean object.
        /// </summary>
        protected void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("RevisionID"));
            mAbsolutePath = reader.GetString("AbsolutePath");
            mRelativePath = reader.GetString("RelativePath");
            mDisplayFileName = reader.GetString("DisplayFileName");
            mFileSize = reader.GetInt64("FileSize");
            mExtension = reader.GetString("Extension");
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mIsIndex = reader.GetBoolean("IsIndex");
            mIsEmbedded = reader.GetBoolean("IsEmbedded");
            IsLargeFileAttachment = reader.GetBoolean("IsLargeFileAttachment");
            IsUploadSuccess = reader.GetBoolean("IsUploadSuccess");
            // Copies the first 8 bytes of the Version column into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            // The read-only columns are optional. Result sets without them keep a size of 0 and an
            // empty extension.
            if (reader.HasColumn("ReadOnlyFileSize"))
            {
                mReadOnlyFileSize = reader.GetInt64("ReadOnlyFileSize");
            }
            if (reader.HasColumn("ReadOnlyFileExtension"))
            {
                mReadOnlyFileExtension = reader.GetString("ReadOnlyFileExtension");
            }
            mOverrideRemove = false;
            mOID = ID;
            MarkOld();
        }

        /// <summary>
        /// Runs after the base pre-update, and only for valid new items that carry a positive ID.
        /// Those items reload their file bytes from the database by ID and are marked embedded.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            base.DoBeforeUpdate(args);
            if (this.IsValid)
            {
                if (this.IsNew && this.ID > 0)
                {
                    // hack! this is a patch for a situation in which when Microsoft Office or other application
                    // saves the file that is open as if it was saved as, the attachments collection does not contain
                    // all the attachment item data. In these circumstance this is the only way to update the 
                    // file bytes.
                    using (IDbConnection connection = CreateConnection())
                    {
                        connection.Open();
                        try
                        {
                            AdoHelper helper = AdoHelper.CreateHelper(Provider);
                            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectDocumentRevisionAttachmentItemFileDataOnlyByPK", this.ID)))
                            {
                                try
                                {
                                    if (reader.Read())
                                    {
                                        // GetBytes with a null buffer returns the field's total
                                        // length. Capping it at Int32.MaxValue sizes the buffer
                                        // for the whole field.
                                        int bufferSize = (int) Math.Min(Int32.MaxValue, reader.GetBytes("FileData", 0, null, 0, Int32.MaxValue));
                                        byte[] buffer = new byte[bufferSize];
                                        long retVal;
                                        long startIndex = 0;
                                        using (MemoryStream ms = new MemoryStream())
                                        {
                                            try
                                            {

                                                // Reads chunks starting at startIndex until GetBytes
                                                // returns 0.
                                                while ((retVal = reader.GetBytes("FileData", startIndex, buffer, 0, buffer.Length)) > 0)
                                                {
                                                    ms.Write(buffer, (int)startIndex, buffer.Length);
                                                    startIndex += retVal;
                                                }
                                                // No bytes read while FileSize is positive leaves
                                                // mFileData null rather than empty. A genuinely
                                                // empty file (FileSize 0) gets an empty array.
                                                if (retVal == 0 && startIndex == 0 && FileSize > 0) // there is no file data, we CANNOT change it
                                                {
                                                    mFileData = null;
                                                }
                                                else
                                                {
                                                    mFileData = ms.ToArray();
                                                }
                                                mIsEmbedded = true;
                                            }
                                            finally
                                            { 
                                                ms.Close();
                                            }
                                        }
                                    }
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
            }
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            // Clearing these keeps the next save from resending the same read-only bytes. The
            // persist flag returns to false, so a later modify sends UseReadOnlyFileData false.
            ReadOnlyFileTempPath = null;
            mReadOnlyFileData = null;
            mPersistCurrentReadOnlyFileData = false;
        }
        
        protected override BacchusBusinessBase GetServerObject(
            BacchusBusinessBase parentServerObject)
        {
            // Looks up the item with the same ID in the server-side Document's attachment; there
            // is no match without a parent server object.
            return parentServerObject != null
                       ? ((parentServerObject as Document).DocumentAttachment.AttachmentItems.ItemByID(ID))
                       : null;
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters unchanged. Insert and modify share the list built
            // below; only modify adds @ID and the Use flags.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ArrayList paramList = new System.Collections.ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            paramList.Add(ConnectionFactory.GetParameter("@RevisionID", RevisionID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), String.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), String.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), String.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), String.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null, "Sql"));
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramList.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null, "Sql"));
            }
            paramList.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@IsEmbedded", mIsEmbedded, null, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@IsUploadSuccess", IsUploadSuccess, null, "Sql"));
            // Items of type DocumentChangeAttachmentItem get none of the read-only parameters.
            if (!(this is DocumentChangeAttachmentItem))
            { 
                paramList.Add(ConnectionFactory.GetParameter("@ReadOnlyFileData", mReadOnlyFileData, null, "Sql"));
                paramList.Add(ConnectionFactory.GetParameter("@ReadOnlyFileSize", mReadOnlyFileSize, -1, "Sql"));
                paramList.Add(ConnectionFactory.GetParameter("@ReadOnlyFileExtension", mReadOnlyFileExtension.Trim(), String.Empty, "Sql"));
                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    paramList.Add(ConnectionFactory.GetParameter("@UseReadOnlyFileData", mPersistCurrentReadOnlyFileData, null, "Sql"));
                }
            }

            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// The base file load runs only when a source location is set. The read-only file is then
        /// loaded when a temp path exists, the parent collection has an uploader, and PrepareFile
        /// succeeds. If any of these is missing, the read-only fields stay untouched.
        /// </summary>
        protected override void GetFileData()
        {
            if (!string.IsNullOrEmpty(mSourceLocation))
            {
                base.GetFileData();
            }
            if (string.IsNullOrEmpty(ReadOnlyFileTempPath))
            {
                return;
            } 
            // The parent must be an AttachmentItemsCollection for this cast to succeed.
            OblaVo.Bacchus.BusinessObjects.Common.ContentUploader uploader = ((AttachmentItemsCollection)this.Parent).Uploader;
            if (uploader == null) {
                return;
            }

            if (!uploader.PrepareFile(ReadOnlyFileTempPath))
            {
                return;
            }

            mReadOnlyFileSize = uploader.UploadFileSize;
            mReadOnlyFileExtension = ".pdf";
            // Going through the property setter raises mPersistCurrentReadOnlyFileData, so a
            // modify writes the new bytes.
            ReadOnlyFileData = uploader.UploadFile();
        }

        #endregion

        #region Data Access

        #region Criteria

        [Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds the item ID that NewCriteria passes in.
            /// </summary>
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(DocumentAttachmentItem))
            {
                mID = ID;
            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
        }

        #endregion

        #endregion

        #endregion

        #region Business Methods

        public override string FriendlyName
        {
            get { return ID.ToString(); }
        }

        /// <summary>
        /// Convert the data from mFileData of Document Attachment Item to data of Read Only File mReadOnlyFileData
        /// </summary>
        /// <param name="attachmentContent">mFileData</param>
        /// <returns>Successful, FormatNotSupported or ConversionFailed</returns>
        public ConversionResult ConvertAttachmentToPDF(MemoryStream attachmentContent)
        {
            // The converter is chosen by the main file's Extension. When none exists,
            // FormatNotSupported is returned and the read-only extension is left untouched.
            IPdfConverter converter = ConverterFactory.GetPdfConverter(Extension);
            if (converter == null)
            {
                return ConversionResult.FormatNotSupported;
            }

            bool successful = converter.ConvertToPDF(this, attachmentContent);
            // The read-only extension becomes ".pdf" before the outcome is checked, so a failed
            // conversion also sets it.
            mReadOnlyFileExtension = ".pdf";
            if (!successful)
            {
                return ConversionResult.ConversionFailed;
            }
            return ConversionResult.Successful;
        }
        /// <summary>
        /// Maps outcomes the same way as the stream overload. The converter receives the item and a
        /// null stream.
        /// </summary>
        public ConversionResult ConvertAttachmentToPDF(string filePath)
        {
            IPdfConverter converter = ConverterFactory.GetPdfConverter(Extension);
            if (converter == null)
            {
                return ConversionResult.FormatNotSupported;
            }

            bool successful = converter.ConvertToPDF(this, null);
            mReadOnlyFileExtension = ".pdf";
            if (!successful)
            {
                return ConversionResult.ConversionFailed;
            }
            return ConversionResult.Successful;
        }
        #endregion
    }
}
