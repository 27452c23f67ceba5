/*
 * Adds an offset and a length to the base attachment locator.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract
{
    public class DownloadAttachmentContract : BaseAttachmentContract
    {
        public int Offset { get; set; }
        public int Length { get; set; }
    }
}
