// Stands in for DevExpress XtraReports (XtraReport and its bands): a plain stand-in of the report
// renderer, written from the calls this product makes. A report holds bands of controls, loads and saves
// its layout as XML, and exports its bands, filled from the data source, to HTML or text.
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Serialization;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// A horizontal strip of the report; PrintOrder places it on the page, and the detail band is
    /// printed once for each row of the data source.
    /// </summary>
    public abstract class Band : XRControl
    {
        internal abstract int PrintOrder { get; }
    }

    public class TopMarginBand : Band
    {
        internal override int PrintOrder { get { return 0; } }
    }

    public class ReportHeaderBand : Band
    {
        internal override int PrintOrder { get { return 1; } }
    }

    public class PageHeaderBand : Band
    {
        internal override int PrintOrder { get { return 2; } }
    }

    public class DetailBand : Band
    {
        internal override int PrintOrder { get { return 3; } }
    }

    public class ReportFooterBand : Band
    {
        internal override int PrintOrder { get { return 4; } }
    }

    public class PageFooterBand : Band
    {
        internal override int PrintOrder { get { return 5; } }
    }

    public class BottomMarginBand : Band
    {
        internal override int PrintOrder { get { return 6; } }
    }

    public class BandCollection : XRControlCollection
    {
        internal BandCollection(XtraReport owner)
            : base(owner)
        {
        }

        public void AddRange(Band[] bands)
        {
            foreach (Band band in bands)
                Add(band);
        }
    }

    public class ReportPrintOptions
    {
        public ReportPrintOptions()
        {
            DetailCountOnEmptyDataSource = 1;
        }

        /// <summary>
        /// How often the detail band prints when the data source has no rows.
        /// </summary>
        public int DetailCountOnEmptyDataSource { get; set; }
    }

    public class XtraReport : XRControl, ISupportInitialize
    {
        public XtraReport()
        {
            ReportPrintOptions = new ReportPrintOptions();
            Margins = new Margins(100, 100, 100, 100);
            PageWidth = 850;
            PageHeight = 1100;
            PaperKind = PaperKind.Letter;
        }

        public BandCollection Bands
        {
            get { return (BandCollection)Controls; }
        }

        public object DataSource { get; set; }
        public ReportPrintOptions ReportPrintOptions { get; private set; }
        public Margins Margins { get; set; }
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public PaperKind PaperKind { get; set; }

        /// <summary>
        /// The width the bands print in: the page less its left and right margins.
        /// </summary>
        public new int Width
        {
            get { return PageWidth - Margins.Left - Margins.Right; }
        }

        internal override XRControlCollection CreateControls()
        {
            return new BandCollection(this);
        }

        /// <summary>
        /// The report's band of that type, or null. Every page has its margins, so a missing margin
        /// band is made (as tall as the margin) when asked for.
        /// </summary>
        public Band GetBandOfType(Type bandType)
        {
            foreach (Band band in Bands)
                if (band.GetType() == bandType)
                    return band;

            if (bandType == typeof(TopMarginBand) || bandType == typeof(BottomMarginBand))
            {
                Band margin = (Band)Activator.CreateInstance(bandType);
                margin.Height = bandType == typeof(TopMarginBand) ? Margins.Top : Margins.Bottom;
                Bands.Add(margin);
                return margin;
            }
            return null;
        }

        /// <summary>
        /// Replaces the bands with those of the layout; an empty stream is no layout and throws
        /// InvalidOperationException.
        /// </summary>
        public void LoadLayout(Stream stream)
        {
            if (stream.CanSeek && stream.Position >= stream.Length)
                throw new InvalidOperationException("The report layout is empty.");

            var document = new XmlDocument();
            document.Load(stream);
            Bands.Clear();
            XRSerializer.ReadControl(document.DocumentElement, this);
        }

        public void SaveLayout(Stream stream)
        {
            var settings = new XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                XRSerializer.WriteControl(writer, this, "XtraReport");
        }

        public void ExportToHtml(Stream stream, HtmlExportOptions options)
        {
            new ReportExporter(this).WriteHtml(stream, options);
        }

        public void ExportToText(Stream stream, TextExportOptions options)
        {
            new ReportExporter(this).WriteText(stream, options);
        }

        protected internal override void SerializeProperties(XRSerializer serializer)
        {
            base.SerializeProperties(serializer);
            serializer.SerializeString("PageWidth", PageWidth.ToString(CultureInfo.InvariantCulture));
            serializer.SerializeString("PageHeight", PageHeight.ToString(CultureInfo.InvariantCulture));
            serializer.SerializeEnum("PaperKind", PaperKind);
            serializer.SerializeString("Margins", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Margins.Left, Margins.Right, Margins.Top, Margins.Bottom));
            serializer.SerializeString("DetailCountOnEmptyDataSource", ReportPrintOptions.DetailCountOnEmptyDataSource.ToString(CultureInfo.InvariantCulture));
        }

        protected internal override void DeserializeProperties(XRSerializer serializer)
        {
            base.DeserializeProperties(serializer);
            PageWidth = serializer.DeserializeInteger("PageWidth", PageWidth);
            PageHeight = serializer.DeserializeInteger("PageHeight", PageHeight);
            PaperKind = (PaperKind)serializer.DeserializeEnum("PaperKind", typeof(PaperKind), PaperKind);
            string margins = serializer.DeserializeString("Margins", null);
            if (margins != null)
            {
                string[] m = margins.Split(',');
                Margins = new Margins(int.Parse(m[0], CultureInfo.InvariantCulture), int.Parse(m[1], CultureInfo.InvariantCulture),
                    int.Parse(m[2], CultureInfo.InvariantCulture), int.Parse(m[3], CultureInfo.InvariantCulture));
            }
            ReportPrintOptions.DetailCountOnEmptyDataSource = serializer.DeserializeInteger("DetailCountOnEmptyDataSource", ReportPrintOptions.DetailCountOnEmptyDataSource);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
