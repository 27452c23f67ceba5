/*
 * Adds one chunk of bytes and its offset; offset zero restarts the file.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract
{
    public class UploadAttachmentContract : BaseAttachmentContract
    {
        public byte[] FileData { get; set; }

        public int OffSet { get; set; }
    }
}
