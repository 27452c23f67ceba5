// Stands in for DevExpress XtraReports' layout serialization (DevExpress.XtraReports.Serialization), a
// plain stand-in written from the calls this product makes. A layout is XML: one element per control,
// named after its type (the short name for the controls here, the full name for a product's own
// controls), its properties as attributes, its data bindings as XRBinding child elements and its
// controls (a report's bands, a band's controls) as further child elements.
using System;
using System.Globalization;
using System.Xml;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Serialization
{
    public class XRSerializer
    {
        private const string BindingElement = "XRBinding";
        private readonly XmlElement mElement;
        private readonly XmlWriter mWriter;

        private XRSerializer(XmlElement element, XmlWriter writer)
        {
            mElement = element;
            mWriter = writer;
        }

        public void SerializeString(string name, string value)
        {
            if (value != null)
                mWriter.WriteAttributeString(name, value);
        }

        public void SerializeEnum(string name, object value)
        {
            SerializeString(name, value.ToString());
        }

        public string DeserializeString(string name, string defaultValue)
        {
            XmlAttribute attribute = mElement.Attributes[name];
            return attribute != null ? attribute.Value : defaultValue;
        }

        public object DeserializeEnum(string name, Type enumType, object defaultValue)
        {
            string value = DeserializeString(name, null);
            return value != null ? Enum.Parse(enumType, value) : defaultValue;
        }

        internal int DeserializeInteger(string name, int defaultValue)
        {
            string value = DeserializeString(name, null);
            return value != null ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        internal static void ReadControl(XmlElement element, XRControl control)
        {
            control.DeserializeProperties(new XRSerializer(element, null));
            foreach (XmlNode node in element.ChildNodes)
            {
                var child = node as XmlElement;
                if (child == null)
                    continue;
                if (child.Name == BindingElement)
                {
                    control.DataBindings.Add(new XRBinding(child.GetAttribute("PropertyName"), child.GetAttribute("DataMember"))
                    {
                        FormatString = child.HasAttribute("FormatString") ? child.GetAttribute("FormatString") : null
                    });
                    continue;
                }
                XRControl childControl = (XRControl)Activator.CreateInstance(ControlType(child.Name));
                ReadControl(child, childControl);
                control.Controls.Add(childControl);
            }
        }

        internal static void WriteControl(XmlWriter writer, XRControl control, string elementName)
        {
            writer.WriteStartElement(elementName);
            control.SerializeProperties(new XRSerializer(null, writer));
            foreach (XRBinding binding in control.DataBindings)
            {
                writer.WriteStartElement(BindingElement);
                writer.WriteAttributeString("PropertyName", binding.PropertyName);
                writer.WriteAttributeString("DataMember", binding.DataMember);
                if (binding.FormatString != null)
                    writer.WriteAttributeString("FormatString", binding.FormatString);
                writer.WriteEndElement();
            }
            foreach (XRControl child in control.Controls)
            {
                Type type = child.GetType();
                WriteControl(writer, child, type.Assembly == typeof(XRControl).Assembly ? type.Name : type.FullName);
            }
            writer.WriteEndElement();
        }

        private static Type ControlType(string name)
        {
            Type type = typeof(XRControl).Assembly.GetType(typeof(XRControl).Namespace + "." + name);
            if (type == null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(name);
                    if (type != null)
                        break;
                }
            }
            if (type == null || !typeof(XRControl).IsAssignableFrom(type))
                throw new XmlException("The report layout names an unknown control type: " + name);
            return type;
        }
    }
}
