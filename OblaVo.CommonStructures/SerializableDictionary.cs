using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OblaVo.CommonStructures
{
	/// <summary>
	/// A dictionary that XmlSerializer can write and read: each entry is written as
	/// &lt;item&gt;&lt;key&gt;..&lt;/key&gt;&lt;value&gt;..&lt;/value&gt;&lt;/item&gt;, elements only, so the
	/// block still reads after its whitespace has been removed.
	/// </summary>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		private const string ItemElement = "item";
		private const string KeyElement = "key";
		private const string ValueElement = "value";

		public SerializableDictionary()
		{
		}

		protected SerializableDictionary(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Reads the entries held as child elements of the root element of the given XML.
		/// </summary>
		public void ReadFromString(string xml)
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				ReadXml(reader);
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			reader.MoveToContent();
			bool isEmpty = reader.IsEmptyElement;
			reader.Read();
			if (isEmpty)
				return;

			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
			{
				reader.ReadStartElement(ItemElement);
				reader.ReadStartElement(KeyElement);
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement(ValueElement);
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadEndElement();
				this[key] = value;
				reader.MoveToContent();
			}
			if (reader.NodeType == XmlNodeType.EndElement)
				reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
			// No xsi/xsd declarations on the key and value elements.
			XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

			foreach (KeyValuePair<TKey, TValue> entry in this)
			{
				writer.WriteStartElement(ItemElement);
				writer.WriteStartElement(KeyElement);
				keySerializer.Serialize(writer, entry.Key, noNamespaces);
				writer.WriteEndElement();
				writer.WriteStartElement(ValueElement);
				valueSerializer.Serialize(writer, entry.Value, noNamespaces);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
	}
}
