// Stands in for Aspose.Words's Saving.SaveOptions: the real class picks one of many output formats from a
// file extension. The stand-in writes Office Open XML word documents only, so it accepts their extensions
// and refuses the others with NotSupportedException.
using System;
using System.IO;
using System.Linq;

namespace Aspose.Words.Saving
{
    public class SaveOptions
    {
        private static readonly string[] Extensions = { ".docx", ".docm", ".dotx", ".dotm" };

        private SaveOptions()
        {
        }

        /// <summary>Takes a file name or a bare extension such as ".docx".</summary>
        public static SaveOptions CreateSaveOptions(string fileName)
        {
            string extension = (Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant();
            if (!Extensions.Contains(extension))
            {
                throw new NotSupportedException(string.Format("The Aspose.Words stand-in writes only Office Open XML word documents, not '{0}'.", extension));
            }
            return new SaveOptions();
        }
    }
}
