using System.IO;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Feeds files into an old-framework attachment's item list (Core's AttachmentItemsProcessor does
    /// the same for the generic framework's attachments). Stored names are relative to the folder of
    /// the first file.
    /// </summary>
    internal class AttachmentItemsProcessor
    {
        public void AddFiles(Attachment attachment, string[] files)
        {
            if (files.Length == 0)
                return;

            string root = Path.GetDirectoryName(files[0]);
            foreach (string fileName in files)
            {
                FileInfo file = new FileInfo(fileName);
                string folder = Path.GetDirectoryName(fileName);
                string relativePath = folder.StartsWith(root) ? folder.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar) : folder;
                attachment.AttachmentItems.AddNewAttachmentItem(fileName, file.Name, relativePath, file.Length, file.LastWriteTime);
            }
        }
    }
}
