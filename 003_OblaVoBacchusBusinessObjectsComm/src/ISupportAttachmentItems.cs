/*
 * Exposes attachment items, their name provider, and a way to flag a concurrency error.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportAttachmentItems
	{
		AttachmentItemsCollection AttachmentItems { get; }
		void SetConcurrencyError();
		IAttachmentSProcProvider SProcNames{get;}
	}
}
