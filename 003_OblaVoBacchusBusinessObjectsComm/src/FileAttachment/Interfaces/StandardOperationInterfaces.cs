/*
 * Declares the attachment file operations: copying one attachment to another, deleting, streaming
 * content into a writer or getting a path, and saving an upload. Each operation is keyed by an
 * attachment contract object.
 */
using OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Interfaces
{
    internal interface ICopyFile
    {
        void CopyAttachment(BaseAttachmentContract source, BaseAttachmentContract destination);
    }

    internal interface IDeleteFile
    {
        void DeleteAttachment(BaseAttachmentContract baseContract);
    }

    internal interface IDownloadFile
    {
        void StreamAttachment(IStreamableContentWriter contentWriter, BaseAttachmentContract baseContract);
        string GetAttachmentPath(BaseAttachmentContract baseContract);
    }

    /// <summary>
    /// ILargeAttachment is public while the other four are internal, so code outside this assembly
    /// can see only this one.
    /// </summary>
    public interface ILargeAttachment
    {
        void HandleDeletedIndividualLargeAttachmentPhysicalFile();
        void HandleDeleteLargeAttachmentPhysicalFile();
    }
   

    internal interface IUploadFile
    {
        void SaveAttachment(UploadAttachmentContract uploadContract);
    }
}
