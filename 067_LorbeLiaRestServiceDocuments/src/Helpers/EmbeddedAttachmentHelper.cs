using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Web;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Common.Commands;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.ServiceClient;
using LorbeLiaRestService.CoreServices.Exceptions;

namespace LorbeLiaRestService.Documents.Helpers
{
    /// <summary>
    /// Writes one revision attachment item into the HTTP response: an embedded file from the
    /// database (its read-only copy when there is one), a linked file from its path, or a link to
    /// it when this server cannot reach the path.
    /// </summary>
    public static class EmbeddedAttachmentHelper
    {
        private const string RevisionAttachmentItemTable = "RevisionAttachmentItem";

        /// <summary>
        /// Sends the embedded file of the attachment item of the given revision.
        /// </summary>
        public static void WriteAttachmentToResponse(int attachmentID, HttpContext context, Document document)
        {
            var command = (GetAttachmentCommand)Csla.DataPortal.Execute(new GetAttachmentCommand(RevisionAttachmentItemTable, attachmentID, true));
            if (command.FileData == null) throw ServiceException.NotFound("attachment", attachmentID.ToString());
            WriteHeaders(context, command.DisplayFileName, command.Extension);
            context.Response.BinaryWrite(command.FileData);
        }

        /// <summary>
        /// Sends the linked file of the attachment item from the file system.
        /// </summary>
        public static void WriteFileSystemFileToResponse(int attachmentID, HttpContext context)
        {
            string name, extension, path;
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            using (SqlConnection cn = new SqlConnection(ApplicationServerClientProxy.DefaultInstance().GetConnection(identity.ConnectionName).ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SELECT DisplayFileName, Extension, AbsolutePath FROM RevisionAttachmentItem WHERE ID = @ID", cn);
                cmd.Parameters.AddWithValue("@ID", attachmentID);
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read()) throw ServiceException.NotFound("attachment", attachmentID.ToString());
                    name = dr.GetString(0);
                    extension = dr.GetString(1);
                    path = dr.GetString(2);
                }
            }

            if (File.Exists(path))
            {
                WriteHeaders(context, name, extension);
                context.Response.TransmitFile(path);
            }
            else
            {
                // A URL, or a share this server cannot reach: the reader follows the link itself.
                context.Response.Clear();
                context.Response.ContentType = "text/html";
                context.Response.Write(string.Format("<html><body><a href=\"{0}\">{1}</a></body></html>", HttpUtility.HtmlAttributeEncode(path), HttpUtility.HtmlEncode(path)));
            }
        }

        private static void WriteHeaders(HttpContext context, string displayFileName, string extension)
        {
            context.Response.Clear();
            context.Response.ContentType = MimeMapping.GetMimeMapping("x" + extension);
            context.Response.AddHeader("Content-Disposition", string.Format("inline; filename=\"{0}\"", displayFileName));
        }
    }
}
