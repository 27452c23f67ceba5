/*
 * Reads an attachment from the large-attachment folder and passes it to a content writer in
 * chunks, or returns its full path. StreamAttachment sets the writer's FileSize first, then sends
 * each portion with its running offset, refreshing the session on every chunk.
 */
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.PhysicalStorage
{
    [StorageType(CommonTypes.Attachment.StorageType.DatabaseAndFileSystem)]
    internal class DownloadFile : IDownloadFile
    {
        public void StreamAttachment(IStreamableContentWriter contentWriter, BaseAttachmentContract baseContract) 
        {
            if (contentWriter == null)
            {
                return;
            }

            var physicalStoragePath = AttachmentConfiguration.LargeAttachmentFolderPath;
            var pathHelper = new FolderPath(physicalStoragePath, baseContract.Module, baseContract.ObjectType,
                baseContract.ParentID, baseContract.FileName);

            // A null writer or a missing file returns without touching the writer, so FileSize is
            // never set.
            if (!pathHelper.CheckFileExists())
            {
                return;
            }

            var buffer = new byte[AttachmentConfiguration.DownloadChunkSize];

            using (var fileStream = File.OpenRead(pathHelper.GetFileFullPath()))
            {
                var offset = 0;
                contentWriter.FileSize = fileStream.Length;

                int bytesRead;
                
                // With a chunk size of 512000 and a 1200000-byte file, the reads yield 512000,
                // 512000 and 176000 bytes at offsets 0, 512000 and 1024000.
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    SessionUtils.KeepSessionAlive();
                   
                    // The same buffer is reused, so the writer has to consume or copy the first
                    // bytesRead bytes before the next read overwrites them.
                    contentWriter.SetNextPortion(buffer, bytesRead, offset);

                    offset += bytesRead;
                }
            }
        }

        /// <summary>
        /// Returns the path without checking that the file exists.
        /// </summary>
        public string GetAttachmentPath(BaseAttachmentContract baseContract)
        {
            var physicalStoragePath = AttachmentConfiguration.LargeAttachmentFolderPath;
            var pathHelper = new FolderPath(physicalStoragePath, baseContract.Module, baseContract.ObjectType,
                baseContract.ParentID, baseContract.FileName);
            
            return pathHelper.GetFileFullPath();
        }
    }
}
