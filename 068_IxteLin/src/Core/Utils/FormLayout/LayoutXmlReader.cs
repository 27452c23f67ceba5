/*
 * Extracts layout items from XtraSerializer layout XML into LayoutXmlStruct objects. ParseXml
 * first has ValidateXml check the root element's header attributes, which throws
 * InvalidOccurrenceReportFormLayoutException if they are wrong. It then reads forward to the first
 * element whose name attribute is Items. ProcessItems walks that element's children with subtree
 * readers. ProcessLayoutItem reads each child's named property elements and hands each name and
 * its text to UpdateLayoutField, which fills one field. Items without a Name are dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;

namespace IxteLin.Core.Utils.FormLayout
{
    public class LayoutXmlReader
    {
        /// <summary>
        /// Only XML whose root carries exactly these version and application values passes
        /// ValidateXml.
        /// </summary>
        private const string C_LayoutVersion = "1.0";
        private const string C_LayoutApplicationName = "DataLayoutControl";

        public static List<LayoutXmlStruct> ParseXml(String layoutXml)
        {
            using (var sr = new StringReader(layoutXml))
            {
                List<LayoutXmlStruct> items = null;

                var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    // Consumes the root element and leaves the reader on one of its attributes.
                    ValidateXml(reader);

                    // Returns from that attribute to the root element, so that Read continues into
                    // its children.
                    reader.MoveToElement();

                    while (reader.Read())
                    {

                        // Moving onto the name attribute lets its value be compared. The next Read
                        // then moves on from the owning element.
                        reader.MoveToAttribute(LayoutXmlConstants.Attributes.Name);
                        if (reader.Value == LayoutXmlConstants.Attribute_Values.Items)
                        {
                            items = ProcessItems(reader);
                            break;
                        }
                    }

                    // This is null rather than an empty list when no Items element was found.
                    return items;
                }
            }
        }

        private static List<LayoutXmlStruct> ProcessItems(XmlReader reader)
        {
            var items = new List<LayoutXmlStruct>();

            // ReadSubtree must start on an element node, so the reader first leaves the name
            // attribute.
            reader.MoveToElement();

            XmlReader tempTreeReader = reader.ReadSubtree();
            // The first Read lands on the Items element itself. Each loop Read then moves to its
            // next child until the closing tag.
            tempTreeReader.Read();

            while (tempTreeReader.Read() && tempTreeReader.NodeType != XmlNodeType.EndElement)
            {
                // Each child element is one layout item. Closing its subtree reader in
                // ProcessLayoutItem moves the parent reader to the end of that child, so the next
                // Read reaches the following sibling.
                LayoutXmlStruct newItem = ProcessLayoutItem(tempTreeReader.ReadSubtree());

                if (!string.IsNullOrEmpty(newItem.Name))
                {
                    items.Add(newItem);
                }
            }
            tempTreeReader.Close();

            return items;
        }


        private static LayoutXmlStruct ProcessLayoutItem(XmlReader itemTree)
        {
            var item = new LayoutXmlStruct();
            while (itemTree.Read())
            {
                // Nodes carrying an iskey attribute are skipped. On non-element nodes both lookups
                // find nothing, so only elements with a name attribute are read.
                if (itemTree.GetAttribute(LayoutXmlConstants.Attributes.IsKey) == null
                    && itemTree.MoveToAttribute(LayoutXmlConstants.Attributes.Name))
                {
                    // The name attribute's value picks the field. ReadElementValue advances onto
                    // the text node, and the loop then steps past it.
                    UpdateLayoutField(itemTree.Value, ReadElementValue(itemTree), item);
                }
            }
            itemTree.Close();

            return item;
        }

        private static String ReadElementValue(XmlReader reader)
        {
            reader.MoveToElement();
            // A self-closing property element has no text, so its value is empty.
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            // Moves to the first child node. For text, that node's Value is the value; for a
            // nested element, Value is empty.
            reader.Read();

            return reader.Value;
        }

        /// <summary>
        /// layout is a reference, so setting its properties fills the item that ProcessLayoutItem
        /// returns. Property names not listed leave it unchanged.
        /// </summary>
        private static void UpdateLayoutField(string propertyName, string propertyValue, LayoutXmlStruct layout)
        {
            switch (propertyName)
            {
                case LayoutXmlConstants.Attribute_Values.Name:
                    layout.Name = propertyValue;

                    //Controls should have a name of 32 characters maximum.
                    if (layout.Name.Length > 32)
                    {
                        layout.Name = layout.Name.Substring(0, 32);
                    }
                    break;
                case LayoutXmlConstants.Attribute_Values.TypeName:
                    layout.TypeName = propertyValue;
                    break;
                case LayoutXmlConstants.Attribute_Values.Location:
                    Point location = ParseCoordinates(propertyValue);
                    layout.X = location.X;
                    layout.Y = location.Y;
                    break;
                case LayoutXmlConstants.Attribute_Values.Text:
                    layout.Caption = propertyValue;
                    break;
                case LayoutXmlConstants.Attribute_Values.TextVisible:
                    // An empty value means false. Other text goes to Convert.ToBoolean, which
                    // accepts True or False in any case and throws FormatException for anything
                    // else.
                    layout.TextVisible = !string.IsNullOrEmpty(propertyValue) && Convert.ToBoolean(propertyValue);
                    break;
                case LayoutXmlConstants.Attribute_Values.ParentName:
                    layout.ParentName = propertyValue;
                    break;
                case LayoutXmlConstants.Attribute_Values.ExpandButtonVisible:
                    layout.ExpandButtonVisible = !string.IsNullOrEmpty(propertyValue) && Convert.ToBoolean(propertyValue);
                    break;
                case LayoutXmlConstants.Attribute_Values.Expanded:
                    layout.Expanded = !string.IsNullOrEmpty(propertyValue) && Convert.ToBoolean(propertyValue);
                    break;
                default:
                    return;
            }
        }

        private static Point ParseCoordinates(String coords)
        {
            var coordinates = new Point();
            const string L_XCooordGroup = "XCOORD";
            const string L_YCooordGroup = "YCOORD";

            // Takes the digits after X= and Y=; for example, "{X=12,Y=240}" gives (12, 240). Input
            // that does not match, such as a minus sign after X=, leaves (0, 0). A number too
            // large for int becomes 0.
            string regexPattern = string.Format("X=(?<{0}>[0-9]+).*Y=(?<{1}>[0-9]+)", L_XCooordGroup, L_YCooordGroup);

            Match match = Regex.Match(coords, regexPattern);
            if (match.Success)
            {
                int tempCoOrd;

                int.TryParse(match.Groups[L_XCooordGroup].Value, out tempCoOrd);
                coordinates.X = tempCoOrd;

                int.TryParse(match.Groups[L_YCooordGroup].Value, out tempCoOrd);
                coordinates.Y = tempCoOrd;
            }

            return coordinates;
        }


        private static void ValidateXml(XmlReader reader)
        {
            bool isLayoutValid;
            try
            {
                reader.Read();

                // The first node read must itself be the XtraSerializer element. Version and
                // application must be its first and second attributes, in that order.
                isLayoutValid = reader.Name == LayoutXmlConstants.Elements.XtraSerializer;

                reader.MoveToNextAttribute();
                isLayoutValid = isLayoutValid && reader.Name == LayoutXmlConstants.Attributes.Version;
                isLayoutValid = isLayoutValid && reader.HasValue && reader.Value == C_LayoutVersion;

                reader.MoveToNextAttribute();
                isLayoutValid = isLayoutValid && reader.Name == LayoutXmlConstants.Attributes.Application;
                isLayoutValid = isLayoutValid && reader.HasValue && reader.Value == C_LayoutApplicationName;
            }
            catch (XmlException)
            {
                // Malformed XML is reported as the same layout exception, and the XmlException is
                // not kept as the inner exception.
                isLayoutValid = false;
            }


            if (!isLayoutValid)
            {
                throw new InvalidOccurrenceReportFormLayoutException();
            }
        }
    }
}
