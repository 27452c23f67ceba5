/*
 * Keeps tables sorted by key and writes them as XML in a dictionary/item/key/value layout that
 * ReadXml reads back. AddTable sets each table's Owner, which the Table members that resolve keys
 * depend on. GetKey and SetKey find a table by its TableName rather than by reference.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velnozo.SQL.Metadata
{
	public class TableDictionary : SortedDictionary<string, Table>, IXmlSerializable
	{
		public Table AddNewTable(string tableKey, string tableName, params string[] columnNames)
		{
			Table table = new Table(tableName, columnNames);

			this.AddTable(tableKey, table);

			return table;
		}

		//--------------------------------------

		internal void AddTable(string tableKey, Table table)
		{
			// Owner is set before Add so that the table can resolve its own key; Add throws on a
			// duplicate key.
			table.Owner = this;
			this.Add(tableKey, table);
		}

		//--------------------------------------

		public Table FindTableByTableName(string tableName)
		{
			foreach (Table result in this.Values)
				if (result.TableName == tableName)
					return result;

			return null;
		}

		//--------------------------------------

		public string GetKey(Table table)
		{
			// Matches by TableName, so when a table is stored under aliases the first key in sort
			// order wins; returns an empty string when nothing matches.
			foreach (string key in Keys)
				if (this[key].TableName == table.TableName)
					return key;

			return string.Empty;
		}

		//--------------------------------------

		public void SetKey(Table table, string newKey)
		{
			string oldKey = this.GetKey(table);

			// Uses the base Add, not AddTable, so Owner is left as it was.
			if (oldKey != newKey)
			{
				this.Remove(oldKey);
				this.Add(newKey, table);
			}
		}

		//------------------------------------------
		// IXmlSerializable
		//------------------------------------------

		public XmlSchema GetSchema()
		{
			return null; // Always return null
		}

		//--------------------------------------

		public void ReadXml(XmlReader reader)
		{
			XmlSerializer keySerializer = GetKeySerializer();
			XmlSerializer tableSerializer = GetTableSerializer();

			// Moves from the wrapper element onto the dictionary element.
			reader.Read();

			// An empty dictionary element has no end tag, so its end must not be read.
			bool isEmpty = reader.IsEmptyElement;

			reader.ReadStartElement("dictionary");

			if (!isEmpty)
			{
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					reader.ReadStartElement("item");

					reader.ReadStartElement("key");
					string tableKey = (string)keySerializer.Deserialize(reader);
					reader.ReadEndElement();

					reader.ReadStartElement("value");
					Table table = (Table)tableSerializer.Deserialize(reader);
					// Links the deserialized column dictionary back to its table, then registers
					// the table so that its Owner is set.
					table.Columns.Owner = table;
					this.AddTable(tableKey, table);
					reader.ReadEndElement();

					reader.ReadEndElement();
				}

				reader.ReadEndElement();
			}

			// Consumes the end of the wrapper element.
			reader.ReadEndElement();
		}

		//--------------------------------------

		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer keySerializer = GetKeySerializer();
			XmlSerializer tableSerializer = GetTableSerializer();

			writer.WriteStartElement("dictionary");

			foreach (string key in this.Keys)
			{
				writer.WriteStartElement("item");
				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();

				writer.WriteStartElement("value");
				tableSerializer.Serialize(writer, this[key]);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		//--------------------------------------

		private static XmlSerializer GetKeySerializer()
		{
			return new XmlSerializer(typeof(string));
		}

		//--------------------------------------

		private static XmlSerializer GetTableSerializer()
		{
			Type baseType = typeof(Table);
			// ForeignKey is passed as an extra type so that the entries of ForeignKeys serialize.
			Type[] extraTypes = new Type[] { typeof(ForeignKey) };

			return new XmlSerializer(baseType, extraTypes);
		}
	}
}
