/*
 * Holds a sorted dictionary of Table metadata keyed by entity name, fills it from a SQL Server
 * catalog, saves and loads it as XML, and builds reference-count queries over it. InitTables
 * drives loading: it stores the connection, fills tables and columns from sys.tables and
 * sys.views, adds primary and foreign keys found in the catalog, then clears the connection.
 * GetRows runs each catalog query on that shared connection. GetUnionRefCheck uses the loaded
 * foreign keys to build one SELECT per referencing table and joins them in a Union. XML columns
 * bound to a schema collection can be expanded into child columns read from that schema.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;

using Velnozo.SQL.Loggers;

using Velnozo.SQL.Elements;
using Velnozo.SQL.Elements.Clauses;
using Velnozo.SQL.Elements.Terms;
using System.Text;

using OblaVo.Utilities;

namespace Velnozo.SQL.Metadata
{
	public class MetadataBase
	{
		/// <summary>
		/// LoadFromStream and the Tables setter replace this object rather than clearing it, while
		/// InitTables clears it in place.
		/// </summary>
		TableDictionary mTables = new TableDictionary();

		//------------------------------------------

		public string AsXml
		{
			get
			{
				// Serializes into memory, rewinds, copies every byte out and decodes them as
				// UTF-8, so the text is what SaveToStream writes.
				using (MemoryStream stream = new MemoryStream())
				{
					this.SaveToStream(stream);

					byte[] bytes = new byte[stream.Length];
					stream.Position = 0;
					stream.Read(bytes, 0, bytes.Length);

					return UTF8Encoding.UTF8.GetString(bytes);
				}
			}
			set
			{
				// Encodes the string as UTF-8 bytes and replaces all tables through
				// LoadFromStream.
				using (MemoryStream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(value)))
					this.LoadFromStream(stream);
			}
		}

		//---------------------------------------------

		Dictionary<int, DateTimeRange> mPeriodValues;
		public Dictionary<int, DateTimeRange> PeriodValues
		{
			get { return mPeriodValues; }
			set { mPeriodValues = value; }
		}

		//----------------------------------------------

		public string[] TableKeys
		{
			// Returns a copy of the keys in the dictionary's sorted order; later changes to Tables
			// do not alter the array.
			get
			{
				string[] keys = new string[Tables.Count];

				Tables.Keys.CopyTo(keys, 0);

				return keys;
			}
		}

		//-----------------------------------------------

		public TableDictionary Tables
		{
			get { return mTables; }
			set { mTables = value; }
		}

		//----------------------------------------------

		public void AddColumnKey(Table table, string oldKey, string newKey)
		{
			// Registers the same Column object under a second key and keeps the old key, so a
			// change made through either key is seen through both.
			table.Columns.Add(newKey, table.Columns[oldKey]);
		}

		//----------------------------------------------

		private static XmlSerializer GetSerializer()
		{
			return new XmlSerializer(typeof(TableDictionary));
		}

		public void LoadFromFile(string fileName)
		{
			FileStream file = new FileStream(fileName, FileMode.Open);

			this.LoadFromStream(file);

			file.Close();
		}

		//----------------------------------------

		public void LoadFromStream(Stream stream)
		{
			// Swaps in a freshly deserialized dictionary; the previous TableDictionary is no
			// longer reached through this object.
			this.mTables = (TableDictionary)GetSerializer().Deserialize(stream);
		}

		//-----------------------------------------

		public void SaveToFile(string fileName)
		{
			FileStream file = new FileStream(fileName, FileMode.Create);

			this.SaveToStream(file);

			file.Flush();
			file.Close();
		}

		//----------------------------------------

		public void SaveToStream(Stream stream)
		{
			// Uses the same serialized type as GetSerializer, so output written here can be read
			// back by LoadFromStream.
			XmlSerializer serializer = new XmlSerializer(typeof(TableDictionary));

			serializer.Serialize(stream, this.Tables);
		}

		//----------------------------------------
		// Private
		//----------------------------------------

		private List<Velnozo.SQL.Elements.XmlNamespace> GetXmlNamespaces(string sourceEntityName)
		{
			List<Velnozo.SQL.Elements.XmlNamespace> result = new List<Velnozo.SQL.Elements.XmlNamespace>();
			Table sourceTable = Tables[sourceEntityName];

			// Yields one XmlNamespace, always with the prefix NS, for each column that has a
			// non-blank XmlNamespace; a table with two such columns gives two entries with the
			// same prefix.
			foreach (KeyValuePair<string, Velnozo.SQL.Metadata.Column> pair in sourceTable.Columns)
			{
				Velnozo.SQL.Metadata.Column column = pair.Value;

				if (!string.IsNullOrWhiteSpace(column.XmlNamespace))
					result.Add(new Velnozo.SQL.Elements.XmlNamespace("NS", column.XmlNamespace));
			}

			return result;
		}

		//----------------------------------------

		private SelectQuery GetQueryRefCheck(Velnozo.SQL.Elements.Terms.Query parentQuery,
			string sourceEntityName, string targetEntityName, params int[] ids)
		{
			// Builds one SELECT counting rows of the source table that point at any of the ids
			// through a foreign key to the target, and returns null when no condition could be
			// made. Only the first column of each foreign key is used.
			Table sourceTable = Tables[sourceEntityName];
			Table targetTable = Tables[targetEntityName];
			SelectQuery query = new SelectQuery(parentQuery.QueryBuilder, parentQuery);
			Disjunction disjunction = new Disjunction();

			// Self-references are left out, so a table never counts rows that point at itself.
			if (sourceTable != targetTable)
			{
				foreach (var pair in sourceTable.ForeignKeys)
				{
					// Each matching foreign key adds its conditions to the shared disjunction, so
					// several keys to the same target are ORed in one query.
					if (Tables[pair.TableKey] == targetTable)
					{
						string columnKey = pair.ColumnNames[0];
						string foreignKey = string.Format("{0}.{1}", sourceEntityName, columnKey);
						SelectClause selectClause = query.SelectClause;

						// The select list is filled only on the first matching key: a constant
						// with the source entity name as Entity, and COUNT(*) as ReferenceCount.
						if (selectClause.IsEmpty)
						{
							selectClause.AddAs(new Constant(sourceEntityName), "Entity");
							selectClause.AddAs(new Aggregate(AggregateFunction.COUNT, Term.Star), "ReferenceCount");
						}

						if (ids != null && ids.Length != 0)
						{
							// Example: ids {3, 7} on an Int column give column IN (3, 7), while on
							// a Text column they give two Containing tests ORed together. Other
							// data kinds add nothing, which can leave the disjunction empty.
							var numberTerm = query[foreignKey];

							switch (numberTerm.DataKind)
							{
								case DataKind.Int:
								case DataKind.Long:
									disjunction.Add(new Expression(numberTerm, Operator.In, Function.List(ids)));
									break;
								case DataKind.Text:
									foreach (int id in ids)
										disjunction.Add(new Expression(numberTerm, Operator.Containing, id));
									break;
							}
						}
					}
				}
			}

			// Returning null here tells GetUnionRefCheck to skip this source table.
			if (disjunction.Count == 0)
				return null;

			query.Where = disjunction;

			return query;
		}

		//----------------------------------------

		protected Union GetUnionRefCheck(string targetEntityName, params int[] ids)
		{
			// Callers get null rather than an empty Union when there are no ids or the target is
			// not a known key.
			if (ids == null || ids.Length == 0 || !this.Tables.ContainsKey(targetEntityName))
				return null;

			// The builder shares this object's Tables, so query paths resolve against the loaded
			// metadata.
			QueryBuilder queryBuilder = new QueryBuilder() { Tables = this.Tables };
			Union union = new Union(queryBuilder);
			List<Velnozo.SQL.Elements.WithItem> withItems = new List<Velnozo.SQL.Elements.WithItem>();

			// Every table is a possible source, and namespaces are gathered from all of them,
			// including tables that contribute no query.
			foreach (string sourceEntityName in this.Tables.Keys)
			{
				List<Velnozo.SQL.Elements.XmlNamespace> xmlNamespaces = this.GetXmlNamespaces(sourceEntityName);

				withItems.AddRange(xmlNamespaces);

				SelectQuery selectQuery = this.GetQueryRefCheck(union, sourceEntityName, targetEntityName, ids);

				if (selectQuery != null)
					union.Add(selectQuery);
			}

			// Namespaces are attached once all selects are added; if no table produced a query,
			// null is returned and the collected namespaces are dropped.
			union.SetWithItems(withItems);

			return union.IsEmpty ? null : union;
		}

		//----------------------------------------
		// Public
		//----------------------------------------

		public void AddTableKey(string oldKey, string newKey)
		{
			// Aliases the same Table under a second key; Add throws if newKey is already present,
			// and TableDictionary.GetKey then returns whichever alias sorts first.
			Tables.Add(newKey, Tables[oldKey]);
		}

		//----------------------------------------

		public void SetTableKey(string oldKey, string newKey)
		{
			// Moves the table by removing oldKey and adding newKey; the same Table object and its
			// Owner are kept.
			Table table = Tables[oldKey];

			Tables.Remove(oldKey);
			Tables.Add(newKey, table);
		}

		//----------------------------------------
		// Properties
		//----------------------------------------

		public SqlConnection SqlConnection { get; set; }

		//---------------------------------------

		private static QueryBuilder NewQueryBuilder
		{
			// Builder for the catalog queries below, whose column paths are written with '/'
			// between steps, the same character passed here.
			get { return new QueryBuilder('/'); }
		}

		//--------------------------------------------

		private static SelectQuery QueryForeignKeys
		{
			get
			{
				QueryBuilder queryBuilder = NewQueryBuilder;
				// The keys declared on these two catalog views link them, and the nested paths
				// such as sys.foreign_keys/sys.foreign_key_columns/parent_object_id rely on that
				// link.
				Table foreignKeys = queryBuilder.AddTable("sys.foreign_keys", "name", "object_id", "parent_object_id", "referenced_object_id");

				foreignKeys.AddPrimaryKey("object_id");

				Table foreignKeyColumns = queryBuilder.AddTable("sys.foreign_key_columns", "constraint_object_id", "parent_object_id", "parent_column_id", "referenced_object_id", "referenced_column_id");

				foreignKeyColumns.AddForeignKey("sys.foreign_keys", "constraint_object_id");

				SelectQuery query = new SelectQuery(queryBuilder);

				Term foreignKeyName = query["sys.foreign_keys/name"];
				Term tableName = Function.ObjectName(query["sys.foreign_keys/parent_object_id"]);
				Term columnName = Function.ColName(query["sys.foreign_keys/sys.foreign_key_columns/parent_object_id"], query["sys.foreign_keys/sys.foreign_key_columns/parent_column_id"]);
				Term referenceTableName = Function.ObjectName(query["sys.foreign_keys/referenced_object_id"]);
				Term referenceColumnName = Function.ColName(query["sys.foreign_keys/sys.foreign_key_columns/referenced_object_id"], query["sys.foreign_keys/sys.foreign_key_columns/referenced_column_id"]);

				// Column order matters: InitForeignKeys reads row[1] as the table name, row[2] as
				// the column name and row[3] as the referenced table name.
				query.SelectAs(foreignKeyName, "Foreign Key");
				query.SelectAs(tableName, "Table Name");
				query.SelectAs(columnName, "Column Name");
				query.SelectAs(referenceTableName, "Reference Table Name");
				query.SelectAs(referenceColumnName, "Reference Column Name");
				query.OrderBy(tableName, columnName);

				return query;
			}
		}

		//--------------------------------------------

		private static SelectQuery QueryPrimaryKeys
		{
			get
			{
				QueryBuilder queryBuilder = NewQueryBuilder;
				Table indexes = queryBuilder.AddTable("sys.indexes", "name", "index_id", "object_id", "is_primary_key");

				indexes.AddPrimaryKey("index_id", "object_id");

				Table indexColumns = queryBuilder.AddTable("sys.index_columns", "index_id", "object_id", "column_id");

				indexColumns.AddForeignKey("sys.indexes", "index_id", "object_id");

				SelectQuery query = new SelectQuery(queryBuilder);

				Term name = query["sys.indexes/name"];
				Term tableName = Function.ObjectName(query["sys.indexes/sys.index_columns/object_id"]);
				Term columnName = Function.ColName(query["sys.indexes/sys.index_columns/object_id"], query["sys.indexes/sys.index_columns/column_id"]);

				// InitPrimaryKeys reads row[1] as the table name and row[2] as the column name, so
				// these calls must keep this order.
				query.SelectAs(name, "Primary Key");
				query.SelectAs(tableName, "Table Name");
				query.SelectAs(columnName, "Column Name");
				// Keeps only indexes flagged as primary keys; a composite key yields one row per
				// column.
				query.Where = new Expression(query["sys.indexes/is_primary_key"], Operator.Equal, 1);
				query.OrderBy(tableName, columnName);

				return query;
			}
		}

		//--------------------------------------------

		private static SelectQuery GetQueryTableViewColumns(string sysViewName)
		{
			// Lists every column of each table or view in the given catalog view with its type,
			// nullability, size and xml collection id, sorted by table and then column so that
			// rows of one table come together.
			QueryBuilder queryBuilder = NewQueryBuilder;
			Table tables = queryBuilder.AddTable(sysViewName, "name", "object_id");
			Table columns = queryBuilder.AddTable("sys.columns", "name", "object_id", "user_type_id", "max_length", "precision", "scale", "is_nullable", "xml_collection_id");
			Table types = queryBuilder.AddTable("sys.types", "name", "user_type_id");

			tables.AddPrimaryKey("object_id");
			columns.AddForeignKey(sysViewName, "object_id");
			types.AddPrimaryKey("user_type_id");
			columns.AddForeignKey("sys.types", "user_type_id");

			SelectQuery query = new SelectQuery(queryBuilder);

			// Row positions used by InitTableColumns: 0 table, 1 column, 2 type name, 3 nullable,
			// 4 max length, 5 precision, 6 scale, 7 xml collection id.
			query.SelectAs(query[sysViewName + "/name"], "Table");
			query.SelectAs(query[sysViewName + "/sys.columns/name"], "Column Name");
			query.SelectAs(query[sysViewName + "/sys.columns/sys.types/name"], "Column Type");
			query.SelectAs(query[sysViewName + "/sys.columns/is_nullable"], "Nullable?");
			query.SelectAs(query[sysViewName + "/sys.columns/max_length"], "Max Length");
			query.SelectAs(query[sysViewName + "/sys.columns/precision"], "Precision");
			query.SelectAs(query[sysViewName + "/sys.columns/scale"], "Scale");
			query.SelectAs(query[sysViewName + "/sys.columns/xml_collection_id"], "Xml Collection ID");

			query.OrderBy(query[sysViewName + "/name"], query[sysViewName + "/sys.columns/name"]);

			return query;
		}

		//--------------------------------------------

		protected DataRowCollection GetRows(SelectQuery selectQuery)
		{
			// Runs on the connection stored by InitTables and returns null when no DataTable came
			// back.
			DataTable dataTable = selectQuery.GetDataTable(this.SqlConnection);

			return (dataTable == null ? null : dataTable.Rows);
		}

		//--------------------------------------------

		protected virtual string GetTableKey(string tableName)
		{
			// Identity mapping that overrides can replace; InitTableColumns, InitForeignKeys and
			// FindTable all pass names through it, so keys stay consistent between adding and
			// finding tables.
			return tableName;
		}

		//--------------------------------------------

		protected virtual void InitForeignKeys(MetadataOptions metadataOptions)
		{
			// InitTables runs this after InitTableColumns, so the tables named in each row have
			// already been added.
			foreach (DataRow row in this.GetRows(MetadataBase.QueryForeignKeys))
			{
				Table table = this.FindTable(row[1]);

				// Each catalog row adds a single-column foreign key on the referencing table,
				// keyed to the referenced table, so a two-column constraint becomes two separate
				// ForeignKey entries.
				if (table != null)
					table.AddForeignKey(this.GetTableKey(row[3].ToString()), row[2].ToString());
			}
		}

		//--------------------------------------------

		protected virtual void InitPrimaryKeys(MetadataOptions metadataOptions)
		{
			foreach (DataRow row in this.GetRows(MetadataBase.QueryPrimaryKeys))
			{
				Table table = this.FindTable(row[1]);

				// Each row appends one column, so a composite key builds up over consecutive rows
				// in table and column order.
				if (table != null)
					table.AddPrimaryKey(row[2].ToString());
			}
		}

		//--------------------------------------------

		protected virtual void InitTableColumns(MetadataOptions metadataOptions)
		{
			// currentTable carries over from the sys.tables pass into the sys.views pass, and a
			// new Table is created whenever the name differs from the previous row.
			string currentTable = string.Empty;
			Table table = null;

			foreach (string sysViewName in new string[] { "sys.tables", "sys.views" })
			{
				foreach (DataRow row in this.GetRows(MetadataBase.GetQueryTableViewColumns(sysViewName)))
				{
					string tableName = row[0].ToString();

					// Relies on the ORDER BY in GetQueryTableViewColumns to keep all rows of a
					// table consecutive, so each name is added once; AddNewTable throws if its key
					// is already in the dictionary.
					if (currentTable != tableName)
					{
						currentTable = tableName;
						table = this.Tables.AddNewTable(this.GetTableKey(tableName), tableName);
					}

					// Position 2 holds the column's SQL type name, not its name; the name is in
					// row[1].
					string columnName = row[2].ToString();

					if (table != null)
					{
						// The type name becomes the SQL type, and nullable, max length, precision
						// and scale are converted from the catalog row.
						Column column = table.AddNewColumn(row[1].ToString(), columnName,
							Convert.ToBoolean(row[3]), Convert.ToInt32(row[4]), Convert.ToInt32(row[5]), Convert.ToInt32(row[6]));

						// Only columns whose SQL type is xml are examined further.
						if (columnName == "xml")
						{
							string xmlSchemaName;
							string xmlSchemaCollectionName = this.GetXmlSchemaCollectionName(Convert.ToInt32(row[7]), out xmlSchemaName);

							// An empty collection name means no schema collection row matched the
							// id, so the column gets no namespace.
							if (xmlSchemaCollectionName != string.Empty)
							{
								column.XmlNamespace = xmlSchemaName;

								// Child columns are added only when OmitOccurrenceModule is clear
								// and IncludeDynamicColumns is set: IncludeDynamicColumns alone
								// expands the column, and adding OmitOccurrenceModule stops it.
								if ((metadataOptions & MetadataOptions.OmitOccurrenceModule) == 0 && (metadataOptions & MetadataOptions.IncludeDynamicColumns) != 0)
									this.InitXmlColumns(column, xmlSchemaCollectionName, metadataOptions);
							}
						}
					}
				}
			}
		}

		//--------------------------------------------

		protected void InitTables(SqlConnection sqlConnection, MetadataOptions metadataOptions)
		{
			// Starts from an empty dictionary; key loading looks up tables that the column step
			// creates, so these steps must run in this order, and the connection is held only
			// while they run.
			this.Tables.Clear();
			this.SqlConnection = sqlConnection;

			this.InitTableColumns(metadataOptions);
			this.InitPrimaryKeys(metadataOptions);
			this.InitForeignKeys(metadataOptions);

			this.SqlConnection = null;
		}

		//--------------------------------------------

		protected virtual void InitXmlColumnAttributes(Column column, XmlNode node)
		{
			// Walks the node and all its descendants; any element whose name attribute is Value
			// sets the column's data kind, nullability and SQL type. Example: name="Value"
			// type="xsd:decimal" nillable="true" gives DataKind.Decimal with IsNullable true. Such
			// a node needs both the type and the nillable attribute.
			XmlAttributeCollection attributes = node.Attributes;
			XmlAttribute attribute = attributes["name"];

			if (attribute != null && attribute.Value == "Value")
			{
				DataKind kind = MetadataBase.GetColumnDataKind(attributes["type"].Value);

				column.DataKind = kind;
				column.IsNullable = (attributes["nillable"].Value == "true");
				column.SqlType = Utils.ToSqlType(kind);
			}

			// Children are visited after the node itself, so a deeper Value element overrides one
			// found higher up.
			if (node.HasChildNodes)
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					this.InitXmlColumnAttributes(column, childNode);
				}
			}
		}

		//--------------------------------------------

		public virtual void InitXmlColumns(Column parentColumn, string xmlSchemaCollectionName, MetadataOptions metadataOptions)
		{
			// Fetches the schema text for the collection and adds one column to the parent
			// column's table for each child of the schema's root element, named by that child's
			// name attribute.
			string xmlSchema = this.GetXmlSchema(xmlSchemaCollectionName);
			XmlDocument xmlDocument = new XmlDocument();

			// With no resolver set, LoadXml does not fetch external resources that the schema
			// refers to.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(xmlSchema);

			if (xmlDocument.DocumentElement != null)
			{
				foreach (XmlNode childNode in xmlDocument.DocumentElement.ChildNodes)
				{
					Column column = parentColumn.Table.AddNewColumn(childNode.Attributes["name"].Value);

					// ParentKey ties the new column to the xml column it came from, and Category
					// is set to empty.
					column.ParentKey = parentColumn.ColumnName;
					column.Category = string.Empty;

					this.InitXmlColumnAttributes(column, childNode);
				}
			}
		}

		//--------------------------------------------

		private Table FindTable(object tableName)
		{
			// Takes a raw cell value from a catalog row and maps it through GetTableKey, the same
			// mapping used when the tables were added.
			return this.Tables[this.GetTableKey(tableName.ToString())];
		}

		//--------------------------------------------

		private static DataKind GetColumnDataKind(string xmlAttributeValue)
		{
			switch (xmlAttributeValue)
			{
				case "xsd:boolean": return DataKind.Bool;
				case "xsd:dateTime": return DataKind.DateTime;
				case "xsd:decimal": return DataKind.Decimal;
				case "xsd:string": return DataKind.String;
			}

			// Any XSD type outside the four listed, integer types among them, maps to
			// DataKind.None.
			return DataKind.None;
		}

		//---------------------------------------

		private string GetXmlSchema(string xmlSchemaCollectionName)
		{
			QueryBuilder queryBuilder = NewQueryBuilder;
			SelectQuery query = new SelectQuery(queryBuilder);
			// Selects a single value, the schema text of the named collection in dbo; an empty row
			// set gives an empty string.
			Term namespaceFunction = Function.XmlSchemaNamespace("dbo", xmlSchemaCollectionName);

			query.Select(namespaceFunction);

			DataRowCollection rows = this.GetRows(query);

			return rows.Count <= 0 ? string.Empty : rows[0][0].ToString();
		}

		//--------------------------------------------

		private string GetXmlSchemaCollectionName(int xmlCollectionID, out string xmlSchemaNamespace)
		{
			// xml_collection_id, schema_id, principal_id, name

			QueryBuilder queryBuilder = NewQueryBuilder;
			// Joins each schema collection to its namespaces through xml_collection_id, and the
			// query then picks the rows for the given id.
			Table schemas = queryBuilder.AddTable("sys.xml_schema_collections", "xml_collection_id", "schema_id", "principal_id", "name");

			schemas.AddPrimaryKey("xml_collection_id");

			// xml_collection_id, name

			Table namespaces = queryBuilder.AddTable("sys.xml_schema_namespaces", "xml_collection_id", "name");

			namespaces.AddForeignKey("sys.xml_schema_collections", "xml_collection_id");

			SelectQuery query = new SelectQuery(queryBuilder);

			query.SelectPath("sys.xml_schema_collections/name");
			query.SelectPath("sys.xml_schema_namespaces/name");

			query.Where = new Expression(query["sys.xml_schema_collections/xml_collection_id"], Operator.Equal, xmlCollectionID);

			DataRowCollection rows = this.GetRows(query);

			// Only the first row is used, so for a collection with several namespaces just one of
			// them comes back; both outputs are empty when nothing matches.
			if (rows.Count > 0)
			{
				DataRow row = rows[0];

				xmlSchemaNamespace = row[1].ToString();

				return row[0].ToString();
			}
			else
			{
				xmlSchemaNamespace = string.Empty;

				return string.Empty;
			}
		}
	}
}
