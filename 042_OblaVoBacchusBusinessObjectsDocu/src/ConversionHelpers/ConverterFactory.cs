using System.IO;
using OblaVo.Bacchus.BusinessObjects.Common.Aspose;

namespace OblaVo.Bacchus.BusinessObjects.Documents.ConversionHelpers
{
    /// <summary>
    /// Turns an attachment item's content into PDF, stored as the item's read-only file data.
    /// Returns false when there is no content to convert.
    /// </summary>
    public interface IPdfConverter
    {
        bool ConvertToPDF(DocumentAttachmentItem item, MemoryStream content);
    }

    /// <summary>
    /// Picks the converter for a file extension; null when the format cannot be converted.
    /// </summary>
    public static class ConverterFactory
    {
        public static IPdfConverter GetPdfConverter(string extension)
        {
            switch ((extension ?? string.Empty).ToLowerInvariant())
            {
                case ".doc":
                case ".docx":
                case ".docm":
                    return new WordPdfConverter();
            }
            return null;
        }

        /// <summary>
        /// Word documents are saved as PDF through Aspose.Words, once its licence is set.
        /// </summary>
        private class WordPdfConverter : IPdfConverter
        {
            public bool ConvertToPDF(DocumentAttachmentItem item, MemoryStream content)
            {
                if (content == null || content.Length == 0)
                {
                    return false;
                }
                AsposeLicenceHelper.InitialiseWords();
                content.Position = 0;
                var document = new Aspose.Words.Document(content);
                using (var pdf = new MemoryStream())
                {
                    document.Save(pdf, Aspose.Words.Saving.SaveOptions.CreateSaveOptions(".pdf"));
                    item.ReadOnlyFileData = pdf.ToArray();
                    item.ReadOnlyFileSize = pdf.Length;
                }
                return true;
            }
        }
    }
}
