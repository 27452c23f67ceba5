// Stands in for Aspose.Words's document node tree (Node, CompositeNode, NodeCollection, Paragraph, Run,
// Tables.Table/Row/Cell, Markup.StructuredDocumentTag). Each node wraps the WordprocessingML element it
// stands for in the loaded document (w:p, w:r, w:tbl, w:tr, w:tc, w:sdt), so a change to the tree is a
// change to the document that Document.Save writes. Collections are read from the elements each time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Aspose.Words.Markup;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public enum NodeType
    {
        StructuredDocumentTag,
        Table,
        Row,
        Cell,
        Paragraph,
        Run
    }

    public abstract class Node
    {
        private static readonly Dictionary<string, NodeType> Types = new Dictionary<string, NodeType>
        {
            { "sdt", NodeType.StructuredDocumentTag }, { "tbl", NodeType.Table }, { "tr", NodeType.Row },
            { "tc", NodeType.Cell }, { "p", NodeType.Paragraph }, { "r", NodeType.Run }
        };

        private readonly Document mDocument;

        internal Node(Document document, XElement element)
        {
            mDocument = document;
            Element = element;
        }

        internal XElement Element { get; private set; }

        internal Document Document
        {
            get { return mDocument ?? (Document)this; }
        }

        /// <summary>Takes the node out of the document.</summary>
        public void Remove()
        {
            Element.Remove();
        }

        internal static bool IsOfType(XElement element, NodeType type)
        {
            NodeType found;
            return element.Name.Namespace == Document.W && Types.TryGetValue(element.Name.LocalName, out found) && found == type;
        }

        internal static Node Wrap(Document document, XElement element)
        {
            NodeType type;
            Types.TryGetValue(element.Name.LocalName, out type);
            switch (type)
            {
                case NodeType.StructuredDocumentTag: return new StructuredDocumentTag(document, element);
                case NodeType.Table: return new Table(document, element);
                case NodeType.Row: return new Row(document, element);
                case NodeType.Cell: return new Cell(document, element);
                case NodeType.Paragraph: return new Paragraph(document, element);
                default: return new Run(document, element);
            }
        }
    }

    public abstract class CompositeNode : Node
    {
        internal CompositeNode(Document document, XElement element) : base(document, element)
        {
        }

        /// <summary>The element that holds this node's children.</summary>
        internal virtual XElement ContentElement
        {
            get { return Element; }
        }

        internal virtual IEnumerable<XElement> Search(bool isDeep)
        {
            return isDeep ? ContentElement.Descendants() : ContentElement.Elements();
        }

        public Node AppendChild(Node newChild)
        {
            // LINQ to XML's Add copies an element that already has a parent. Appending a node that
            // is already in the tree therefore leaves it where it was and inserts a copy that the
            // returned node does not wrap, whereas the real AppendChild moves the node.
            ContentElement.Add(newChild.Element);
            return newChild;
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return new NodeCollection(Document, () => Search(isDeep).Where(e => IsOfType(e, nodeType)), ContentElement);
        }

        /// <summary>The index-th child of the type, or null when there are fewer.</summary>
        public Node GetChild(NodeType nodeType, int index, bool isDeep)
        {
            NodeCollection nodes = GetChildNodes(nodeType, isDeep);
            // A negative index throws here, whereas the real GetChild counts back from the last
            // child.
            return index < nodes.Count ? nodes[index] : null;
        }
    }

    public class NodeCollection : IEnumerable
    {
        private readonly Document mDocument;
        private readonly Func<IEnumerable<XElement>> mElements;
        private readonly XElement mContainer;

        internal NodeCollection(Document document, Func<IEnumerable<XElement>> elements, XElement container)
        {
            mDocument = document;
            mElements = elements;
            mContainer = container;
        }

        public int Count
        {
            get { return mElements().Count(); }
        }

        public Node this[int index]
        {
            get { return Node.Wrap(mDocument, mElements().ElementAt(index)); }
        }

        /// <summary>Appends the node at the end of the collection's parent.</summary>
        public void Add(Node node)
        {
            // As with AppendChild, a node that already has a parent is copied here, where the real
            // Add moves it.
            mContainer.Add(node.Element);
        }

        /// <summary>Walks the nodes found when the walk starts, so the document may change during it.</summary>
        public IEnumerator GetEnumerator()
        {
            return mElements().ToList().Select(e => Node.Wrap(mDocument, e)).GetEnumerator();
        }
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(Document doc) : this(doc, new XElement(Document.W + "p"))
        {
        }

        internal Paragraph(Document doc, XElement element) : base(doc, element)
        {
        }
    }

    public class Run : Node
    {
        public Run(Document doc, string text) : this(doc, new XElement(Document.W + "r", TextElement(text)))
        {
        }

        internal Run(Document doc, XElement element) : base(doc, element)
        {
        }

        internal static XElement TextElement(string text)
        {
            return new XElement(Document.W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text ?? string.Empty);
        }
    }
}

namespace Aspose.Words.Tables
{
    public class Table : CompositeNode
    {
        internal Table(Document doc, XElement element) : base(doc, element)
        {
        }

        public RowCollection Rows
        {
            get { return new RowCollection(Document, Element); }
        }

        public Row FirstRow
        {
            get { return Rows.Count > 0 ? Rows[0] : null; }
        }
    }

    public class Row : CompositeNode
    {
        public Row(Document doc) : this(doc, new XElement(Document.W + "tr"))
        {
        }

        internal Row(Document doc, XElement element) : base(doc, element)
        {
        }

        public CellCollection Cells
        {
            get { return new CellCollection(Document, Element); }
        }
    }

    public class Cell : CompositeNode
    {
        public Cell(Document doc) : this(doc, new XElement(Document.W + "tc"))
        {
        }

        internal Cell(Document doc, XElement element) : base(doc, element)
        {
        }

        public Paragraph FirstParagraph
        {
            get { return (Paragraph)GetChild(NodeType.Paragraph, 0, false); }
        }
    }

    public class RowCollection : NodeCollection
    {
        internal RowCollection(Document doc, XElement table) : base(doc, () => table.Elements(Document.W + "tr"), table)
        {
        }

        public new Row this[int index]
        {
            get { return (Row)base[index]; }
        }
    }

    public class CellCollection : NodeCollection
    {
        internal CellCollection(Document doc, XElement row) : base(doc, () => row.Elements(Document.W + "tc"), row)
        {
        }

        public new Cell this[int index]
        {
            get { return (Cell)base[index]; }
        }
    }
}

namespace Aspose.Words.Markup
{
    public enum SdtType
    {
        RichText,
        PlainText,
        RepeatingSection,
        RepeatingSectionItem
    }

    /// <summary>A content control (w:sdt); its children are the contents of its w:sdtContent.</summary>
    public class StructuredDocumentTag : CompositeNode
    {
        private static readonly XNamespace W15 = "http://schemas.microsoft.com/office/word/2012/wordml";

        internal StructuredDocumentTag(Document doc, XElement element) : base(doc, element)
        {
        }

        internal override XElement ContentElement
        {
            get { return Element.Element(Document.W + "sdtContent") ?? Element; }
        }

        private XElement Properties
        {
            get { return Element.Element(Document.W + "sdtPr") ?? new XElement(Document.W + "sdtPr"); }
        }

        public SdtType SdtType
        {
            get
            {
                if (Properties.Element(W15 + "repeatingSection") != null) return SdtType.RepeatingSection;
                if (Properties.Element(W15 + "repeatingSectionItem") != null) return SdtType.RepeatingSectionItem;
                return Properties.Element(Document.W + "text") != null ? SdtType.PlainText : SdtType.RichText;
            }
        }

        public string Tag
        {
            get { return (string)Properties.Elements(Document.W + "tag").Attributes(Document.W + "val").FirstOrDefault() ?? string.Empty; }
        }

        /// <summary>w:lock contentLocked / sdtContentLocked: the contents cannot be edited.</summary>
        public bool LockContents
        {
            get
            {
                string lockValue = (string)Properties.Elements(Document.W + "lock").Attributes(Document.W + "val").FirstOrDefault();
                return lockValue == "contentLocked" || lockValue == "sdtContentLocked";
            }
            set
            {
                XElement properties = Element.Element(Document.W + "sdtPr");
                if (properties == null)
                {
                    Element.AddFirst(properties = new XElement(Document.W + "sdtPr"));
                }
                XElement lockElement = properties.Element(Document.W + "lock");
                string old = lockElement == null ? null : (string)lockElement.Attribute(Document.W + "val");
                bool lockControl = old == "sdtLocked" || old == "sdtContentLocked";
                string lockValue = value ? (lockControl ? "sdtContentLocked" : "contentLocked") : (lockControl ? "sdtLocked" : null);
                if (lockValue == null)
                {
                    if (lockElement != null) lockElement.Remove();
                    return;
                }
                if (lockElement == null)
                {
                    // w:lock follows w:rPr, w:alias, w:tag and w:id in w:sdtPr.
                    lockElement = new XElement(Document.W + "lock");
                    XElement before = properties.Elements().LastOrDefault(e => e.Name.Namespace == Document.W && new[] { "rPr", "alias", "tag", "id" }.Contains(e.Name.LocalName));
                    if (before != null) before.AddAfterSelf(lockElement);
                    else properties.AddFirst(lockElement);
                }
                lockElement.SetAttributeValue(Document.W + "val", lockValue);
            }
        }
    }
}
