/*
 * Uploads and downloads attachments per object; it carries no WCF contract attributes.
 */
namespace IxteLin.Contracts.Service
{
	public interface IAttachment
	{
		string Upload(string Token, byte[] FileStream, string ObjectType, int ObjectID);

		string Download(string Token, string ObjectType, int ObjectID, int AttachmentID);
	}
}
