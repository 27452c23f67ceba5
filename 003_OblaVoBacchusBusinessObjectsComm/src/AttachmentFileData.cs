/*
 * Abstract loader that streams stored file content to an IContentReceiver. DataPortal_Fetch takes
 * a Criteria that either lists several item IDs, each read by one call to SprocName, or names a
 * single ID whose rows are all read. For each row the receiver supplies a writer, and FileData is
 * copied into it in chunks of DownloadChunkSize bytes. When no bytes are stored and a subclass has
 * declared both a module and an object type, the content is requested from AttachmentManager using
 * the parent ID instead. A failure to create a temporary file stops a multi-item fetch; other
 * write errors are reported to the receiver, and once a writer is in use it is always completed
 * and disposed.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public abstract class AttachmentFileData : BacchusBusinessBase
    {

        [Serializable()]
        public class Criteria : CriteriaBase
        {
            public IContentReceiver ContentReceiver;
            public long Version;
            /// <summary>
            /// -1 means no single ID was given; the single-ID branch runs only for values above -1.
            /// </summary>
            public int ID = -1;
            public ArrayList FetchList;

            public Criteria(int id, long version, IContentReceiver contentReceiver)
                : base(typeof(AttachmentFileData))
            {
                ID = id;
                Version = version;
                ContentReceiver = contentReceiver;
            }

            public Criteria(ArrayList fetchList, IContentReceiver contentReceiver) : base(typeof (AttachmentFileData))
            {
                FetchList = fetchList;
                ContentReceiver = contentReceiver;
            }
            /// <summary>
            /// Lets a subclass name its own type as the data-portal target instead of
            /// AttachmentFileData.
            /// </summary>
            public Criteria(ArrayList fetchList, IContentReceiver contentReceiver, Type objectType) : base(objectType)
            {
                FetchList = fetchList;
                ContentReceiver = contentReceiver;
            }
        }

        #region Val data members
        /// <summary>
        /// 131072 bytes, which is 128 KiB, used when the DownloadChunkSize app setting is missing
        /// or does not parse as an integer.
        /// </summary>
        private const int DefaultDownloadChunkSize = 131072;
        /// <summary>
        /// Set by the row-level Fetch when the receiver cannot create a temporary file; once set,
        /// the list loop stops and no later row is written.
        /// </summary>
        private bool mFetchMultipleFail = false;
        #endregion

        #region data access methods

        protected override void DataPortal_Fetch(object criteria)
        {
            Fetch((Criteria)criteria);
        }

        private void Fetch(Criteria criteria)
        {
            // One connection serves every stored procedure call in this fetch.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {                
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    // An empty FetchList falls through to the single-ID branch. In list mode only
                    // the first row for each ID is read.
                    if (criteria.FetchList != null && criteria.FetchList.Count > 0)
                    {
                        foreach (int fetchItemId in criteria.FetchList)
                        {
                            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, this.SprocName, fetchItemId)))
                            {
                                if (reader.Read())
                                {
                                    Fetch(reader, criteria);
                                }
                            }
                            // Checked after each item, so the item that failed is the last one
                            // attempted.
                            if(mFetchMultipleFail)
                                break;
                        }
                    }
                    else if (criteria.ID > -1)
                    {
                        using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, this.SprocName, criteria.ID)))
                        { 
                            while(reader.Read())
                            {
                                Fetch(reader, criteria);
                            }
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
        /// Read from configuration on every access. For example, a setting of "65536" gives a 64
        /// KiB buffer, while a missing or non-numeric value gives 131072.
        /// </summary>
        private int DownloadChunkSize
        {
            get
            {
                string appSettingChunkSize = ConfigurationManager.AppSettings["DownloadChunkSize"];
                int chunkSize;
                if (int.TryParse(appSettingChunkSize, out chunkSize))
                    return chunkSize;
                return DefaultDownloadChunkSize;
            }
        }

        private void Fetch(SafeDataReader reader, Criteria criteria)
        {
            string fileName = reader.GetString("DisplayFileName");
            // The receiver sees the relative folder joined with the display name as the file name.
            fileName = Path.Combine(reader.GetString("RelativePath"),fileName);
            long dataSize = reader.GetInt64("FileSize");
            DateTime dataModified = reader.GetDateTime("ModifiedDate");
            int id = reader.GetInt32("ID");

            IContentReceiver receiver = criteria.ContentReceiver;
            IStreamableContentWriter contentWriter = null;

            // Cater for fetch single which returns the stream only
            try
            {
                // In Stream mode the receiver prepares a download for this ID, name and modified
                // date; in any other mode it returns its general stream writer.
                contentWriter = receiver.Mode == ContentMode.Stream ? receiver.PrepareDownload(id, fileName, 0, dataModified) : receiver.GetStreamWriter();
            }
            catch (TempFileCreationException)
            {
                mFetchMultipleFail = true;
            }

            // Because the flag is never reset, once it is set even the remaining rows of a
            // single-ID fetch are read but not written.
            if (!mFetchMultipleFail && contentWriter != null)
            {
                Byte[] buffer = new Byte[DownloadChunkSize];
                long bytesRead;
                long offset = 0;
                try
                {
                    // FileSize is set before any portion is written, so a writer can report
                    // progress against the total; StreamContentWriter raises ChunkReceived only
                    // when FileSize is positive.
                    contentWriter.FileSize = dataSize;
                    
                    // GetBytes returns how many bytes it copied, and offset advances by that
                    // amount. For example, with a 131072-byte buffer a 300000-byte file arrives as
                    // portions of 131072, 131072 and 37856 bytes, and the next call returns 0.
                    // Each portion is passed with the offset at which it starts.
                    while ((bytesRead = reader.GetBytes("FileData", offset, buffer, 0, buffer.Length)) > 0)
                    {
                        contentWriter.SetNextPortion(buffer, (int) bytesRead, offset);
                        offset += bytesRead;
                    }
                    // if the stored file data is zero length, try streaming through the file server
                    if(bytesRead == 0 && offset == 0 && AttachmentItemModule != OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module.None && AttachmentItemObjectType != OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType.None)
                    {
                        // The file-server path is tried only for a positive parent ID; otherwise
                        // the writer is completed with no data.
                        int parentId = reader.GetInt32("ParentID");

                        if(parentId > 0)
                        {
                            BaseAttachmentContract contract = new BaseAttachmentContract();
                            contract.ParentID    = parentId;
                            contract.Module      = AttachmentItemModule;                            
                            contract.ObjectType  = AttachmentItemObjectType;
                            contract.FileName    = fileName;
                            AttachmentManager.Instance.StreamAttachment(contentWriter,contract);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure while copying or streaming is turned into an error message
                    // naming the file on the receiver, and is not rethrown.
                    receiver.AddError(string.Format(BOCommonStrings.GetResourceString("STempFileDataWriteFailed"), fileName));
                }
                finally
                {
                    // Runs whether or not the copy succeeded, so the writer is always signalled
                    // and disposed, in that order.
                    contentWriter.StreamComplete();
                    contentWriter.Dispose();
                }
            }
        }

        #endregion

        #region Not Implemented Methods
        protected override CriteriaBase NewCriteria()
        {
            // Returns null, so no default criteria exist; callers must build a Criteria
            // themselves.
            return null;
        }

        protected override void ReFetch()
        {
            
        }

        public override string FriendlyName
        {
            get { return "AttachmentFileData"; }
        }
        #endregion

        #region semi-abstract props and methods
        /// <summary>
        /// As overridden, should provide sproc name for database call 
        /// to acquire file data. Sproc must take a single int parameter of ID
        /// of attachmentItem to whose data is required.
        /// </summary>
        public virtual string SprocName
        {
            // Without an override, the literal text "SprocName" is passed as the procedure name.
            get { return "SprocName"; }
        }

        /// <summary>
        /// Declares the object type for the parent for Attachment Item object containing the attachment
        /// </summary>
        protected virtual OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType AttachmentItemObjectType
        {
            // With the default None value here or in AttachmentItemModule, the file-server
            // fallback is skipped; both must be overridden for it to run.
            get { return OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.ObjectType.None; }
        }
        /// <summary>
        /// Declares the module type for the parent for Attachment Item object containing the attachment
        /// </summary>
        protected virtual OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module AttachmentItemModule
        {
            get { return OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment.Module.None; }
        }
        #endregion
    }
}
