/*
 * Reads attachment settings from the application's appSettings on every property access, falling
 * back to built-in defaults when a key is missing or does not parse. Numeric and enum settings use
 * TryParse, so a malformed value yields the default instead of an error.
 */
using System;
using System.Configuration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils
{
    public static class AttachmentConfiguration
    {
        /// <summary>
        /// Both chunk defaults are 512000; DownloadFile uses the download size as its buffer length
        /// in bytes.
        /// </summary>
        private const int DefaultDownloadChunkSize = 512000;
        private const int DefaultUploadChunkSize = 512000;
        private const string DefaultLargeAttachmentFolder = @"C:\LorbeLiaAttachment";
        private const CommonTypes.Attachment.StorageType DefaultStorageType = CommonTypes.Attachment.StorageType.DatabaseAndFileSystem;
        private const int DefaultLargeAttachmentSize = 200000000;
        private const string DefaultTempFilePrefix = "_____";
        public const int BufferSize = 20480;
        
        public static string TempFilePrefix
        {
            get
            {
                var tempFilePrefix = ConfigurationManager.AppSettings["TempFilePrefix"];
                // An empty setting counts as missing, so the prefix is never empty.
                if (string.IsNullOrEmpty(tempFilePrefix))
                {
                    return DefaultTempFilePrefix;
                }

                return tempFilePrefix;
            }
        }
        public static int DownloadChunkSize
        {
            get
            {
                var downloadChunkSizeString = ConfigurationManager.AppSettings["DownloadChunkSize"];
                int downloadChunkSize;
                
                // Any integer parses, including 0 or a negative number; 0 gives DownloadFile an
                // empty buffer whose first read returns 0, so nothing is sent.
                if (int.TryParse(downloadChunkSizeString, out downloadChunkSize))
                {
                    return downloadChunkSize;
                }

                return DefaultDownloadChunkSize;
            }
        }

        public static int UploadChunkSize
        {
            get
            {
                var uploadChunkSizeString = ConfigurationManager.AppSettings["UploadChunkSize"];
                int uploadChunkSize;

                if (int.TryParse(uploadChunkSizeString, out uploadChunkSize))
                {
                    return uploadChunkSize;
                }

                return DefaultUploadChunkSize;
            }
        }
        public static string LargeAttachmentFolderPath
        {
            get
            {
                // An empty value counts as unset, and the built-in folder is used instead.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["LargeAttachmentFolderPath"]))
                {
                    return ConfigurationManager.AppSettings["LargeAttachmentFolderPath"];
                }

                return DefaultLargeAttachmentFolder;
            }
        }

        public static CommonTypes.Attachment.StorageType StorageType
        {
            get
            {
                var largeAttachmentStorageTypeString = ConfigurationManager.AppSettings["LargeAttachmentStorageType"];
                CommonTypes.Attachment.StorageType largeAttachmentStorageType;

                // Enum.TryParse accepts member names, matched case-sensitively, and numeric
                // strings, so an unlisted number such as 99 is returned as it stands.
                if (!string.IsNullOrEmpty(largeAttachmentStorageTypeString) && Enum.TryParse(largeAttachmentStorageTypeString, out largeAttachmentStorageType))
                {
                    return largeAttachmentStorageType;
                }

                return DefaultStorageType;
            }
        }

        public static bool IsEnableLargeAttachmentSaveToFolder
        {
            get
            {
                var isEnableLargeAttachmentSaveToFolder = false;

                // bool.TryParse ignores case, so True and TRUE both enable it; anything else,
                // including yes or 1, leaves it false.
                if (bool.TryParse(ConfigurationManager.AppSettings["EnableLargeAttachmentSaveToFolder"], out isEnableLargeAttachmentSaveToFolder))
                {
                    return isEnableLargeAttachmentSaveToFolder;
                }

                return false;
            }
        }
        public static int LargeAttachmentSize
        {
            get
            {
                var largeAttachmentSizeString = ConfigurationManager.AppSettings["LargeAttachmentSize"];
                int largeAttachmentSize;

                // Same parse-or-default rule, with a default of 200000000.
                if (int.TryParse(largeAttachmentSizeString, out largeAttachmentSize))
                {
                    return largeAttachmentSize;
                }

                return DefaultLargeAttachmentSize;
            }
        }

    }
}
