/*
 * Describes one database table in the metadata model: its name, a column dictionary, a primary key
 * held as column names, and outgoing foreign keys that name their target tables by dictionary key.
 * Owner links the table to its TableDictionary, and EntityName, IsMasterTable and the
 * FindKey(Table) lookups all go through Owner, so they need the table to have been registered
 * through AddTable first. New columns are created by AddNewColumn and stored in the
 * ColumnDictionary, which is given this table as its owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace Velnozo.SQL.Metadata
{
	public class Table
	{
		private List<ForeignKey> mForeignKeys;
		private StringCollection mPrimaryKey;

		//--------------------------------------

		public Table() : this(string.Empty, new string[] { })
		{
		}

		//--------------------------------------

		internal Table(string tableName, params string[] columnNames)
		{
			// Columns must exist before AddNewColumns runs, because each new column is stored
			// through it.
			this.Columns = new ColumnDictionary(this);
			this.TableName = tableName;
			this.AddNewColumns(columnNames);
		}

		//--------------------------------------

		public Column this[string columnKey]
		{
			get { return this.Columns[columnKey]; }
		}

		//--------------------------------------

		[Browsable(false)]
		public string[] ColumnKeys
		{
			get
			{
				string[] keys = new string[Columns.Count];

				Columns.Keys.CopyTo(keys, 0);

				return keys;
			}
		}

		//--------------------------------------

		[Browsable(false)]
		public ColumnDictionary Columns { get; set; }

		//--------------------------------------

		[Description("The name of the type of business object primarily associated with a Table. Note that any given Table may have more than one business object type primarily associated with it.")]
		[XmlIgnore]
		public string EntityName
		{
			// Not serialized; the getter finds the key whose table has the same TableName in
			// Owner, and the setter moves the table to the new key.
			get { return this.Owner.GetKey(this); }
			set { this.Owner.SetKey(this, value); }
		}

		//--------------------------------------

		[Description("A Table's collection of outgoing ForeignKey objects, each of which corresponds to the PrimaryKey in a specified destination Table.")]
		public List<ForeignKey> ForeignKeys
		{
			get
			{
				// Created on first use, so callers never get null.
				if (mForeignKeys == null)
					this.mForeignKeys = new List<ForeignKey>();

				return this.mForeignKeys;
			}
		}

		//--------------------------------------

		[Description("Tables containing self-references are termed Hierarchical.")]
		public bool IsHierarchical
		{
			get
			{
				// True only when a column key is exactly ParentID; no foreign key is checked.
				return Columns.ContainsKey("ParentID");
			}
		}

		//--------------------------------------

		[Description("A Master Table is one whose PrimaryKey is referenced by one or more incoming ForeignKey objects.")]
		public bool IsMasterTable
		{
			get
			{
				// Scans every table in Owner, this one included, for a foreign key resolving to
				// this table, so a self-referencing key also makes it a master table.
				foreach (Table table in Owner.Values)
					if (table.FindKey(this) != null)
						return true;

				return false;
			}
		}

		//--------------------------------------

		[Browsable(false)]
		[XmlIgnore]
		public TableDictionary Owner { get; set; }

		//--------------------------------------

		[Description("A collection of columns which uniquely identify a row.")]
		public StringCollection PrimaryKey
		{
			get
			{
				if (this.mPrimaryKey == null)
					this.mPrimaryKey = new StringCollection();

				return this.mPrimaryKey;
			}
			set { this.mPrimaryKey = value; }
		}

		//--------------------------------------

		internal IEnumerable<Column> SubColumns
		{
			// Columns that report a parent column, in the dictionary's enumeration order.
			get { return Columns.Values.Where((column) => column.HasParentColumn); }
		}

		//--------------------------------------

		[Description("This is the name of the Table in the database schema.")]
		[XmlAttribute]
		public string TableName { get; set; }

		//--------------------------------------
		// Public methods
		//--------------------------------------

		public Column AddColumn(string columnName, Column column)
		{
			Columns.AddColumn(columnName, column);

			return column;
		}

		//--------------------------------------

		public ForeignKey AddForeignKey(string tableKey, params string[] columnNames)
		{
			ForeignKey foreignKey = new ForeignKey(tableKey, columnNames);

			ForeignKeys.Add(foreignKey);

			return foreignKey;
		}

		//--------------------------------------

		public Column AddNewColumn(string columnName)
		{
			// Defaults are an empty SQL type, nullable, and zero length, precision and scale.
			const string type = "";
			const bool isNullable = true;
			const int maxLength = 0;
			const int precision = 0;
			const int scale = 0;

			return this.AddNewColumn(columnName, type, isNullable, maxLength, precision, scale);
		}

		//--------------------------------------

		public Column AddNewColumn(string columnName, string sqlType, bool isNullable, int maxLength, int precision, int scale)
		{
			Column column = new Column(columnName, sqlType, isNullable, maxLength, precision, scale);

			return AddColumn(columnName, column);
		}

		//--------------------------------------

		public void AddNewColumns(params string[] columnNames)
		{
			// A null array adds nothing.
			if (columnNames != null)
				foreach (string columnName in columnNames)
					AddNewColumn(columnName);
		}

		//--------------------------------------

		public void AddPrimaryKey(params string[] columnNames)
		{
			// Appends to the existing key, so calling this twice builds a longer key instead of
			// replacing it.
			this.PrimaryKey.AddRange(columnNames);
		}

		//--------------------------------------

		public ForeignKey FindKey(params string[] columnNames)
		{
			if (ForeignKeys.Count > 0)
			{
				// A match needs the same count and the same names in the same order: key [A, B] is
				// found for (A, B) but not for (B, A).
				int count = columnNames.Length;

				foreach (ForeignKey key in ForeignKeys)
				{
					StringCollection keyColumns = key.ColumnNames;

					if (keyColumns.Count == count)
					{
						bool match = true;

						for (int index = 0; index < count && match; ++index)
							match &= (keyColumns[index] == columnNames[index]);

						if (match)
							return key;
					}
				}
			}

			return null;
		}

		//--------------------------------------

		public ForeignKey FindKey(Table table)
		{
			// Returns the first foreign key whose TableKey resolves in Owner to this exact Table
			// object; every TableKey must be present in Owner for the lookup.
			foreach (ForeignKey key in ForeignKeys)
				if (Owner[key.TableKey] == table)
					return key;

			return null;
		}

		//--------------------------------------

		public void RemoveForeignKey(string tableKey)
		{
			// Removes only the first key that targets that table; when there is none, FindKey
			// gives null and Remove changes nothing.
			ForeignKeys.Remove(FindKey(Owner[tableKey]));
		}

		//--------------------------------------

		public void SetPropertyName(string oldPropertyName, string newPropertyName)
		{
			this.Columns.SetPropertyName(oldPropertyName, newPropertyName);
		}

		//--------------------------------------
		// Override methods
		//--------------------------------------

		public override string ToString()
		{
			return TableName;
		}

		//--------------------------------------

		public System.Collections.IEnumerator GetEnumerator()
		{
			// Lets foreach over a Table yield its Column objects.
			return this.Columns.Values.GetEnumerator();
		}
	}
}
