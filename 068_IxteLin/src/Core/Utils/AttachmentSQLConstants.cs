/*
 * SQL templates used by AttachmentHelper, filled by String.Format with {0} as the table name and
 * {1} as the item ID. The helper reads file data from the last column, so FileData must stay last
 * in each query.
 */
namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Constants that store the SQL queries used to fetch the attachment data for various services.
    /// </summary>
    public class AttachmentSQLConstants
    {
        public AttachmentSQLConstants()
        {
        }

        public static string AttachmentItemFetchSQL = "SELECT Extension, DisplayFileName, FileData FROM {0} WHERE ID = {1}";
        public static string AttachmentItemAllFetchSQL = "SELECT Extension, FileSize, RelativePath, DisplayFileName, FileData FROM {0} WHERE ID = {1}";
        /// <summary>
        /// When ReadOnlyFileData is not NULL, the read-only extension, data and derived name are
        /// returned instead. For example, "plan.docx" with ".docx" and ".pdf" gives "plan.pdf".
        /// REPLACE changes every occurrence of the extension text in the name.
        /// </summary>
        public static string DocumentAttachmentItemFetchSQL =
            "SELECT CASE WHEN ReadOnlyFileData IS NULL THEN Extension ELSE ReadOnlyFileExtension END AS Extension,ReadOnlyFileExtension,"
          + "CASE WHEN ReadOnlyFileData IS NULL THEN DisplayFileName ELSE REPLACE(DisplayFileName, Extension, ReadOnlyFileExtension) "
          + "END AS DisplayFileName,CASE WHEN ReadOnlyFileData IS NULL THEN FileData ELSE ReadOnlyFileData END AS FileData "
          + "FROM {0} WHERE ID = {1}";
        /// <summary>
        /// Adds size and RelativePath columns to the read-only choice, in the order
        /// AddZipItemsToStream reads them.
        /// </summary>
        public static string DocumentAttachmentItemAllFetchSQL =
            "SELECT CASE WHEN ReadOnlyFileData IS NULL THEN Extension ELSE ReadOnlyFileExtension END AS Extension,ReadOnlyFileExtension,"
          + "CASE WHEN ReadOnlyFileData IS NULL THEN FileSize ELSE ReadOnlyFileSize END AS FileSize,RelativePath,"
          + "CASE WHEN ReadOnlyFileData IS NULL THEN DisplayFileName ELSE REPLACE(DisplayFileName, Extension, ReadOnlyFileExtension) "
          + "END AS DisplayFileName,CASE WHEN ReadOnlyFileData IS NULL THEN FileData ELSE ReadOnlyFileData END AS FileData "
          + "FROM {0} WHERE ID = {1}";

        /// <summary>
        /// Takes one format argument, {0}, as the report type ID.
        /// </summary>
        public static string ReportTypeImageFetchSQL = "SELECT ImageData FROM zReportType WHERE ID = {0}";
        public static string CustomBrandingImageFetchSQL = "SELECT ImageData FROM CustomBranding";
    }
}
