/*
 * Carries the values FolderPath turns into an attachment location: parent ID, module, object type
 * and file name.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common.FileAttachment.Contract
{
    public class BaseAttachmentContract
    {
        public int ParentID { get; set; }
        public CommonTypes.Attachment.Module Module { get; set; }
        public CommonTypes.Attachment.ObjectType ObjectType { get; set; }
        public string FileName { get; set; }
    }
}
