using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using OblaVo.Bacchus.Common.Reporting;
using OblaVo.Bacchus.Common.Reporting.XRControls;
using OblaVo.CommonStructures;
using Xunit;

namespace OblaVo.Bacchus.Common.Reporting.Tests
{
    public class ReportingTests
    {
        /// <summary>
        /// Hidden is kept from the designer by Browsable(false), so ReportData lists it only when
        /// built with "all".
        /// </summary>
        public class Row
        {
            public string Title { get; set; }
            public int Count { get; set; }
            [Browsable(false)]
            public string Hidden { get; set; }
        }

        /// <summary>
        /// The brackets make it plain in the asserts that field captions come from DoGetLabel and
        /// not from the property names.
        /// </summary>
        private class LabelData : ReportData
        {
            public LabelData(ITypedList data, bool all) : base(data, all, null) { }
            protected override string DoGetLabel(string path) { return "[" + path + "]"; }
        }

        /// <summary>
        /// The text export puts "|" between the cells of a line. UTF8Encoding(false) writes no
        /// byte-order mark, so the decoded string can be compared exactly.
        /// </summary>
        private static string Export(XtraReport report, bool html)
        {
            using (var stream = new MemoryStream())
            {
                if (html)
                    report.ExportToHtml(stream, new HtmlExportOptions("utf-8", "Subject"));
                else
                    report.ExportToText(stream, new TextExportOptions("|", new UTF8Encoding(false)));
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// The info controls print the report's description, also after the layout has been saved
        /// and loaded again, as a stored message template is.
        /// </summary>
        [Fact]
        public void InfoControlsPrintTheReportDescriptionAfterALayoutRoundTrip()
        {
            var band = new ReportHeaderBand();
            band.Controls.Add(new LorbeLiaReportTitle());
            band.Controls.Add(new LorbeLiaAuthor { Location = new Point(200, 0) });
            band.Controls.Add(new LorbeLiaModuleName { Location = new Point(400, 0) });
            band.Controls.Add(new LorbeLiaDateCreated { Location = new Point(0, 20), Format = "Created {0:yyyy-MM-dd}" });
            band.Controls.Add(new LorbeLiaDateModified { Location = new Point(200, 20), Format = "{0:dd/MM/yyyy}" });
            band.Controls.Add(new LorbeLiaSelectionCriteria { Location = new Point(0, 40) });
            band.Controls.Add(new LorbeLiaUserName { Location = new Point(200, 40) });
            var saved = new SimpleReport
            {
                Title = "Overdue actions & tasks", Author = "A. Smith", ModuleName = "Actions",
                DateCreated = new DateTime(2009, 3, 4), DateModified = new DateTime(2010, 5, 6), SearchCriteria = "Status = Open"
            };
            saved.Bands.Add(band);
            // The layout is saved to a stream and loaded into a new report, so the controls must
            // rebuild their text from the loading report's properties.
            var layout = new MemoryStream();
            saved.SaveLayout(layout);
            // The stream must be rewound, or LoadLayout would read from its end.
            layout.Position = 0;

            var report = new SimpleReport();
            report.LoadLayout(layout);

            // Each line is one row of controls: y=0 gives title, author and module; y=20 gives
            // both dates through their own Format; y=40 gives the criteria and an empty user-name
            // cell, hence the trailing "|".
            Assert.Equal("Overdue actions & tasks|A. Smith|Actions\r\nCreated 2009-03-04|06/05/2010\r\nStatus = Open|\r\n", Export(report, false));
            string html = Export(report, true);
            // The HTML export escapes the ampersand in the title.
            Assert.Contains(">Overdue actions &amp; tasks</td>", html);
            Assert.Contains(">Created 2009-03-04</td>", html);
            Assert.Contains(">Status = Open</td>", html);
            // A control that is not placed in a report prints nothing.
            Assert.Equal(string.Empty, new LorbeLiaReportTitle().Text);
        }

        /// <summary>
        /// ReportData hands each row to the detail band and captions the fields with their labels;
        /// only with "all" does it offer the fields hidden from the designer.
        /// </summary>
        [Fact]
        public void ReportDataSuppliesLabelledRows()
        {
            var rows = new TypedList(typeof(Row));
            rows.Add(new Row { Title = "Fire drill", Count = 3 });
            rows.Add(new Row { Title = "Spill kit", Count = 5 });
            var detail = new DetailBand();
            detail.Controls.Add(new XRLabel { DataBindings = { new XRBinding("Text", "Title") } });
            detail.Controls.Add(new XRLabel { Location = new Point(100, 0), DataBindings = { new XRBinding("Text", "Count") } });
            var report = new SimpleReport { DataSource = new LabelData(rows, true) };
            report.Bands.Add(detail);

            Assert.Equal("Fire drill|3\r\nSpill kit|5\r\n", Export(report, false));
            // Display names come from the label override, one per property, including the hidden
            // one because "all" is true.
            Assert.Equal(new[] { "[Row.Title]", "[Row.Count]", "[Row.Hidden]" },
                ((ITypedList)report.DataSource).GetItemProperties(null).Cast<PropertyDescriptor>().Select(p => p.DisplayName));
            // Without "all", the Browsable(false) property is left out, so 2 of the 3 remain.
            Assert.Equal(2, new LabelData(rows, false).GetItemProperties(null).Count);
        }
    }
}
