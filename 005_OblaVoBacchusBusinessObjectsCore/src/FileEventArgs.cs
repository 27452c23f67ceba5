using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// The file AttachmentItemsProcessor did not add because the attachment already holds it.
    /// </summary>
    public class DuplicateFileEventArgs : EventArgs
    {
        public DuplicateFileEventArgs(string fileName, string filePath)
        {
            FileName = fileName;
            FilePath = filePath;
        }

        public string FileName { get; private set; }
        public string FilePath { get; private set; }
    }

    /// <summary>
    /// The file AttachmentItemsProcessor did not add because its extension is barred.
    /// </summary>
    public class InvalidFileExtensionEventArgs : EventArgs
    {
        public InvalidFileExtensionEventArgs(string fileName, string filePath)
        {
            FileName = fileName;
            FilePath = filePath;
        }

        public string FileName { get; private set; }
        public string FilePath { get; private set; }
    }
}
