/*
 * Replaces placeholder tags in a PDF with values taken from a Document, working on a file in
 * place, a file copied to a new path, a byte array or a pair of streams. Every file, byte and
 * stream overload loads the PDF with Aspose.Pdf and passes it to the overload that takes an
 * Aspose.Pdf.Document, which may encrypt it and then does the replacements. The static constructor
 * calls the Aspose PDF licence initialisation before any member runs. UpdateTagsOnPage does the
 * same replacements on one page, without encryption or saving.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Common.Aspose;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public static class DocumentPDFTagHelper
    {
        /// <summary>
        /// C# runs this once, before the first call to any UpdateTags overload, so the licence
        /// set-up always comes before Aspose loads a PDF.
        /// </summary>
        static DocumentPDFTagHelper()
        {
            AsposeLicenceHelper.InitialisePDF();
        }

        /// <summary>
        /// Edits the file in place; the document is loaded from and saved back to the same
        /// read-write stream.
        /// </summary>
        public static void UpdateTags(String fileName, Document doc, string password)
        {
            FileInfo f = new FileInfo(fileName);
            FileAttributes oldattribs = f.Attributes;

            try
            {
                // The ReadOnly flag is cleared so that the read-write FileStream can open the
                // file; the finally block puts the saved attributes back even if loading,
                // replacing or saving throws.
                f.Attributes &= ~FileAttributes.ReadOnly;

                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    using (Aspose.Pdf.Document pdf = new Aspose.Pdf.Document(fs))
                    {
                        UpdateTags(pdf, doc, password);

                        // With no arguments, Save writes back to the stream the document was
                        // loaded from, which here is the input file.
                        pdf.Save();
                    }
                }
            }
            finally
            {
                f.Attributes = oldattribs;
            }
        }

        public static void UpdateTags(String inFileName, Document doc, string password, String outFilename)
        {
            FileInfo f = new FileInfo(inFileName);
            FileAttributes oldattribs = f.Attributes;

            try
            {
                f.Attributes &= ~FileAttributes.ReadOnly;

                using (var fs = new FileStream(inFileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    using (Aspose.Pdf.Document pdf = new Aspose.Pdf.Document(fs))
                    {
                        UpdateTags(pdf, doc, password);

                        // Full paths are compared ignoring case, so with working directory C:\dir
                        // the names "a.pdf" and "C:\dir\A.PDF" count as the same file and it is
                        // saved in place.
                        if (Path.GetFullPath(inFileName).Equals(Path.GetFullPath(outFilename), StringComparison.OrdinalIgnoreCase))
                        {
                            // its the same file we simply save it
                            pdf.Save();
                        }
                        else
                        {
                            // test to see if the output direcory exists, if not create it
                            string path = Path.GetDirectoryName(outFilename);
                            // An empty directory name means outFilename is a bare file name, which
                            // is saved in the working directory, so no directory is created.
                            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            pdf.Save(outFilename);
                        }
                    }
                }
            }
            finally
            {
                f.Attributes = oldattribs;
            }
        }

        /// <summary>
        /// Works entirely in memory and returns a new array holding the updated PDF; the input
        /// array is only read.
        /// </summary>
        public static byte[] UpdateTags(byte[] bytes, Document doc, string password)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                ms.Seek(0, SeekOrigin.Begin);

                using (MemoryStream outputStream = new MemoryStream())
                {
                    UpdateTags(ms, outputStream, doc, password);
                    outputStream.Seek(0, SeekOrigin.Begin);

                    return outputStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Neither stream is disposed here; only the Aspose document is, so the caller keeps
        /// ownership of both streams.
        /// </summary>
        public static void UpdateTags(Stream docStream, Stream outStream, Document doc, string password)
        {
            using (Aspose.Pdf.Document pdf = new Aspose.Pdf.Document(docStream))
            {
                UpdateTags(pdf, doc, password);

                pdf.Save(outStream);
            }
        }

        public static void UpdateTags(Aspose.Pdf.Document pdf, Document doc, string password)
        {
            // Encryption runs before any tag is replaced, using the same string as user and owner
            // password, default permissions and 256-bit AES; a null or empty password leaves the
            // PDF unencrypted.
            if (!string.IsNullOrEmpty(password))
            {
                pdf.Encrypt(password, password, default(Aspose.Pdf.Permissions), Aspose.Pdf.CryptoAlgorithm.AESx256);
            }

            Dictionary<string, string> replacementItems = DocumentWordTagHelper.GetDocumentSimpleTagReplacements(ref doc);

            foreach (KeyValuePair<string, string> pair in replacementItems)
            {
                // Each key is searched for wrapped in angle brackets, so the key Name matches the
                // literal text <Name>, and every match on every page gets the value.
                Aspose.Pdf.Text.TextFragmentAbsorber absorber = new Aspose.Pdf.Text.TextFragmentAbsorber("<" + pair.Key + ">");

                pdf.Pages.Accept(absorber);
                Aspose.Pdf.Text.TextFragmentCollection textFragments = absorber.TextFragments;
                foreach (Aspose.Pdf.Text.TextFragment textFragment in textFragments)
                {
                    Aspose.Pdf.Text.Font fragmentFont = textFragment.TextState.Font;
                    textFragment.Text = pair.Value;
                    textFragment.TextState.Font = Aspose.Pdf.Text.FontRepository.FindFont(textFragment.TextState.Font.FontName);

                    // The font captured before the text changed is assigned back last, so the
                    // fragment ends with the font it had before.
                    textFragment.TextState.Font = fragmentFont;
                }
            }
        }

        /// <summary>
        /// Only this page is searched, and the caller must save the owning document for the changes
        /// to persist.
        /// </summary>
        public static void UpdateTagsOnPage(Aspose.Pdf.Page page, Document doc)
        {
            Dictionary<string, string> replacementItems = DocumentWordTagHelper.GetDocumentSimpleTagReplacements(ref doc);

            foreach (KeyValuePair<string, string> pair in replacementItems)
            {
                Aspose.Pdf.Text.TextFragmentAbsorber absorber = new Aspose.Pdf.Text.TextFragmentAbsorber("<" + pair.Key + ">");

                page.Accept(absorber);
                Aspose.Pdf.Text.TextFragmentCollection textFragments = absorber.TextFragments;
                foreach (Aspose.Pdf.Text.TextFragment textFragment in textFragments)
                {
                    Aspose.Pdf.Text.Font fragmentFont = textFragment.TextState.Font;
                    textFragment.Text = pair.Value;
                    textFragment.TextState.Font = Aspose.Pdf.Text.FontRepository.FindFont(textFragment.TextState.Font.FontName);

                    textFragment.TextState.Font = fragmentFont;
                }
            }
        }

    }
}
