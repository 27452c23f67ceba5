/*
 * Loads one attachment row by table name and ID and exposes its name, extension, path and bytes as
 * properties. The constructor only stores the arguments. The CSLA data portal then calls
 * DataPortal_Execute, which fills the properties, or leaves them null when the guards fail or no
 * row matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    [Serializable]
    public sealed class GetAttachmentCommand : SqlCommandBase
    {
        /// <summary>
        /// For documents, each CASE prefers the read-only copy when ReadOnlyFileData is not null,
        /// and the display name gets its extension swapped: report.docx with extensions docx and
        /// pdf becomes report.pdf.
        /// </summary>
        private const string DocumentAttachmentSQL = "SELECT CASE WHEN ReadOnlyFileData IS NULL THEN Extension ELSE ReadOnlyFileExtension END AS Extension,ReadOnlyFileExtension,CASE WHEN ReadOnlyFileSize IS NULL THEN FileSize ELSE ReadOnlyFileSize END AS FileSize, RelativePath,CASE WHEN ReadOnlyFileData IS NULL THEN DisplayFileName ELSE REPLACE(DisplayFileName, Extension, ReadOnlyFileExtension) END AS DisplayFileName,CASE WHEN ReadOnlyFileData IS NULL THEN FileData ELSE ReadOnlyFileData END AS FileData FROM {0} WHERE ID = {1}";
        private const string AttachmentSQL = "SELECT Extension, FileSize, RelativePath, DisplayFileName, FileData FROM {0} WHERE ID = {1}";

        public GetAttachmentCommand(string tableName, int id, bool isDocument)
        {
            IsDocument = isDocument;
            ID = id;
            TableName = tableName;
        }

        protected override void DataPortal_Execute()
        {
            // The table name is placed into the SQL text, so only names that pass the character
            // check reach the query.
            if (string.IsNullOrEmpty(TableName) || ID <= 0 || !IsValidTableName(TableName))
            {
                return;
            }

            var sql = string.Format(IsDocument ? DocumentAttachmentSQL : AttachmentSQL, TableName, ID);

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

                    // SequentialAccess needs columns read in select-list order. These reads follow
                    // that order and skip FileSize, so moving a read above an earlier column's
                    // read would fail.
                    Extension = dataReader["Extension"].ToString();
                    ReadOnlyFileExtension = IsDocument ? dataReader["ReadOnlyFileExtension"].ToString() : String.Empty;
                    RelativePath = dataReader["RelativePath"].ToString();
                    DisplayFileName = dataReader["DisplayFileName"].ToString();
                    
                    // With a relative path of sub, the name becomes sub, the path separator, then
                    // report.pdf; without a relative path it is just the display name.
                    RelativePath = string.IsNullOrEmpty(RelativePath) ? DisplayFileName : Path.Combine(RelativePath, DisplayFileName);
                    
                    FileData = (byte[])dataReader["FileData"];
                }
            }
        }

        public string TableName { get; private set; }
        public int ID { get; private set; }
        public string Extension { get; private set; }
        public string ReadOnlyFileExtension { get; private set; }
        public string RelativePath { get; private set; }
        public string DisplayFileName { get; private set; }
        public byte[] FileData { get; private set; }
        public bool IsDocument { get; private set; }
    }
}
