// Stands in for DevExpress XtraReports' document builder and its HTML and text exports: a plain stand-in
// of the renderer, written from the calls this product makes. Bands print in page order (the detail band
// once for each data row), data bindings fill the controls from the row, and each band's controls are
// laid out as lines by their top edge and cells by their left edge; controls at one place share a cell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.HtmlExport.Controls;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports
{
    internal class ReportExporter
    {
        private readonly XtraReport mReport;
        private readonly List<object> mRows = new List<object>();
        private readonly PropertyDescriptorCollection mProperties;

        internal ReportExporter(XtraReport report)
        {
            mReport = report;
            object list = report.DataSource is IListSource ? ((IListSource)report.DataSource).GetList() : report.DataSource;
            if (list is ITypedList)
                mProperties = ((ITypedList)list).GetItemProperties(null);
            if (list is IEnumerable && !(list is string))
                mRows.AddRange(((IEnumerable)list).Cast<object>());
            else if (list != null)
                mRows.Add(list);
        }

        internal void WriteHtml(Stream stream, HtmlExportOptions options)
        {
            var writer = new StreamWriter(stream, Encoding.GetEncoding(options.CharacterSet), 1024, true);
            writer.Write("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset="
                + options.CharacterSet + "\" />\r\n<title>" + WebUtility.HtmlEncode(options.Title) + "</title>\r\n</head>\r\n");
            writer.Write(mReport.BackColor.IsEmpty ? "<body>\r\n" : "<body style=\"background-color:" + ColorTranslator.ToHtml(mReport.BackColor) + "\">\r\n");
            writer.Write("<table cellspacing=\"0\" cellpadding=\"0\" style=\"width:" + mReport.Width + "px;border-collapse:collapse\">\r\n");
            foreach (List<List<XRControl>> line in Lines())
            {
                writer.Write("<tr>");
                foreach (List<XRControl> controls in line)
                {
                    var cell = new DXHtmlTableCell { Style = controls[0].GetHtmlStyle() };
                    foreach (XRControl control in controls)
                    {
                        control.AddHtmlContent(cell);
                        control.OnHtmlItemCreated(new HtmlEventArgs(cell));
                    }
                    cell.Render(writer);
                }
                writer.Write("</tr>\r\n");
            }
            writer.Write("</table>\r\n</body>\r\n</html>\r\n");
            writer.Flush();
        }

        internal void WriteText(Stream stream, TextExportOptions options)
        {
            var writer = new StreamWriter(stream, options.Encoding, 1024, true);
            foreach (List<List<XRControl>> line in Lines())
            {
                writer.Write(string.Join(options.Separator, line.Select(cell =>
                    string.Join("\r\n", cell.Select(control => control.Text).Where(text => text.Length > 0)))));
                writer.Write("\r\n");
            }
            writer.Flush();
        }

        /// <summary>
        /// The printed lines, band by band, each a list of cells holding the controls placed there,
        /// filled from the data row the band prints.
        /// </summary>
        private IEnumerable<List<List<XRControl>>> Lines()
        {
            foreach (Band band in mReport.Bands.OfType<Band>().OrderBy(b => b.PrintOrder))
            {
                // This stub has no pages, so each band other than the detail prints once, bound to
                // the first row; DevExpress repeats page header and footer bands on every page.
                if (!(band is DetailBand))
                    foreach (var line in BandLines(band, mRows.FirstOrDefault()))
                        yield return line;
                else if (mRows.Count == 0)
                    for (int i = 0; i < mReport.ReportPrintOptions.DetailCountOnEmptyDataSource; i++)
                        foreach (var line in BandLines(band, null))
                            yield return line;
                else
                    foreach (object row in mRows)
                        foreach (var line in BandLines(band, row))
                            yield return line;
            }
        }

        private IEnumerable<List<List<XRControl>>> BandLines(Band band, object row)
        {
            var placed = new List<KeyValuePair<Point, XRControl>>();
            Place(band, Point.Empty, placed);
            foreach (var item in placed)
                Bind(item.Value, row);

            return placed.GroupBy(item => item.Key.Y).OrderBy(line => line.Key)
                .Select(line => line.GroupBy(item => item.Key.X).OrderBy(cell => cell.Key)
                    .Select(cell => cell.Select(item => item.Value).ToList()).ToList())
                .ToList();
        }

        private static void Place(XRControl parent, Point origin, List<KeyValuePair<Point, XRControl>> placed)
        {
            foreach (XRControl control in parent.Controls)
            {
                var location = new Point(origin.X + control.Location.X, origin.Y + control.Location.Y);
                placed.Add(new KeyValuePair<Point, XRControl>(location, control));
                Place(control, location, placed);
            }
        }

        private void Bind(XRControl control, object row)
        {
            foreach (XRBinding binding in control.DataBindings)
            {
                object value = GetValue(row, binding.DataMember);
                string text = value == null ? string.Empty
                    : string.IsNullOrEmpty(binding.FormatString) ? Convert.ToString(value, CultureInfo.CurrentCulture)
                    : string.Format(CultureInfo.CurrentCulture, binding.FormatString, value);
                PropertyDescriptor property = TypeDescriptor.GetProperties(control)[binding.PropertyName];
                property.SetValue(control, property.PropertyType == typeof(string) ? text : value);
            }
        }

        /// <summary>
        /// A field of the row by the data source's own property list, else a dotted property path.
        /// </summary>
        private object GetValue(object row, string dataMember)
        {
            if (row == null || string.IsNullOrEmpty(dataMember))
                return null;
            PropertyDescriptor property = (mProperties != null ? mProperties.Find(dataMember, true) : null)
                ?? TypeDescriptor.GetProperties(row).Find(dataMember, true);
            if (property != null)
                return property.GetValue(row);

            object value = row;
            foreach (string name in dataMember.Split('.'))
            {
                property = value == null ? null : TypeDescriptor.GetProperties(value).Find(name, true);
                if (property == null)
                    return null;
                value = property.GetValue(value);
            }
            return value;
        }
    }
}
