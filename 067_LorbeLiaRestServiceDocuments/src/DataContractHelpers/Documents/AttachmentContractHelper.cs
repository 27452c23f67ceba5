/*
 * Builds AttachmentContract objects in two ways: by copying fields from an AttachmentItem that is
 * already loaded, or by querying the RevisionAttachmentItem table directly for one revision. The
 * direct query takes its connection name from the current thread principal's identity and asks the
 * application server proxy for that connection's string. Both paths fill the same seven contract
 * fields.
 */
using System.Data.SqlClient;

using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;

namespace LorbeLiaRestService.Documents.DataContractHelpers.Documents
{
    /// <summary>
    /// Formats Bacchus attachments as contracts
    /// </summary>
    public static class AttachmentContractHelper
    {
        /// <summary>
        /// Each contract property is copied from the attachment one to one, except that
        /// AbsolutePath becomes FullPath.
        /// </summary>
        internal static AttachmentContract GetAttachmentContractFromObject(AttachmentItem attachment)
        {
            AttachmentContract attachmentContract = new AttachmentContract()
            {
                AttachmentID = attachment.ID,
                DisplayFileName = attachment.DisplayFileName,
                Extension = attachment.Extension,
                FileSize = attachment.FileSize,
                FullPath = attachment.AbsolutePath,
                IsEmbedded = attachment.IsEmbedded,
                IsIndex = attachment.IsIndex,
            };
            return attachmentContract;
        }



        /// <summary>
        /// Fetches attachment information directly from the docman revision attachment list for a given document revision, in the absence of the BO
        /// </summary>
        /// <param name="revisionID">the revision whose attachments to find</param>
        /// <returns>a list of attachment contracts</returns>
        internal static AttachmentContract[] GetAttachmentsForDocument(int revisionID)
        {
            // The reader below reads columns by position 0 to 6, so this column order must not
            // change.
            string select = "SELECT ID, IsIndex, IsEmbedded, DisplayFileName, Extension, FileSize, AbsolutePath from RevisionAttachmentItem where RevisionID=@RevisionID";
            System.Collections.Generic.List<AttachmentContract> list = new System.Collections.Generic.List<AttachmentContract>();
            // This cast throws InvalidCastException if the current principal's identity is not a
            // BacchusIdentity.
            OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity identity = (OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            string connString = ApplicationServerClientProxy.DefaultInstance().GetConnection(identity.ConnectionName).ConnectionString;

            using (SqlConnection cn = new SqlConnection(connString))
            {
                SqlCommand cmd = new SqlCommand(select, cn);
                cmd.Parameters.AddWithValue("@RevisionID", revisionID);
                try
                {
                    cn.Open();
                    // SequentialAccess requires columns to be read in increasing order, so the
                    // initializer below must keep reading 0 through 6 in sequence.
                    using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess)))
                    {
                        while (dr.Read())
                        {
                            AttachmentContract attItem = new AttachmentContract()
                            {
                                AttachmentID = dr.GetInt32(0),
                                IsIndex = dr.GetBoolean(1),
                                IsEmbedded = dr.GetBoolean(2),
                                DisplayFileName = dr.GetString(3),
                                Extension = dr.GetString(4),
                                FileSize = dr.GetInt32(5),
                                FullPath = dr.GetString(6)
                            };
                            list.Add(attItem);
                        }
                    }
                }
                finally
                {
                    // The connection is closed even if opening it or reading rows throws.
                    cn.Close();
                }
            }
            // A revision with no attachment rows gives an empty array, not null.
            return list.ToArray();
        }
    }
}
