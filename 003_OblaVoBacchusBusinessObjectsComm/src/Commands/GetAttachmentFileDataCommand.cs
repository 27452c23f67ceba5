/*
 * Fetches only the FileData bytes of one row in a named table, without any file metadata.
 * DataPortal_Execute fills FileData, and leaves it null when the table name is empty or fails the
 * check, the ID is not positive, or no row matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    [Serializable]
    public sealed class GetAttachmentFileDataCommand : SqlCommandBase
    {
        private const string AttachmentBytesSQL = "SELECT FileData FROM {0} WHERE ID = {1}";

        public GetAttachmentFileDataCommand(string tableName, int id)
        {
            TableName = tableName;
            ID = id;
        }

        protected override void DataPortal_Execute()
        {
            // Same guard as GetAttachmentCommand, so zero or negative IDs never reach the
            // database.
            if (string.IsNullOrEmpty(TableName) || ID <= 0 || !IsValidTableName(TableName))
            {
                return;
            }

            var sql = string.Format(AttachmentBytesSQL, TableName, ID);

            using (var connection = CreateConnection())
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                using (var dataReader = command.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    if (!dataReader.Read())
                    {
                        return;
                    }

                    // A NULL FileData value comes back as DBNull, and this cast then throws.
                    FileData = (byte[])dataReader[0];
                }
            }
        }

        public byte[] FileData { get; private set; }
        public string TableName { get; private set; }
        public int ID { get; private set; }
    }
}
