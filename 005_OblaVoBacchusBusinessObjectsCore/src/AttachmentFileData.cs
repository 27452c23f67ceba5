using System;
using System.Data;
using System.Collections;
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Traceability;
using Csla.Data;
using System.Configuration;
using Csla;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Business class used to contain file data of an <see cref="Attachment"/> object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is business class used to contain the details of an attachment.It contains properties 
    /// that describes the file metadata, as well as the actual file data.
    /// The file data can come from/be accessed through a <b><see cref="IContentProvider">IContentProvider</see></b> depending on the storage
    /// mechanism being used to store the file data in:
    /// 1) File system - partial trust environment (access to file system is not allowed)
    /// 2) Relational database system - eg SQLSERVER 2000/MSDE (default).
    /// Currently the <b>Relational Databases (RDBMS)</b> are supported by default but architecture allows for different file storage mechanisms
    /// to be plugged in later on by implementation of a concrete <b><see cref="IContentProvider">IContentProvider</see></b> object.
    /// </para>
    /// <seealso cref="IContentProvider"/>
    /// </remarks>
    [Serializable]
    public class AttachmentFileData : BacchusBusinessBase<AttachmentFileData>
    {
        /// <summary>
        /// Defines the default chunk size for a file download
        /// </summary>
        private const int DefaultDownloadChunkSize = 131072; // = 128 * 1024;

        #region BO States & Data
        /// <summary>
        /// Set once creating a temp file fails; it stops the rest of a multi-ID fetch and stays set
        /// for this object.
        /// </summary>
        private bool mFetchMultipleFail = false;
        private string mSprocName;

        #endregion

        #region Data Access functions

        /// <summary>
        /// Loads a <see cref="AttachmentFileData"/> assoc from the database, using the given search criteria.
        /// </summary>
        /// <param name="criteria">aggregatation of search parameters.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            this.Fetch((Criteria)criteria);
        }

        private void Fetch(Criteria criteria)
        {
            mSprocName = criteria.SprocName;
            SetID(criteria.ID);
            // A non-empty fetch list takes priority over the single ID. Each ID runs its own
            // reader, and IDs with no row are skipped.
            if (criteria.FetchList != null && criteria.FetchList.Count > 0)
            {
                foreach (int ID in criteria.FetchList)
                {
                    using (SafeDataReader reader =
                            new SafeDataReader(
                            DatabaseHelper.ExecuteReader(
                                SprocName,
                                ConnectionFactory.GetParameter(criteria.IdParameterName, ID, -1, "Sql"),
                                ConnectionID
                                )
                            )
                        )
                    {
                        if (reader.Read())
                        {
                            this.Fetch(reader, criteria);
                        }
                    }
                    // Checked after the reader is disposed, so the failing item's connection is
                    // closed before the loop stops.
                    if (mFetchMultipleFail) return;
                }
            }
            else
            {
                // A negative ID fetches nothing. A missing row marks the object new instead of
                // throwing.
                if (criteria.ID > -1)
                {
                    using (SafeDataReader reader =
                            new SafeDataReader(
                            DatabaseHelper.ExecuteReader(
                                    SprocName,
                                    ConnectionFactory.GetParameter("ID", criteria.ID, -1, "Sql"),
                                    ConnectionID
                                )
                            )
                        )
                    {
                        if (reader.Read())
                        {
                            this.Fetch(reader, criteria);
                        }
                        else
                        {
                            MarkNew();                            
                        }
                    }
                }
            }
        }

        private int DownloadChunkSize
        {
            get
            {
                string value = ConfigurationManager.AppSettings["DownloadChunkSize"];
                int result;
                // A missing or non-numeric setting falls back to 131072 bytes (128 KB). A parsed
                // value is not range-checked, and zero or a negative value makes the buffer
                // allocation fail or stream nothing.
                if (Int32.TryParse(value, out result)) return result;
                //При чтениии файлов в кусках не менее 32 кб 
                //скорость с удаленного сервера получается не хуже чем при нечтении файлов сразу.
                return DefaultDownloadChunkSize; 
            }
        }

        /// <summary>
        /// Loads a <see cref="AttachmentFileData"/> assoc from the database, using the given search criteria.
        /// </summary>
		/// <param name="reader">A SafeDataReader</param>
        /// <param name="criteria">AttachmentFileData criteria parameters.</param>
        private void Fetch(SafeDataReader reader, Criteria criteria)
        {
            string fileName = reader.GetString("DisplayFileName");
            // The display name is joined under its relative path, e.g. "docs" + "a.txt" gives
            // "docs\a.txt" on Windows. The receiver sees this combined name.
            fileName = Path.Combine(reader.GetString("RelativePath"), fileName);
            long fileSize = reader.GetInt64("FileSize");
            DateTime modifiedDate = reader.GetDateTime("ModifiedDate");
            int itemId = reader.GetInt32("ID");

            IContentReceiver receiver = criteria.ContentReceiver;

            IStreamableContentWriter streamWriter = null;
            try
            {
                // In any mode except Many, each file gets its own prepared writer. In Many mode
                // one shared writer is requested from the receiver for each row.
                streamWriter = (receiver.Mode != ContentMode.Many) ? receiver.PrepareDownload(itemId, fileName, fileSize, modifiedDate) : receiver.GetStreamWriter();

            }
            catch (TempFileCreationException)
            {
                mFetchMultipleFail = true;
            }

            if (!mFetchMultipleFail && streamWriter != null)
            {
                byte[] assoc = new byte[DownloadChunkSize];
                long amountRead = 0;
                long index = 0;

                try
                {
                    streamWriter.FileSize = fileSize;
                    // Reads the FileData column in chunks from offset index until GetBytes returns
                    // 0. Example: a 300 KB file read in 128 KB chunks takes 128, 128 and 44 KB.
                    while ((amountRead = reader.GetBytes("FileData", index, assoc, 0, assoc.Length)) > 0)
                    {
                        // The offset is passed so the writer can place each portion; the length
                        // cast to int is safe because it never exceeds the buffer size.
                        streamWriter.SetNextPortion(assoc, (int)amountRead, index);
                        index += amountRead;
                    }
                }
                catch (Exception)
                {
                    // A write failure becomes an error on the receiver, not an exception, and the
                    // loop does not retry.
                    receiver.AddError(string.Format(Strings.STempFileDataWriteFailed, fileName));
                }
                finally
                {
                    // StreamComplete runs even after a failure, so the receiver always sees the
                    // end of each file before the writer is disposed.
                    streamWriter.StreamComplete();
                    streamWriter.Dispose();
                }
            }
        }  

        protected override CriteriaBase NewCriteria()
        {
            return null;
        }

        /// <summary>
        /// Reloads the Attachment File Data assoc from the data source.
        /// </summary>
        protected override void ReFetch()
        {
            // AttachmentFileData is a cachable object that doesn't need
            // to be reloaded.
        }
        #endregion

        /// <summary>
        /// As this class implements <see cref="IBacchusBusinessBase"/> we need to overide this
        /// property. Though this class will never even get close to the audit logging as it is
        /// static (never changes, so no event messages will ever be fired).
        /// </summary>
        public override string FriendlyName
        {
            get { return "AttachmentFileData"; }
        }

        #region Properties
        public string SprocName
        {
            get { return mSprocName; }
        }
        #endregion

        #region Factory

        public static AttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver reciever, string sprocName)
        {
            return Session.Instance().GetObject(
                new Criteria(fetchList, reciever, sprocName, typeof (AttachmentFileData))
                ) as AttachmentFileData;
        }

        /// <summary>
        /// Gets a collection of attachment file data for the given IIDs.
        /// </summary>
        /// <param name="fetchList">ArrayList of IIDs to be fetched.</param>
        /// <param name="reciever">Reciever for the attachment data.</param>
        /// <param name="sprocName">The name of procedure to get.</param>
        /// <param name="idParameterName">Stored procedure parameter name.</param>
        /// <returns>A collection of AttachmentFileData objects.</returns>
        public static AttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver reciever, string sprocName, string idParameterName)
        {
            return Session.Instance().GetObject(
                new Criteria(fetchList, reciever, sprocName, idParameterName, typeof(AttachmentFileData))
                ) as AttachmentFileData;
        }

        #endregion

        #region CriteriaBase

        [Serializable]
        public class Criteria : CriteriaBase
        {
            //Passed parameters
            public int ID = -1;
            public IContentReceiver ContentReceiver;
            public string IdParameterName = "ID";
            public long Version;
            public ArrayList FetchList;
            public string SprocName;

            public Criteria(int id, long version, IContentReceiver contentReceiver)
                : base(typeof(AttachmentFileData))
            {
                ID = id;
                Version = version;
                ContentReceiver = contentReceiver;
            }

            public Criteria(ArrayList fetchList, IContentReceiver contentReceiver)
                : base(typeof(AttachmentFileData))
            {
                FetchList = fetchList;
                ContentReceiver = contentReceiver;
            }

            public Criteria(ArrayList fetchList, IContentReceiver contentReceiver, Type objectType)
                : base(objectType)
            {
                FetchList = fetchList;
                ContentReceiver = contentReceiver;
            }

            public Criteria(ArrayList fetchList, IContentReceiver contentReciever, string sprocname, Type objectType)
                : base(objectType)
            {
                FetchList = fetchList;
                ContentReceiver = contentReciever;
                SprocName = sprocname;
            }

            public Criteria(ArrayList fetchList, IContentReceiver contentReciever, string sprocname, string idParameterName, Type objectType)
                : this(fetchList, contentReciever, sprocname, objectType)
            {
                IdParameterName = idParameterName;
            }
        }
        #endregion
    }
}
