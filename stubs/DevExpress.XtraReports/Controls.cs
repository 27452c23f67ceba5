// Stands in for DevExpress XtraReports (DevExpress.XtraReports.UI): a plain stand-in of the report
// renderer's control model, written from the calls this product makes. Controls hold their text, link,
// place, colours, font and data bindings; the HTML export raises HtmlItemCreated for each of them.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using DevExpress.XtraPrinting.HtmlExport.Controls;
using DevExpress.XtraReports.Serialization;

namespace DevExpress.XtraReports.UI
{
    public delegate void HtmlEventHandler(object sender, HtmlEventArgs e);

    /// <summary>
    /// Handed to HtmlItemCreated with the table cell that the HTML export made for the control; a
    /// handler may change the cell's controls before it is written.
    /// </summary>
    public class HtmlEventArgs : EventArgs
    {
        internal HtmlEventArgs(DXHtmlTableCell contentCell)
        {
            ContentCell = contentCell;
        }

        public DXHtmlTableCell ContentCell { get; private set; }
    }

    /// <summary>
    /// Binds a property of a control to a field of the report's data source.
    /// </summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, string dataMember)
        {
            PropertyName = propertyName;
            DataMember = dataMember;
        }

        public string PropertyName { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
    }

    public class XRControlCollection : Collection<XRControl>
    {
        private readonly XRControl mOwner;

        internal XRControlCollection(XRControl owner)
        {
            mOwner = owner;
        }

        protected override void InsertItem(int index, XRControl item)
        {
            item.Parent = mOwner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, XRControl item)
        {
            item.Parent = mOwner;
            base.SetItem(index, item);
        }
    }

    public class XRControl : Component
    {
        private string mText = string.Empty;
        private string mNavigateUrl = string.Empty;
        private Point mLocation;

        public XRControl()
        {
            Controls = CreateControls();
            DataBindings = new XRBindingCollection();
            Name = string.Empty;
        }

        public event HtmlEventHandler HtmlItemCreated;

        public string Name { get; set; }
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; private set; }
        public XRBindingCollection DataBindings { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// ForeColor, BackColor and Font hold only the control's own values here, empty or null
        /// unless set, whereas DevExpress takes an unset one from the parent control.
        /// </summary>
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Font Font { get; set; }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public string NavigateUrl
        {
            get { return mNavigateUrl; }
            set { mNavigateUrl = value ?? string.Empty; }
        }

        public Point Location
        {
            get { return mLocation; }
            set { mLocation = value; }
        }

        public XtraReport GetReport()
        {
            XRControl control = this;
            while (control != null && !(control is XtraReport))
                control = control.Parent;
            return (XtraReport)control;
        }

        internal virtual XRControlCollection CreateControls()
        {
            return new XRControlCollection(this);
        }

        /// <summary>
        /// The cell content before HtmlItemCreated: a link becomes an anchor, other text a literal
        /// with its line breaks kept.
        /// </summary>
        internal virtual void AddHtmlContent(DXHtmlTableCell cell)
        {
            if (NavigateUrl.Length > 0)
                cell.Controls.Add(new DXHtmlAnchor { HRef = NavigateUrl, InnerText = Text });
            else if (Text.Length > 0)
                cell.Controls.Add(new DXHtmlLiteralControl(WebUtility.HtmlEncode(Text).Replace("\r\n", "\n").Replace("\n", "<br />")));
        }

        internal void OnHtmlItemCreated(HtmlEventArgs e)
        {
            var handler = HtmlItemCreated;
            if (handler != null)
                handler(this, e);
        }

        internal string GetHtmlStyle()
        {
            var css = new System.Text.StringBuilder("vertical-align:top;");
            if (Width > 0)
                css.Append("width:").Append(Width).Append("px;");
            if (!ForeColor.IsEmpty)
                css.Append("color:").Append(ColorTranslator.ToHtml(ForeColor)).Append(';');
            if (!BackColor.IsEmpty && BackColor.A > 0)
                css.Append("background-color:").Append(ColorTranslator.ToHtml(BackColor)).Append(';');
            if (Font != null)
            {
                css.Append("font-family:'").Append(Font.Name).Append("';font-size:")
                    .Append(Font.SizeInPoints.ToString(CultureInfo.InvariantCulture)).Append("pt;");
                if (Font.Bold) css.Append("font-weight:bold;");
                if (Font.Italic) css.Append("font-style:italic;");
                if (Font.Underline) css.Append("text-decoration:underline;");
            }
            return css.ToString();
        }

        /// <summary>
        /// Writes the properties that differ from a new control; the layout file keeps them as
        /// attributes of the control's element.
        /// </summary>
        protected internal virtual void SerializeProperties(XRSerializer serializer)
        {
            SerializeText(serializer, "Name", Name);
            SerializeText(serializer, "Text", mText);
            SerializeText(serializer, "NavigateUrl", mNavigateUrl);
            SerializeInteger(serializer, "Left", Location.X);
            SerializeInteger(serializer, "Top", Location.Y);
            SerializeInteger(serializer, "Width", Width);
            SerializeInteger(serializer, "Height", Height);
            if (!ForeColor.IsEmpty)
                serializer.SerializeString("ForeColor", new ColorConverter().ConvertToInvariantString(ForeColor));
            if (!BackColor.IsEmpty)
                serializer.SerializeString("BackColor", new ColorConverter().ConvertToInvariantString(BackColor));
            if (Font != null)
                serializer.SerializeString("Font", new FontConverter().ConvertToInvariantString(Font));
        }

        internal static void SerializeText(XRSerializer serializer, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                serializer.SerializeString(name, value);
        }

        internal static void SerializeInteger(XRSerializer serializer, string name, int value)
        {
            if (value != 0)
                serializer.SerializeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        protected internal virtual void DeserializeProperties(XRSerializer serializer)
        {
            Name = serializer.DeserializeString("Name", Name);
            mText = serializer.DeserializeString("Text", mText);
            NavigateUrl = serializer.DeserializeString("NavigateUrl", mNavigateUrl);
            Location = new Point(serializer.DeserializeInteger("Left", Location.X), serializer.DeserializeInteger("Top", Location.Y));
            Width = serializer.DeserializeInteger("Width", Width);
            Height = serializer.DeserializeInteger("Height", Height);
            string color = serializer.DeserializeString("ForeColor", null);
            if (color != null)
                ForeColor = (Color)new ColorConverter().ConvertFromInvariantString(color);
            color = serializer.DeserializeString("BackColor", null);
            if (color != null)
                BackColor = (Color)new ColorConverter().ConvertFromInvariantString(color);
            string font = serializer.DeserializeString("Font", null);
            if (font != null)
                Font = (Font)new FontConverter().ConvertFromInvariantString(font);
        }
    }

    public class XRLabel : XRControl
    {
    }

    /// <summary>
    /// An image given by URL; the HTML export writes it as an img element.
    /// </summary>
    public class XRPictureBox : XRControl
    {
        private string mImageUrl = string.Empty;

        public string ImageUrl
        {
            get { return mImageUrl; }
            set { mImageUrl = value ?? string.Empty; }
        }

        internal override void AddHtmlContent(DXHtmlTableCell cell)
        {
            if (mImageUrl.Length > 0)
                cell.Controls.Add(new DXHtmlLiteralControl("<img src=\"" + WebUtility.HtmlEncode(mImageUrl) + "\" alt=\"\" />"));
        }

        protected internal override void SerializeProperties(XRSerializer serializer)
        {
            base.SerializeProperties(serializer);
            SerializeText(serializer, "ImageUrl", mImageUrl);
        }

        protected internal override void DeserializeProperties(XRSerializer serializer)
        {
            base.DeserializeProperties(serializer);
            ImageUrl = serializer.DeserializeString("ImageUrl", mImageUrl);
        }
    }
}
