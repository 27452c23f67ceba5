// Stands in for Aspose.Pdf's Document, PageCollection, Page, Permissions and CryptoAlgorithm. The real
// library is a full PDF engine; this stand-in opens an unencrypted PDF file (see PdfObjects.cs), finds text
// on its pages (see Text.cs) and saves the file with the replaced text. It writes no encryption: Encrypt
// raises NotSupportedException rather than save a file unprotected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Pdf
{
    /// <summary>The permissions an encrypted file grants; callers pass none (the default).</summary>
    [Flags]
    public enum Permissions
    {
    }

    public enum CryptoAlgorithm
    {
        AESx256
    }

    public class Document : IDisposable
    {
        private readonly Stream mSource;
        // Content streams already read, by object number, so pages sharing one are read once.
        private readonly Dictionary<int, Text.ContentStream> mContents = new Dictionary<int, Text.ContentStream>();

        public Document(Stream input)
        {
            mSource = input;
            using (var copy = new MemoryStream())
            {
                input.CopyTo(copy);
                File = new PdfFile(new string(copy.ToArray().Select(b => (char)b).ToArray()));
            }
            var pages = new List<Page>();
            object root = File.Resolve(File.Trailer["Root"]);
            AddPages(pages, ((Dictionary<string, object>)root)["Pages"], null);
            Pages = new PageCollection(pages);
        }

        internal PdfFile File { get; private set; }

        public PageCollection Pages { get; private set; }

        private void AddPages(List<Page> pages, object node, object resources)
        {
            var dictionary = File.Resolve(node) as Dictionary<string, object>;
            if (dictionary == null)
            {
                return;
            }
            object own;
            if (dictionary.TryGetValue("Resources", out own))
            {
                resources = own;
            }
            if (PdfFile.IsType(dictionary, "Pages"))
            {
                foreach (object kid in (List<object>)File.Resolve(dictionary["Kids"]))
                {
                    AddPages(pages, kid, resources);
                }
            }
            else
            {
                pages.Add(new Page(this, dictionary, File.Resolve(resources) as Dictionary<string, object>));
            }
        }

        internal Text.ContentStream GetContent(PdfObject streamObject)
        {
            Text.ContentStream content;
            if (!mContents.TryGetValue(streamObject.Number, out content))
            {
                mContents[streamObject.Number] = content = new Text.ContentStream(streamObject, File.Decode(streamObject));
            }
            return content;
        }

        public void Encrypt(string userPassword, string ownerPassword, Permissions permissions, CryptoAlgorithm cryptoAlgorithm)
        {
            throw new NotSupportedException("The Aspose.Pdf stand-in writes no encrypted PDF files.");
        }

        /// <summary>Saves into the stream the document was opened from.</summary>
        public void Save()
        {
            mSource.Position = 0;
            mSource.SetLength(0);
            Save(mSource);
        }

        public void Save(string outputFileName)
        {
            using (var stream = new FileStream(outputFileName, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        public void Save(Stream outputStream)
        {
            foreach (Text.ContentStream content in mContents.Values.Where(c => c.IsChanged))
            {
                File.SetStream(content.StreamObject, content.ToContent());
            }
            byte[] data = File.Write().Select(c => (byte)c).ToArray();
            outputStream.Write(data, 0, data.Length);
            outputStream.Flush();
        }

        /// <summary>
        /// Releases nothing in this stub, unlike Aspose's Document, which frees the resources it
        /// holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PageCollection
    {
        private readonly List<Page> mPages;

        internal PageCollection(List<Page> pages)
        {
            mPages = pages;
        }

        /// <summary>Pages are numbered from 1.</summary>
        public Page this[int index]
        {
            get { return mPages[index - 1]; }
        }

        public void Accept(Text.TextFragmentAbsorber visitor)
        {
            foreach (Page page in mPages)
            {
                page.Accept(visitor);
            }
        }
    }

    public class Page
    {
        private readonly Document mDocument;
        private readonly Dictionary<string, object> mPage;
        private readonly Dictionary<string, object> mResources;

        internal Page(Document document, Dictionary<string, object> page, Dictionary<string, object> resources)
        {
            mDocument = document;
            mPage = page;
            mResources = resources;
        }

        public void Accept(Text.TextFragmentAbsorber visitor)
        {
            object contents;
            if (!mPage.TryGetValue("Contents", out contents))
            {
                return;
            }
            var streams = mDocument.File.Resolve(contents) as List<object> ?? new List<object> { contents };
            string font = null;
            foreach (PdfObject streamObject in streams.Select(mDocument.File.Get).Where(s => s != null))
            {
                font = visitor.Visit(mDocument.GetContent(streamObject), font, FontOf);
            }
        }

        /// <summary>The font of a font resource name: its base name (without a subset tag) and whether its text can be read as single bytes.</summary>
        private Text.Font FontOf(string resourceName)
        {
            var fonts = mResources == null ? null : mDocument.File.Resolve(mResources.ContainsKey("Font") ? mResources["Font"] : null) as Dictionary<string, object>;
            var font = fonts == null || resourceName == null || !fonts.ContainsKey(resourceName) ? null : mDocument.File.Resolve(fonts[resourceName]) as Dictionary<string, object>;
            if (font == null)
            {
                return new Text.Font(resourceName ?? string.Empty, true);
            }
            var baseFont = font.ContainsKey("BaseFont") ? mDocument.File.Resolve(font["BaseFont"]) as PdfName : null;
            var subtype = font.ContainsKey("Subtype") ? mDocument.File.Resolve(font["Subtype"]) as PdfName : null;
            string name = baseFont == null ? resourceName : System.Text.RegularExpressions.Regex.Replace(baseFont.Name, "^[A-Z]{6}\\+", string.Empty);
            return new Text.Font(name, subtype == null || subtype.Name != "Type0");
        }
    }
}
