/*
 * Describes one database column for the metadata model: its server name, type facts, nullability
 * and a set of bit flags exposed as separate boolean properties. A column reaches its table only
 * through the ColumnDictionary that holds it. Table-dependent members such as ReferenceTable,
 * IsPrimaryKeyColumn and ParentColumn therefore work only after the column has been added to a
 * dictionary that has an owner. Caption and DataKind are derived values backed by override
 * properties. Those overrides store an empty string or DataKind.Null whenever the value equals the
 * default, and only the overrides are written to XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using OblaVo.Utilities;

namespace Velnozo.SQL.Metadata
{
    [Serializable]
    public class Column
    {
        /// <summary>
        /// Gives an empty name, an empty SqlType, a nullable column and zero for length, precision
        /// and scale.
        /// </summary>
        public Column()
            : this(string.Empty)
        {
        }

        public Column(string columnName)
            : this(columnName, string.Empty, true, 0, 0, 0)
        {
        }

        public Column(string columnName, string sqlType, bool isNullable, int maxLength, int precision, int scale)
        {
            // PropertyName starts equal to the server name; ColumnDictionary.AddColumn later
            // overwrites it with the dictionary key.
            this.ColumnName = PropertyName = columnName;
            this.SqlType = sqlType;
            this.IsNullable = isNullable;
            this.MaxLength = maxLength;
            this.Precision = precision;
            this.Scale = scale;
        }

        /// <summary>
        /// Each boolean flag property reads or writes one bit of ColumnFlags. The flags are
        /// persisted as individual XML attributes, while ColumnFlags itself is XmlIgnore.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Archived
        {
            get
            {
                return GetColumnFlag(ColumnFlags.Archived);
            }
            set
            {
                SetColumnFlag(ColumnFlags.Archived, value);
            }
        }

        [Description("This is the displayed name of a Column (defaults to PropertyName).")]
        [XmlIgnore]
        public string Caption
        {
            get
            {
                // A null or empty override means "use PropertyName".
                if (string.IsNullOrEmpty(this.CaptionOverride))
                {
                    return this.PropertyName;
                }
                else
                {
                    return this.CaptionOverride;
                }

            }

            set
            {
                // Storing empty when the caption matches PropertyName keeps the caption tied to
                // the property name. For example, with PropertyName "Name", setting Caption to
                // "Name" stores empty, and a later rename to "FullName" makes Caption return
                // "FullName".
                this.CaptionOverride = value == this.PropertyName ? string.Empty : value;
            }
        }

        /// <summary>
        /// Starts empty, so a new column reports no parent column.
        /// </summary>
        private string mParentKey = string.Empty;

        /// <summary>
        /// Serialized under the attribute name Caption, so the XML holds only an explicitly chosen
        /// caption, never the derived one.
        /// </summary>
        [XmlAttribute("Caption")]
        [Browsable(false)]
        public string CaptionOverride
        {
            get;
            set;
        }

        [XmlAttribute]
        [Description("The Category associated with a Column.")]
        public string Category
        {
            get;
            set;
        }

        [XmlAttribute]
        [Description("The name of a Column in the database schema.")]
        public string ColumnName
        {
            get;
            set;
        }

        [XmlIgnore]
        [Description("The property flags associated with a Column.")]
        [DefaultValue(ColumnFlags.None)]
        public ColumnFlags ColumnFlags
        {
            get;
            private set;
        }

        [XmlIgnore]
        [Description("A server-independent enumeration describing the kind of data stored in a Column.")]
        public DataKind DataKind
        {
            get
            {
                // DataKind.Null serves here as the marker for "no override".
                if (this.DataKindOverride == DataKind.Null)
                {
                    return this.DefaultDataKind;
                }
                else
                {
                    return this.DataKindOverride;
                }
            }

            set
            {
                // As with Caption, a value equal to the computed default stores Null. The column
                // then keeps following DefaultDataKind if its reference table or SqlType changes
                // later.
                this.DataKindOverride = value == this.DefaultDataKind ? DataKind.Null : value;
            }
        }

        [XmlAttribute("DataKind")]
        [Browsable(false)]
        [DefaultValue(DataKind.Null)]
        public DataKind DataKindOverride
        {
            get;
            set;
        }

        [Browsable(false)]
        public DataKind DefaultDataKind
        {
            get
            {
                // A foreign-key reference makes the column a list. Whether the referenced table is
                // hierarchical and whether IsMultiSelect is set pick one of four list kinds. For
                // example, a multi-select column referencing a hierarchical table gives
                // MultiSelectHierarchicalList.
                Table reference = this.ReferenceTable;

                if (reference != null)
                {
                    if (!reference.IsHierarchical)
                    {
                        return this.IsMultiSelect ? DataKind.MultiSelectList : DataKind.SingleSelectList;
                    }
                    else
                    {
                        return this.IsMultiSelect ? DataKind.MultiSelectHierarchicalList : DataKind.SingleSelectHierarchicalList;
                    }
                }
                else
                {
                    // Without a reference table, the kind is derived from the server type name
                    // alone.
                    return Utils.GetDefaultDataKind(this.SqlType);
                }
            }
        }

        public bool HasParentColumn
        {
            get
            {
                return this.ParentKey != string.Empty;
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsConfidential
        {
            get
            {
                return GetColumnFlag(ColumnFlags.IsConfidential);
            }
            set
            {
                SetColumnFlag(ColumnFlags.IsConfidential, value);
            }
        }

        [Browsable(false)]
        public bool IsForeignKeyColumn
        {
            get
            {
                // Needs an owning Table; true as soon as any of the table's foreign keys lists
                // this column's ColumnName.
                foreach (ForeignKey fk in this.Table.ForeignKeys)
                {
                    if (fk.ColumnNames.Contains(this.ColumnName))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsMatchingField
        {
            get
            {
                return GetColumnFlag(ColumnFlags.IsMatchingField);
            }
            set
            {
                SetColumnFlag(ColumnFlags.IsMatchingField, value);
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsMultiSelect
        {
            get
            {
                return GetColumnFlag(ColumnFlags.IsMultiSelect);
            }
            set
            {
                SetColumnFlag(ColumnFlags.IsMultiSelect, value);
            }
        }

        [XmlAttribute]
        [DefaultValue(true)]
        [Description("True if and only if a Column can be null.")]
        public bool IsNullable
        {
            get;
            set;
        }

        [Browsable(false)]
        public bool IsPrimaryKeyColumn
        {
            get
            {
                // Matched by the server ColumnName, not by PropertyName; needs an owning Table.
                return this.Table.PrimaryKey.Contains(this.ColumnName);
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsSummaryField
        {
            get
            {
                return GetColumnFlag(ColumnFlags.IsSummaryField);
            }
            set
            {
                SetColumnFlag(ColumnFlags.IsSummaryField, value);
            }
        }

        [XmlAttribute]
        [DefaultValue(0)]
        public int ListID
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ListItems
        {
            get;
            set;
        }

        [XmlAttribute]
        [DefaultValue(0)]
        [Description("The data capacity of a Column.")]
        public int MaxLength
        {
            get;
            set;
        }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool OfficeUseOnly
        {
            get
            {
                return GetColumnFlag(ColumnFlags.OfficeUseOnly);
            }
            set
            {
                SetColumnFlag(ColumnFlags.OfficeUseOnly, value);
            }
        }

        /// <summary>
        /// Set by ColumnDictionary.AddColumn. It is XmlIgnore because the link is rebuilt when the
        /// dictionary reads each item back.
        /// </summary>
        [XmlIgnore]
        internal ColumnDictionary Owner
        {
            get;
            set;
        }

        [Browsable(false)]
        public Column ParentColumn
        {
            get
            {
                if (!this.HasParentColumn)
                {
                    return null;
                }
                else
                {
                    // Looked up through the owning Table's indexer using ParentKey, so this needs
                    // the column to be attached to a table.
                    return this.Table[this.ParentKey];
                }
            }
        }

        [Description("The Key value within a Column's Owner (ColumnDictionary), selecting its ParentColumn, if any. Applicable only to children of an XML Column.")]
        [XmlAttribute]
        public string ParentKey
        {
            get { return mParentKey; }
            set { mParentKey = value; }
        }

        [XmlIgnore]
        [DefaultValue(0)]
        [Description("A server-specific measure related to the format of data stored in a Column.")]
        public int Precision
        {
            get;
            set;
        }

        /// <summary>
        /// Not serialized with the column: ColumnDictionary writes it as the item key and restores
        /// it through AddColumn on read.
        /// </summary>
        [XmlIgnore]
        [Description("The name of the business object property primarily associated with a Column.")]
        public string PropertyName
        {
            get;
            set;
        }

        [Browsable(false)]
        public Table ReferenceTable
        {
            get
            {
                // Reference Tables are specified by foreign keys

                if (this.Table != null)
                {
                    // The first foreign key that lists this column wins; its TableKey is then
                    // looked up in the table's Owner.
                    foreach (ForeignKey key in this.Table.ForeignKeys)
                    {
                        if (key.ColumnNames.Contains(this.ColumnName))
                        {
                            return this.Table.Owner[key.TableKey];
                        }
                    }
                }

                return null;
            }
        }
	
        [Description("If a Column is an outgoing ForeignKey, then this is the name of the referenced destination Table.")]
        public string ReferenceTableName
        {
            get
            {
                Table reference = this.ReferenceTable;

                if (reference != null)
                {
                    return reference.TableName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [XmlIgnore]
        [DefaultValue(0)]
        [Description("A server-specific measure related to the format of data stored in a Column.")]
        public int Scale
        {
            get;
            set;
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The data type used to represent a Column on the server.")]
        public string SqlType
        {
            get;
            set;
        }

        [Browsable(false)]
        public Table Table
        {
            get
            {
                // Null until the column sits in a ColumnDictionary that has an owner. TableName,
                // IsForeignKeyColumn and IsPrimaryKeyColumn need it to be non-null.
                if (this.Owner != null)
                {
                    return this.Owner.Owner;
                }

                return null;
            }
        }

        [Browsable(false)]
        public string TableName
        {
            get
            {
                return this.Table.TableName;
            }
        }

        [XmlAttribute]
        [Description("A Column of type XML can have a namespace associated with it. This is the namespace used in methods of the parent's XML child Column(s).")]
        public string XmlNamespace
        {
            get;
            set;
        }

        /// <summary>
        /// Registers this column in its table under propertyName, then passes tableKey and
        /// propertyName to the table's AddForeignKey and returns the result. The column must
        /// already belong to a table.
        /// </summary>
        public ForeignKey AddForeignKey(string tableKey, string propertyName)
        {
            this.Table.AddColumn(propertyName, this);
            return this.Table.AddForeignKey(tableKey, propertyName);
        }

        private bool GetColumnFlag(ColumnFlags columnFlag)
        {
            // True if any bit of the given mask is set in ColumnFlags.
            return ((this.ColumnFlags & columnFlag) != 0);
        }

        private void SetColumnFlag(ColumnFlags columnFlag, bool value)
        {
            if (value)
            {
                this.ColumnFlags |= columnFlag;
            }
            else
            {
                // Clears only the given bits, leaving every other flag as it was.
                this.ColumnFlags = (this.ColumnFlags & ~columnFlag);
            }
        }

        public override string ToString()
        {
            // The server column name, not the caption or property name.
            return this.ColumnName;
        }
    }
}
