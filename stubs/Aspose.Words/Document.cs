// Stands in for Aspose.Words's Document and VariableCollection. The real library reads and writes many
// word-processing formats and lays documents out; this stand-in reads and writes Office Open XML word
// documents (.docx, .docm, .dotx, .dotm) through System.IO.Packaging: the document variables
// (w:docVars in word/settings.xml), the body's node tree (see Nodes.cs), and DOCVARIABLE fields in the
// body, headers and footers, whose results UpdateFields sets from the variables. The package is written
// back with every other part's content unchanged (System.IO.Packaging rewrites the package's own
// content-type and relationship listings in an equivalent form). Other formats (binary .doc, RTF, flat
// XML...) raise NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using SaveOptions = Aspose.Words.Saving.SaveOptions;

namespace Aspose.Words
{
    public class Document : CompositeNode
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string RelationshipBase = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        private const string SettingsContentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml";

        // Settings elements that the schema places after w:docVars.
        private static readonly string[] AfterDocVars = { "rsids", "mathPr", "attachedSchema", "themeFontLang", "clrSchemeMapping",
            "doNotIncludeSubdocsInStats", "doNotAutoCompressPictures", "forceUpgrade", "captions", "readModeInkLockDown",
            "smartTagType", "schemaLibrary", "shapeDefaults", "doNotEmbedSmartTags", "decimalSymbol", "listSeparator" };

        private readonly byte[] mPackage;
        private readonly Uri mMainUri;
        private readonly XDocument mMain;
        // The main document part, then its headers and footers: the parts whose fields UpdateFields refreshes.
        private readonly Dictionary<Uri, XDocument> mStories = new Dictionary<Uri, XDocument>();
        private Uri mSettingsUri;
        private XDocument mSettings;
        private bool mSettingsIsNew;

        public Document(string fileName) : this(File.ReadAllBytes(fileName))
        {
        }

        public Document(Stream stream) : this(ReadAll(stream))
        {
        }

        private Document(byte[] data) : base(null, null)
        {
            // Only a zip package gets past this check, so binary .doc, RTF and the other formats
            // the real Document loads raise NotSupportedException here.
            if (data.Length < 4 || data[0] != 'P' || data[1] != 'K')
            {
                throw new NotSupportedException("The Aspose.Words stand-in reads only Office Open XML word documents (.docx, .docm, .dotx, .dotm).");
            }
            mPackage = data;
            using (var stream = new MemoryStream(data, false))
            using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
            {
                PackageRelationship main = package.GetRelationshipsByType(RelationshipBase + "officeDocument").FirstOrDefault();
                if (main == null)
                {
                    throw new NotSupportedException("The package holds no main word document part.");
                }
                mMainUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), main.TargetUri);
                PackagePart mainPart = package.GetPart(mMainUri);
                mMain = Load(mainPart);
                mStories.Add(mMainUri, mMain);
                foreach (PackageRelationship rel in mainPart.GetRelationships())
                {
                    if (rel.TargetMode != TargetMode.Internal)
                    {
                        continue;
                    }
                    Uri target = PackUriHelper.ResolvePartUri(mMainUri, rel.TargetUri);
                    if (rel.RelationshipType == RelationshipBase + "header" || rel.RelationshipType == RelationshipBase + "footer")
                    {
                        mStories[target] = Load(package.GetPart(target));
                    }
                    else if (rel.RelationshipType == RelationshipBase + "settings")
                    {
                        mSettingsUri = target;
                        mSettings = Load(package.GetPart(target));
                    }
                }
            }
            Variables = new VariableCollection(this);
        }

        public VariableCollection Variables { get; private set; }

        internal override XElement ContentElement
        {
            get { return mMain.Root.Element(W + "body"); }
        }

        /// <summary>Every story (body, headers, footers) is searched when isDeep is set, as the real document does.</summary>
        internal override IEnumerable<XElement> Search(bool isDeep)
        {
            return isDeep ? mStories.Values.SelectMany(s => s.Root.Descendants()) : ContentElement.Elements();
        }

        /// <summary>Sets the result of every DOCVARIABLE field whose variable the document holds to that variable's value.</summary>
        public void UpdateFields()
        {
            // Only DOCVARIABLE fields are refreshed here, and fields nested in other fields are
            // skipped, whereas the real UpdateFields updates every field type.
            foreach (XDocument story in mStories.Values)
            {
                foreach (XElement simple in story.Descendants(W + "fldSimple").ToList())
                {
                    SetFieldResult((string)simple.Attribute(W + "instr"), simple.Elements(W + "r").ToList(), simple, null);
                }

                // Complex fields: begin, instruction runs, separate, result runs, end. Nested fields are left as they are.
                int depth = 0;
                var instruction = new System.Text.StringBuilder();
                List<XElement> result = null;
                foreach (XElement run in story.Descendants(W + "r").ToList())
                {
                    XElement fieldChar = run.Element(W + "fldChar");
                    string type = fieldChar == null ? null : (string)fieldChar.Attribute(W + "fldCharType");
                    if (type == "begin")
                    {
                        if (++depth == 1)
                        {
                            instruction.Clear();
                            result = null;
                        }
                    }
                    else if (type == "separate" && depth == 1)
                    {
                        result = new List<XElement>();
                    }
                    else if (type == "end" && depth > 0)
                    {
                        if (depth-- == 1)
                        {
                            SetFieldResult(instruction.ToString(), result ?? new List<XElement>(), null, run);
                        }
                    }
                    else if (depth == 1 && result == null)
                    {
                        instruction.Append(string.Concat(run.Elements(W + "instrText").Select(t => t.Value)));
                    }
                    else if (depth == 1)
                    {
                        result.Add(run);
                    }
                }
            }
        }

        private void SetFieldResult(string instruction, List<XElement> resultRuns, XElement simpleField, XElement endRun)
        {
            Match match = Regex.Match(instruction ?? string.Empty, @"^\s*DOCVARIABLE\s+(?:""([^""]*)""|(\S+))", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return;
            }
            string name = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
            if (!Variables.Contains(name))
            {
                return;
            }
            string value = Variables[name];
            if (resultRuns.Count == 0)
            {
                var run = new XElement(W + "r");
                resultRuns.Add(run);
                if (simpleField != null)
                {
                    simpleField.Add(run);
                }
                else
                {
                    endRun.AddBeforeSelf(new XElement(W + "r", new XElement(W + "fldChar", new XAttribute(W + "fldCharType", "separate"))), run);
                }
            }
            // The first result run keeps its formatting and takes the value; the other result runs go.
            XElement first = resultRuns[0];
            first.Elements().Where(e => e.Name != W + "rPr").Remove();
            first.Add(Run.TextElement(value));
            foreach (XElement other in resultRuns.Skip(1))
            {
                other.Remove();
            }
        }

        /// <summary>The stand-in keeps no layout: table widths are left for the word processor to lay out on opening.</summary>
        public void UpdateTableLayout()
        {
        }

        public void Save(string fileName)
        {
            SaveOptions options = SaveOptions.CreateSaveOptions(fileName);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(stream, options);
            }
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            // saveOptions is ignored here: the loaded package is always written back as Office
            // Open XML, whereas the real Document saves in the format the options name.
            using (var buffer = new MemoryStream())
            {
                buffer.Write(mPackage, 0, mPackage.Length);
                using (Package package = Package.Open(buffer, FileMode.Open, FileAccess.ReadWrite))
                {
                    if (mSettingsIsNew && !package.PartExists(mSettingsUri))
                    {
                        package.CreatePart(mSettingsUri, SettingsContentType, CompressionOption.Normal);
                        package.GetPart(mMainUri).CreateRelationship(PackUriHelper.GetRelativeUri(mMainUri, mSettingsUri), TargetMode.Internal, RelationshipBase + "settings");
                    }
                    var parts = new Dictionary<Uri, XDocument>(mStories);
                    if (mSettings != null)
                    {
                        parts[mSettingsUri] = mSettings;
                    }
                    foreach (KeyValuePair<Uri, XDocument> part in parts)
                    {
                        using (Stream partStream = package.GetPart(part.Key).GetStream(FileMode.Create, FileAccess.Write))
                        using (XmlWriter writer = XmlWriter.Create(partStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                        {
                            part.Value.Save(writer);
                        }
                    }
                }
                buffer.WriteTo(stream);
            }
        }

        /// <summary>The w:docVars element of the settings part; with create set, the part and the element are made when missing.</summary>
        internal XElement DocumentVariables(bool create)
        {
            if (mSettings == null)
            {
                if (!create)
                {
                    return null;
                }
                mSettingsUri = PackUriHelper.ResolvePartUri(mMainUri, new Uri("settings.xml", UriKind.Relative));
                mSettings = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W)));
                mSettingsIsNew = true;
            }
            XElement variables = mSettings.Root.Element(W + "docVars");
            if (variables == null && create)
            {
                variables = new XElement(W + "docVars");
                XElement next = mSettings.Root.Elements().FirstOrDefault(e => e.Name.Namespace != W || AfterDocVars.Contains(e.Name.LocalName));
                if (next != null)
                {
                    next.AddBeforeSelf(variables);
                }
                else
                {
                    mSettings.Root.Add(variables);
                }
            }
            return variables;
        }

        private static XDocument Load(PackagePart part)
        {
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
            {
                return XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }

    /// <summary>Stands in for Aspose.Words's VariableCollection: the document variables, by case-insensitive name.</summary>
    public class VariableCollection
    {
        private readonly Document mDocument;

        internal VariableCollection(Document document)
        {
            mDocument = document;
        }

        public string this[string name]
        {
            get
            {
                XElement variable = Find(name);
                return variable == null ? null : (string)variable.Attribute(Document.W + "val");
            }
            set { Add(name, value); }
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        /// <summary>Adds the variable, or sets its value when the document already holds it.</summary>
        public void Add(string name, string value)
        {
            XElement variable = Find(name);
            if (variable == null)
            {
                variable = new XElement(Document.W + "docVar", new XAttribute(Document.W + "name", name));
                mDocument.DocumentVariables(true).Add(variable);
            }
            variable.SetAttributeValue(Document.W + "val", value ?? string.Empty);
        }

        public void Remove(string name)
        {
            XElement variable = Find(name);
            if (variable != null)
            {
                variable.Remove();
            }
        }

        private XElement Find(string name)
        {
            XElement variables = mDocument.DocumentVariables(false);
            return variables == null ? null : variables.Elements(Document.W + "docVar")
                .FirstOrDefault(v => string.Equals((string)v.Attribute(Document.W + "name"), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
