/*
 * Reads one prepared file from an IContentProvider in chunks and returns its bytes, reporting
 * percentage progress back to the provider after each chunk. PrepareFile must be called before
 * each UploadFile, because UploadFile clears the prepared content and file name when it finishes.
 * The provider's StartUpload is called at most once per instance, on the first UploadFile.
 * EndUpload tells the provider the whole upload is complete. TotalSize is set by the caller and is
 * the denominator for the progress figure.
 */
using System;
using System.Configuration;
using System.IO;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class ContentUploader
    {
        private IContentProvider mProvider;
        private IStreamableContent mStreamableContent;
        private string mCurrentFileName = string.Empty;
        private int mTotalSize;
        /// <summary>
        /// It accumulates over every UploadFile call and nothing resets it. The percentage is
        /// therefore measured against TotalSize across all files on this instance.
        /// </summary>
        private int mTotalBytesTransferred;
        /// <summary>
        /// Guards StartUpload so the provider is notified only once per ContentUploader.
        /// </summary>
        private bool mUploadStarted = false;

        private const int DefaultUploadChunkSize = 65536;

        /// <summary>
        /// The provider is required because every other member calls through it.
        /// </summary>
        public ContentUploader(IContentProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentException("provider");
            }
            mProvider = provider;
        }

        /// <summary>
        /// The long cast keeps bytes times 100 from overflowing int. TotalSize values below 100,
        /// including zero, are treated as 100 so the division is never by zero. For example, 500 of
        /// 2000 bytes gives 50000 / 2000 = 25 percent.
        /// </summary>
        private void ReportProgress(int bytesTransferred)
        {
            TotalBytesTransferred += bytesTransferred;
            int percentage = (int)(((long)TotalBytesTransferred * 100) / Math.Max(100,TotalSize));
            mProvider.OneWayProgress(percentage, mCurrentFileName);
        }


        private int TotalBytesTransferred
        {
            get { return mTotalBytesTransferred; }
            set { mTotalBytesTransferred = value; }
        }

        public int TotalSize
        {
            set { mTotalSize = value; }
            get { return mTotalSize; }
        }

        /// <summary>
        /// It reads app settings each time it is accessed, which happens once per loop iteration in
        /// UploadFile. A missing or non-numeric setting gives 65536.
        /// </summary>
        private int UploadChunkSize
        {
            get
            {
                string uploadChunkSizeString = ConfigurationManager.AppSettings["UploadChunkSize"];
                int result;
                if (int.TryParse(uploadChunkSizeString, out result))
                {
                    return result;
                }

                return DefaultUploadChunkSize;
            }
        }

        /// <summary>
        /// Returns false when the provider cannot prepare the file. UploadFile will then return
        /// null.
        /// </summary>
        public bool PrepareFile(string fileName)
        {
            mCurrentFileName = fileName;
            mStreamableContent = mProvider.PrepareContent(fileName);
            return (mStreamableContent !=null);
        }

        /// <summary>
        /// Returns null when nothing is prepared. Each chunk is capped at the bytes still
        /// remaining. For example, a 150000-byte stream with 65536-byte chunks reads 65536, 65536
        /// and 18928. Progress is reported with the length actually returned.
        /// </summary>
        public byte[] UploadFile()
        {

            if (mStreamableContent == null)
            {
                return null;
            }
            try
            {
                StartUpload();

                int streamSize = mStreamableContent.StreamSize;
                using (MemoryStream memStream = new MemoryStream(streamSize)) 
                {
                    int totalTransferred = 0;
                    while (totalTransferred < streamSize)
                    {
                        int chunkSize = Math.Min(UploadChunkSize, streamSize - totalTransferred);
                        byte[] data = mStreamableContent.GetNextPortion(chunkSize);
                        totalTransferred += data.Length;
                        memStream.Write(data,0,data.Length);
                        ReportProgress(data.Length);
                    }
                    return memStream.ToArray();
                }
            }
            finally
            {
                // Clearing the prepared content here, even after an exception, means
                // UploadFileSize returns 0 and another UploadFile returns null until PrepareFile
                // runs again.
                mStreamableContent = null;
                mCurrentFileName = string.Empty;
            }
        }

        internal bool DownloadFile(byte[] data, string fileName, IStreamableContentWriter contentProvider)
        {
            return false;
        }

        /// <summary>
        /// Size of the prepared file, or 0 when none is prepared.
        /// </summary>
        public int UploadFileSize
        {
            get
            {
                if (mStreamableContent == null)
                {
                    return 0;
                }
                return mStreamableContent.StreamSize;
            }

        }

        /// <summary>
        /// DateTime.MinValue stands for no prepared file.
        /// </summary>
        public DateTime UploadFileModifiedDate
        {
            get 
            {
                if (mStreamableContent == null)
                {
                    return DateTime.MinValue;
                }
                return mStreamableContent.ModifiedDate;
            }
        }

        private void StartUpload()
        {
            if (!mUploadStarted)
            {
                mProvider.StartUpload();
                mUploadStarted = true;
            }
        }

        /// <summary>
        /// This is separate from UploadFile so several files can be uploaded before completion is
        /// signalled.
        /// </summary>
        public void EndUpload()
        {
            mProvider.UploadComplete();
        }
    }
}
