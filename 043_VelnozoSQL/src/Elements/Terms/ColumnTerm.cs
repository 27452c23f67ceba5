/*
 * Turns a named column of a query source into SQL, using the source's alias, table and query
 * builder. The name is first resolved to a column key in the source's table; that key then gives
 * the column metadata. A column that has a parent column is read from XML with an XQuery value()
 * call, and reference-list additional columns also get an exist() test. When needed, GetWithItems
 * registers the XML namespace used by those paths.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;

using OblaVo.Utilities;

using Velnozo.SQL.Metadata;

#endregion

namespace Velnozo.SQL.Elements.Terms
{
    public class ColumnTerm : Term
    {
        #region Constructors

        public ColumnTerm(Source source, string columnName)
        {
            Source = source;
            ColumnName = columnName;
        }

        #endregion

        private const string XmlNamespacePrefix = "NS";

        public string Caption => QueryBuilder.GetCaption(this);

        public Column Column => Table[ColumnKey];

        /// <summary>
        /// Resolution order: the name used directly as a key, then the first key whose column has
        /// that ColumnName, then the raw name. For example, with a key "Name" mapped to column
        /// "FullName", "FullName" resolves to "Name".
        /// </summary>
        public string ColumnKey
        {
            get
            {
                if (Table.Columns.ContainsKey(ColumnName))
                {
                    return ColumnName;
                }

                foreach (string key in Table.ColumnKeys)
                {
                    if (Table[key].ColumnName == ColumnName)
                    {
                        return key;
                    }
                }

                return ColumnName;
            }
        }

        public string ColumnName
        {
            get;
            private set;
        }

        public override DataKind DataKind => Column.DataKind;

        /// <summary>
        /// The null check lets unresolved columns count as plain columns instead of throwing.
        /// </summary>
        public bool HasParentColumn => Column != null && Column.HasParentColumn;

        public bool IsMultiColumnReferenceField => Column.ParentKey == "AdditionalColumns" && Column.TableName == "ReferenceListItem";

        public string Path => QueryBuilder.MakePath(Source.TablePath, ColumnKey);

        public override QueryBuilder QueryBuilder => Source.QueryBuilder;

        public Source Source
        {
            get;
            set;
        }

        public string SqlType => Column.SqlType;

        public Table Table => Source.Table;

        public string TableAlias => Source.TableAlias;

        public bool UsesRecursion => QueryBuilder.ColumnUsesRecursion(this);

        #region Overrides

        /// <summary>
        /// Two terms are equal when their Source values compare equal under == and their names
        /// match exactly. GetHashCode combines the same two values, which keeps hashing consistent
        /// with equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ColumnTerm term)
            {
                return term.Source == Source && term.ColumnName == ColumnName;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public override int GetHashCode() => Source.GetHashCode() ^ ColumnName.GetHashCode();

        /// <summary>
        /// A namespace is registered only for parent-column terms, and only when no XmlNamespace
        /// with prefix "NS" is already present. As a result, many such terms share one entry, and
        /// the first namespace added wins.
        /// </summary>
        protected internal override void GetWithItems(List<WithItem> withItems)
        {
            if (!HasParentColumn)
            {
                return;
            }

            if (withItems.OfType<XmlNamespace>().Any(i => i.Prefix == XmlNamespacePrefix))
            {
                return;
            }

            // A null or empty namespace adds nothing.
            if (Column.ParentColumn.XmlNamespace != null && Column.ParentColumn.XmlNamespace != string.Empty)
            {
                withItems.Add(new XmlNamespace(XmlNamespacePrefix, Column.ParentColumn.XmlNamespace));
            }
        }

        protected override SqlBuilder Write(SqlBuilder s)
        {
            // For XML-backed columns, the physical column written is the parent column, and
            // ColumnName becomes the element or attribute name inside the XML.
            string columnName = HasParentColumn ? Column.ParentColumn.ColumnName : ColumnName;

            if (HasParentColumn && !IsMultiColumnReferenceField)
            {
                s.AddRes("ColumnTermFormat", TableAlias, columnName);
                // Produces value('/NS:name[1]/NS:Value[1]', 'sqltype'), which reads the first
                // Value child of the first element named after the column.
                s.Add(".value").Add("('/{0}:{1}[1]/{0}:Value[1]','{2}')", XmlNamespacePrefix, ColumnName, SqlType);
            }
            else if (HasParentColumn && IsMultiColumnReferenceField)
            {
                // Single quotes are doubled for the SQL string literal, and double quotes are
                // doubled for the XPath attribute literal in double quotes.
                string escapedName = ColumnName?.Replace("'", "''").Replace("\"", "\"\"");

                // The exist() test guards the value() read, so only rows whose XML contains the
                // named column satisfy the predicate.
                s.Add(TableAlias + ".[AdditionalColumns].exist('/AdditionalData/Column[@name=\"" + escapedName + "\"]') = 1");
                s.Add(" AND ");
                s.AddRes("ColumnTermFormat", TableAlias, columnName);
                s.Add(".value").Add("('data((/AdditionalData/Column[@name=\"{0}\"]/Value)[1])','{1}')", escapedName, SqlType);
            }
            else
            {
                s.AddRes("ColumnTermFormat", TableAlias, columnName);
            }

            return s;
        }

        #endregion
    }
}
