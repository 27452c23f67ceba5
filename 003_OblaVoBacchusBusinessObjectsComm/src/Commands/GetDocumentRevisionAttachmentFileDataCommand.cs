/*
 * Fetches the stored bytes of one document revision attachment item through a stored procedure and
 * keeps them in FileData. A non-positive ID or an empty result leaves FileData null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    [Serializable]
    public sealed class GetDocumentRevisionAttachmentFileDataCommand : SqlCommandBase
    {
        public GetDocumentRevisionAttachmentFileDataCommand(int attachmentItemId)
        {
            AttachmentItemID = attachmentItemId;
        }

        protected override void DataPortal_Execute()
        {
            if (AttachmentItemID <= 0)
            {
                return;
            }

            using (var connection = CreateConnection())
            using (var command = new SqlCommand("SelectDocumentRevisionAttachmentItemFileDataByPK", connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // Sixty seconds, which gives large binary reads more room than the default of
                // thirty.
                command.CommandTimeout = 60;
                command.Parameters.AddWithValue("@AttachmentItemID", AttachmentItemID);
                connection.Open(); 
                // SequentialAccess lets the reader move forward to column index 4 without
                // buffering the columns before it.
                using (var dataReader = command.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    // Only the first row is read; SingleRow tells the provider that no more rows
                    // are expected.
                    if (dataReader.Read())
                    {
                        // The fifth column holds the attachment bytes
                        FileData = (byte[])dataReader[4];
                    }
                }
            }
        }

        public byte[] FileData { get; private set; }
        public int AttachmentItemID { get; private set; }
    }
}
