using System;
using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// File content and metadata for an attachment: temporary path, bytes, size and extension, plus
    /// PersistedPath and Extension, which are read-only.
    /// </summary>
    public interface IDocumentAttachmentItem
    {
        /// <summary>
        /// Path of the temporary location this file is in.
        /// This should be set when an attachment is read. After that the item should be saved and then
        /// this path should be set to an empty string.
        /// </summary>
        string ReadOnlyFileTempPath { get; set; }

        /// <summary>
        /// The data for the File/Attachment
        /// </summary>
        Byte[] ReadOnlyFileData { get; set; }

        /// <summary>
        /// ReadOnlyFileSize and ReadOnlyFileExtension are set separately from ReadOnlyFileData; the
        /// interface does not keep them in step.
        /// </summary>
        long ReadOnlyFileSize { get; set; }
        string ReadOnlyFileExtension { get; set; }
        string PersistedPath { get; }

        ///<summary>
        ///Returns the file extension
        /// </summary>
        string Extension { get; }
    }
}
