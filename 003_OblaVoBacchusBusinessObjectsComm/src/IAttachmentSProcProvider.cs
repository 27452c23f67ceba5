/*
 * Supplies one name string for each attachment operation: fetch, update, insert and delete for
 * attachments and attachment items, plus fetching file data by key.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IAttachmentSProcProvider
	{
		string FetchAttachmentsByID					{ get; }
		string FetchAttachmentItemsByID					{ get; }
		string UpdateAttachmentByID					{ get; }
		string UpdateAttachmentItemsByID				{ get; }
		string InsertAttachment						{ get; }
		string InsertAttachmentItem					{ get; }
		string DeleteAttachmentByPK					{ get; }
		string DeleteAttachmentItemByPK					{ get; }
		string FetchFileDataByPK					{ get; }
	}
}
