/*
 * Holds a table's columns keyed by property name in sorted key order, and reads and writes them as
 * XML by hand through IXmlSerializable. Every insertion goes through AddColumn, which stamps the
 * key into the column's PropertyName and links the column back to this dictionary, so Column.Table
 * can reach the owning table. The XML form is a dictionary element of item elements, each
 * containing a key and a value element that wrap the serialized string and the serialized Column.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velnozo.SQL.Metadata
{
    [Serializable]
    public class ColumnDictionary : SortedDictionary<string, Column>, IXmlSerializable
    {
        public ColumnDictionary()
            : this(null)
        {
        }

        /// <summary>
        /// Owner may be null, but columns in the dictionary can only reach a Table once it is set.
        /// </summary>
        public ColumnDictionary(Table owner)
        {
            this.Owner = owner;
        }

        [XmlIgnore]
        internal Table Owner
        {
            get;
            set;
        }

        /// <summary>
        /// The column's PropertyName and Owner are set before Add. A duplicate key therefore throws
        /// ArgumentException after both have already changed, and SetPropertyName relies on
        /// re-adding the column to reset them.
        /// </summary>
        internal void AddColumn(string propertyName, Column column)
        {
            column.PropertyName = propertyName;
            column.Owner = this;
            this.Add(propertyName, column);
        }

        /// <summary>
        /// Linear scan in sorted key order; returns the first column whose server name matches, or
        /// null when none does.
        /// </summary>
        public Column FindColumnByColumnName(string columnName)
        {
            foreach (Column column in this.Values)
            {
                if (column.ColumnName == columnName)
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>
        /// Renames a column's key by removing it and re-adding it under the new name. If the new
        /// name is already taken, the column is re-added under the old name, which also resets
        /// PropertyName, and the exception is rethrown. A missing old name throws before anything
        /// changes.
        /// </summary>
        internal void SetPropertyName(string oldPropertyName, string newPropertyName)
        {
            Column column = this[oldPropertyName];
            this.Remove(oldPropertyName);
            try
            {
                AddColumn(newPropertyName, column);
            }
            catch (ArgumentException)
            {
                AddColumn(oldPropertyName, column);
                throw;
            }
        }

        /// <summary>
        /// Returning null is the usual IXmlSerializable convention; the layout is defined by
        /// ReadXml and WriteXml alone.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = GetKeySerializer();
            XmlSerializer columnSerializer = GetColumnSerializer();

            // Steps past the wrapper element's start tag before reading "dictionary"; the
            // closing reads at the end consume "dictionary" (unless it was empty) and then the wrapper.
            reader.Read();
            reader.MoveToContent();
            // An empty dictionary element is consumed whole by ReadStartElement and has no end
            // tag. Remembering that here keeps the closing reads balanced.
            bool dictionaryIsEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("dictionary");

            // Each pass consumes one complete item. The loop stops at the dictionary's end tag, or
            // at the wrapper's end tag when the dictionary was empty.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                string key = (string)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                Column column = (Column)columnSerializer.Deserialize(reader);
                // AddColumn restores PropertyName from the key and links the column to this
                // dictionary, since neither is stored in the column's own XML.
                this.AddColumn(key, column);
                reader.ReadEndElement();

                reader.ReadEndElement();
            }

            if (!dictionaryIsEmpty)
            {
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = GetKeySerializer();
            XmlSerializer columnSerializer = GetColumnSerializer();

            writer.WriteStartElement("dictionary");

            // Keys enumerate in sorted order, so items are written sorted by property name.
            foreach (string key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                columnSerializer.Serialize(writer, this[key]);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// A new serializer is built on each call rather than cached.
        /// </summary>
        private static XmlSerializer GetKeySerializer()
        {
            return new XmlSerializer(typeof(string));
        }

        private static XmlSerializer GetColumnSerializer()
        {
            return new XmlSerializer(typeof(Column));
        }
    }
}
