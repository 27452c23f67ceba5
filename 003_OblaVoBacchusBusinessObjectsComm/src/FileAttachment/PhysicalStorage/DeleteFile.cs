/*
 * Removes an attachment file from the large-attachment folder, then removes its folder if nothing
 * is left in it.
 */
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.PhysicalStorage
{
    [StorageType(CommonTypes.Attachment.StorageType.DatabaseAndFileSystem)]
    internal class DeleteFile : IDeleteFile
    {
        public void DeleteAttachment(BaseAttachmentContract baseContract)
        {
            SessionUtils.KeepSessionAlive();
            
            var physicalStoragePath = AttachmentConfiguration.LargeAttachmentFolderPath;
            var pathHelper = new FolderPath(physicalStoragePath, baseContract.Module, baseContract.ObjectType, baseContract.ParentID, baseContract.FileName);

            // A missing file is no error; the delete is simply skipped.
            if (pathHelper.CheckFileExists())
            {
                File.Delete(pathHelper.GetFileFullPath());
            }

            // Runs even when the file was absent, and removes only the innermost parent-ID folder
            // once it has no entries left; the higher levels stay.
            pathHelper.DeleteEmptyDirectoryPath();
        }
    }
}
