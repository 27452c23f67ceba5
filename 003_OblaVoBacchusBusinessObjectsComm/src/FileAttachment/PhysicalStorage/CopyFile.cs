/*
 * Copies an attachment file from one location to another under the large-attachment root, building
 * both paths from the contracts. A missing source folder or file ends the copy silently, and an
 * existing destination file is overwritten.
 */
using System.IO;

using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Utils;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.PhysicalStorage
{
    [StorageType(CommonTypes.Attachment.StorageType.DatabaseAndFileSystem)]
    internal class CopyFile : ICopyFile
    {
       public void CopyAttachment(BaseAttachmentContract source, BaseAttachmentContract destination)
       {
           // Refreshes the session once before the copy; the copy itself runs without further
           // refreshes.
           SessionUtils.KeepSessionAlive();
            
            var physicalStoragePath = AttachmentConfiguration.LargeAttachmentFolderPath;
            var pathSourceHelper = new FolderPath(physicalStoragePath, source.Module, source.ObjectType, source.ParentID, source.FileName);
            var pathDestinationHelper = new FolderPath(physicalStoragePath, destination.Module, destination.ObjectType, destination.ParentID, destination.FileName);

            if (!pathSourceHelper.DirectoryExists())
            {
                return;
            }

            if (!pathSourceHelper.CheckFileExists())
            {
                return;
            }

            // Creates every missing level of the destination folder, so File.Copy has a directory
            // to write into.
            pathDestinationHelper.CreateDirectory();
            
            File.Copy(pathSourceHelper.GetFileFullPath(), pathDestinationHelper.GetFileFullPath(), true);
        }
    }
}
