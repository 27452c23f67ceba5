using System;
using System.Collections.Generic;
using System.Linq;
using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Metadata;

namespace Velnozo.SQL
{
	/// <summary>
	/// Shared state of the queries built over one set of tables: the tables, the sources created,
	/// the aliases handed out, the undo stack, and the hooks a host can override. Column paths
	/// are table keys followed by a column key, joined by Separator, e.g. "Incident.Department.Name".
	/// </summary>
	public class QueryBuilder
	{
		int mTableAliases;
		int mColumnAliases;
		int mCteAliases;

		public QueryBuilder()
			: this('.')
		{ }

		public QueryBuilder(char separator)
		{
			Separator = separator;
			Tables = new TableDictionary();
			Sources = new SourceList(this);
			CommandStack = new CommandStack();
		}

		/// <summary>
		/// Raised for a column key a table lacks, so the host can add the column.
		/// </summary>
		public event Action<Table, string> ResolveTableColumn;

		public CommandStack CommandStack { get; private set; }

		public string NewColumnAlias { get { return "C" + ++mColumnAliases; } }

		public string NewCteAlias { get { return "CTE" + ++mCteAliases; } }

		public string NewTableAlias { get { return "T" + ++mTableAliases; } }

		public Dictionary<int, DateTimeRange> PeriodRanges { get; set; }

		/// <summary>
		/// The first query made with this builder; subqueries name it as their parent.
		/// </summary>
		public Query RootQuery { get; internal set; }

		public char Separator { get; private set; }

		public SourceList Sources { get; private set; }

		public TableDictionary Tables { get; set; }

		/// <summary>
		/// Adds a table under its own name as key.
		/// </summary>
		public Table AddTable(string tableName, params string[] columnNames)
		{
			return Tables.AddNewTable(tableName, tableName, columnNames);
		}

		public string MakePath(params string[] parts)
		{
			return string.Join(Separator.ToString(), parts);
		}

		public virtual bool ColumnUsesRecursion(ColumnTerm columnTerm)
		{
			var reference = columnTerm.Column.ReferenceTable;
			return reference != null && reference.IsHierarchical;
		}

		public virtual string GetCaption(ColumnTerm columnTerm)
		{
			return columnTerm.Column.Caption;
		}

		/// <summary>
		/// Within over anything but dates: the first term is in the set of the others (a list or
		/// a subquery).
		/// </summary>
		public virtual Term NormWithin(Expression expression)
		{
			var rest = expression.Terms.Skip(1).ToArray();
			Term set = rest.Length == 1 && (rest[0] is Query || rest[0] is Function) ? rest[0] : Function.List(rest);
			return new Expression(expression[0], Operator.In, set).Norm;
		}

		protected internal virtual void OnResolveTableColumn(Table table, string propertyName)
		{
			var handler = ResolveTableColumn;
			if (handler != null)
				handler(table, propertyName);
		}

		public virtual void WriteExpressionTerm(SqlBuilder s, Expression expression, Term term)
		{
			Expression.WriteTerm(s, term, expression);
		}
	}
}
