/*
 * Writes an uploaded chunk to the attachment's file under the large-attachment root by appending
 * it. A chunk with OffSet zero first clears any existing file, so a new upload starts empty. Later
 * chunks are appended in the order the calls arrive.
 */
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.PhysicalStorage
{
    [StorageType(CommonTypes.Attachment.StorageType.DatabaseAndFileSystem)]
    internal class UploadFile : IUploadFile
    {
        public void SaveAttachment(UploadAttachmentContract uploadContract)
        {
            SessionUtils.KeepSessionAlive();

            BinaryWriter writerToPhysicalPath = null;

            try
            {
                var physicalStoragePath = AttachmentConfiguration.LargeAttachmentFolderPath;
                var pathHelper = new FolderPath(physicalStoragePath, uploadContract.Module, uploadContract.ObjectType,
                    uploadContract.ParentID, uploadContract.FileName);

                if (uploadContract.OffSet == 0)
                {
                    // An existing file implies its folder exists; otherwise the folder is created
                    // here, once, for the first chunk.
                    if (pathHelper.CheckFileExists())
                    {
                        File.Delete(pathHelper.GetFileFullPath());
                    }
                    else
                    {
                        pathHelper.CreateDirectory();
                    }
                }
                
                // If a later chunk arrives after the folder is gone, its bytes are dropped without
                // error.
                if (pathHelper.DirectoryExists())
                {
                    // The stream opens in append mode and creates the file if it is missing, so
                    // the first chunk lands in a new file.
                    writerToPhysicalPath = new BinaryWriter(pathHelper.GetFileStreamToWrite(FileMode.Append, FileAccess.Write));
                    writerToPhysicalPath.Write(uploadContract.FileData);
                }
            }
            finally
            {
                if (writerToPhysicalPath != null)
                {
                    writerToPhysicalPath.Close();
                }
                writerToPhysicalPath?.Dispose();
            }
        }
    }
}
