/*
 * Names the columns of a foreign key and the key of the table they reference.
 * Column.ReferenceTable uses TableKey to look that table up in the owning table's Owner.
 */
using System.Collections.Specialized;
using System.Text;

namespace Velnozo.SQL.Metadata
{
    public class ForeignKey
    {
        public ForeignKey()
            : this(string.Empty, new string[0])
        {
        }

        /// <summary>
        /// A null array leaves the collection empty rather than failing.
        /// </summary>
        public ForeignKey(string tableKey, params string[] columnNames)
        {
            this.TableKey = tableKey;
            this.ColumnNames = new StringCollection();

            if (columnNames != null)
            {
                this.ColumnNames.AddRange(columnNames);
            }
        }

        public StringCollection ColumnNames
        {
            get;
            set;
        }

        public string TableKey
        {
            get;
            set;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(40);
            int i = 0;

            builder.Append('(');

            foreach (string columnName in this.ColumnNames)
            {
                // A comma goes before every name except the first. For example, columns A and B
                // with TableKey Orders give "(A,B) -> Orders", and no columns give "() -> Orders".
                if (i++ > 0)
                {
                    builder.Append(',');
                }

                builder.Append(columnName);
            }

            return builder.AppendFormat(") -> {0}", this.TableKey).ToString();
        }
    }
}
