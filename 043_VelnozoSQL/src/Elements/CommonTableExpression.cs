/*
 * Represents a named WITH item whose body is a Term, with a Table holding its name and optional
 * column list. Write emits the name, then the columns, then the body. GetWithItems passes
 * collection down to the body so nested WITH items are found.
 */
using System.Collections.Generic;
using Velnozo.SQL.Elements.Clauses;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Metadata;

namespace Velnozo.SQL.Elements
{
	public class CommonTableExpression : WithItem
	{
		protected CommonTableExpression() : base(false) { }

		//----------------------------------------

		public CommonTableExpression(bool isVirtual, Term term, string tableName, params string[] columnNames) : base(isVirtual)
		{
			Term = term;
			Table = new Table(tableName, columnNames);
		}

		//----------------------------------------

		public Term Term { get; protected set; }
		public Table Table { get; protected set; }

		//-----------------------------------------

		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			if (this.Term != null)
				this.Term.GetWithItems(withItems);
		}

		//-----------------------------------------

		protected override SqlBuilder Write(SqlBuilder s)
		{
			s.Add("{0} ", Table.TableName);

			// The column list is written only when at least one column was given, with the names
			// separated by commas.
			if (this.Table.Columns.Count > 0)
			{
				s.Begin();

				bool first = true;

				foreach (Column column in this.Table.Columns.Values)
				{
					if (first)
						first = false;
					else
						s.Add(", ");

					s.Add(column.ColumnName);
				}

				s.End().Newline();
			}

			if (this.Term != null)
				this.Term.WriteSQL(s.Add("AS ").Begin()).End();

			return s;
		}
	}
}
