// Stands in for DevExpress XtraPrinting (export options, the HTML export's cell controls and the
// Native enumerable helper), a plain stand-in of the renderer written from the calls this product makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class HtmlExportOptions
    {
        public HtmlExportOptions(string characterSet, string title)
        {
            CharacterSet = characterSet;
            Title = title;
        }

        public string CharacterSet { get; set; }
        public string Title { get; set; }
    }

    public class TextExportOptions
    {
        public TextExportOptions(string separator, Encoding encoding)
        {
            Separator = separator;
            Encoding = encoding;
        }

        public string Separator { get; set; }
        public Encoding Encoding { get; set; }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}

namespace DevExpress.XtraPrinting.HtmlExport.Controls
{
    public abstract class DXWebControlBase
    {
        internal abstract void Render(TextWriter writer);
    }

    public class DXWebControlCollection : Collection<DXWebControlBase>
    {
    }

    /// <summary>
    /// HTML written as it is.
    /// </summary>
    public class DXHtmlLiteralControl : DXWebControlBase
    {
        public DXHtmlLiteralControl(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        internal override void Render(TextWriter writer)
        {
            writer.Write(Text);
        }
    }

    public abstract class DXHtmlContainerControl : DXWebControlBase
    {
        private readonly string mTagName;

        protected DXHtmlContainerControl(string tagName)
        {
            mTagName = tagName;
            Controls = new DXWebControlCollection();
        }

        public DXWebControlCollection Controls { get; private set; }

        public string InnerHtml
        {
            get
            {
                var writer = new StringWriter();
                foreach (DXWebControlBase control in Controls)
                    control.Render(writer);
                return writer.ToString();
            }
            set
            {
                Controls.Clear();
                Controls.Add(new DXHtmlLiteralControl(value));
            }
        }

        public string InnerText
        {
            get
            {
                var text = new StringBuilder();
                foreach (DXWebControlBase control in Controls)
                {
                    var literal = control as DXHtmlLiteralControl;
                    var container = control as DXHtmlContainerControl;
                    if (literal != null)
                        text.Append(WebUtility.HtmlDecode(literal.Text));
                    else if (container != null)
                        text.Append(container.InnerText);
                }
                return text.ToString();
            }
            set { InnerHtml = WebUtility.HtmlEncode(value); }
        }

        internal virtual string GetAttributes()
        {
            return string.Empty;
        }

        internal override void Render(TextWriter writer)
        {
            writer.Write("<" + mTagName + GetAttributes() + ">");
            foreach (DXWebControlBase control in Controls)
                control.Render(writer);
            writer.Write("</" + mTagName + ">");
        }
    }

    public class DXHtmlAnchor : DXHtmlContainerControl
    {
        public DXHtmlAnchor()
            : base("a")
        {
        }

        public string HRef { get; set; }

        internal override string GetAttributes()
        {
            return " href=\"" + WebUtility.HtmlEncode(HRef) + "\"";
        }
    }

    public class DXHtmlTableCell : DXHtmlContainerControl
    {
        public DXHtmlTableCell()
            : base("td")
        {
        }

        internal string Style { get; set; }

        internal override string GetAttributes()
        {
            return string.IsNullOrEmpty(Style) ? string.Empty : " style=\"" + Style + "\"";
        }
    }
}
