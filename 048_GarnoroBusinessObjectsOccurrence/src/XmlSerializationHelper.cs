/*
 * Extension methods that convert objects to and from XML text with XmlSerializer.
 * GetSourceTitleFunction uses Deserialize to read IncidentSourceArgs from a source link.
 */
using System.IO;
using System.Xml.Serialization;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    public static class XmlSerializationHelper
    {
        internal static string SerializeObject<T>(this T toSerialize)
        {
            // The serializer is built from the compile-time type T, not the runtime type of the
            // object.
            var xmlSerializer = new XmlSerializer(typeof(T));

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        internal static T Deserialize<T>(this string serializedString)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            // Malformed XML makes Deserialize throw InvalidOperationException.
            using (var stringReader = new StringReader(serializedString))
                return (T)xmlSerializer.Deserialize(stringReader);
        }
    }
}
