/*
 * Declares upload and download of attachments for an object given by type name and ID. Each call
 * takes a token first.
 */
namespace IxteLin.Contracts.Service
{
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using IxteLin.Contracts.Data;
    using IxteLin.Contracts.Fault;

    public interface IAttachment
    {
        string Upload(string Token, byte[] FileStream, string ObjectType, int ObjectID);
        string Download(string Token, string ObjectType, int ObjectID, int AttachmentID);
    }
}
