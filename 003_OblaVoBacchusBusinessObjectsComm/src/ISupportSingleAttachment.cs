/*
 * An object with one attachment and its name, plus a hook to call when that name changes.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportSingleAttachment
	{
		OblaVo.Bacchus.BusinessObjects.Common.SingleAttachment Attachment { get; }
		void OnAttachmentNameChanged();
		string AttachmentName { get; }
	}
}
