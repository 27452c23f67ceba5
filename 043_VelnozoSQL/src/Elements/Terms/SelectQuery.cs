using System.Collections.Generic;
using System.Linq;
using OblaVo.Utilities;
using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements.Clauses;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// A SELECT statement: WITH, SELECT, FROM, WHERE, GROUP BY and ORDER BY clauses, written in that
	/// order, each empty one left out.
	/// </summary>
	public class SelectQuery : Query
	{
		public SelectQuery(QueryBuilder queryBuilder)
			: this(queryBuilder, null)
		{ }

		public SelectQuery(Query parentQuery)
			: this(parentQuery.QueryBuilder, parentQuery)
		{ }

		public SelectQuery(QueryBuilder queryBuilder, Query parentQuery)
			: base(queryBuilder, parentQuery)
		{
			Clauses = new Clause[]
			{
				new WithClause(this),
				new SelectClause(this),
				new FromClause(this),
				new SearchClause(this, "WHERE"),
				new GroupByClause(this),
				new OrderByClause(this)
			};
		}

		/// <summary>
		/// A subquery stands for the value of its first column.
		/// </summary>
		public override DataKind DataKind
		{
			get { return SelectClause.IsEmpty ? DataKind.None : ((SelectItem)SelectClause.List[0]).Term.DataKind; }
		}

		public FromClause FromClause { get { return (FromClause)Clauses[2]; } }

		public GroupByClause GroupByClause { get { return (GroupByClause)Clauses[4]; } }

		public override bool IsEmpty { get { return SelectClause.IsEmpty; } }

		public OrderByClause OrderByClause { get { return (OrderByClause)Clauses[5]; } }

		public Term Where
		{
			get { return WhereClause.Condition; }
			set { WhereClause.Condition = value; }
		}

		public SearchClause WhereClause { get { return (SearchClause)Clauses[3]; } }

		public WithClause WithClause { get { return (WithClause)Clauses[0]; } }

		/// <summary>
		/// Splits the path into a table path and a column key. The first table of a path is a
		/// source of the FROM clause; each further table is joined to the one before it through
		/// a foreign key of either table. Null when the path is unknown and canJoin is false.
		/// </summary>
		public override ColumnTerm GetColumnTerm(string columnPath, bool canJoin)
		{
			var i = columnPath.LastIndexOf(QueryBuilder.Separator);
			var source = i < 0 ? null : GetSource(columnPath.Substring(0, i), canJoin);
			return source == null ? null : source[columnPath.Substring(i + 1)];
		}

		public void GroupBy(params Term[] terms)
		{
			foreach (var term in terms)
				GroupByClause.List.Add(new GroupByItem(term));
		}

		public void OrderBy(params Term[] terms)
		{
			foreach (var term in terms)
				OrderByClause.List.Add(new OrderByItem(term));
		}

		public void Select(Term term)
		{
			SelectClause.Add(term);
		}

		public void SelectAs(Term term, string columnAlias)
		{
			SelectClause.AddAs(term, columnAlias);
		}

		public void SelectPath(string columnPath)
		{
			Select(this[columnPath]);
		}

		protected override SelectClause GetSelectClause()
		{
			return (SelectClause)Clauses[1];
		}

		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			foreach (var clause in Clauses.Skip(1))
				clause.GetWithItems(withItems);
		}

		protected internal override void SetWithItems(List<WithItem> withItems)
		{
			WithClause.SetWithItems(withItems);
		}

		protected override SqlBuilder Write(SqlBuilder s)
		{
			foreach (var clause in Clauses)
				if (!clause.IsEmpty)
					clause.WriteSQL(s).Newline();
			return s;
		}

		private Source GetSource(string tablePath, bool canJoin)
		{
			var source = FromClause.FindSource(tablePath);
			if (source != null || !canJoin)
				return source;

			var i = tablePath.LastIndexOf(QueryBuilder.Separator);
			if (i < 0)
			{
				source = QueryBuilder.Sources.Add(QueryBuilder.Tables[tablePath], tablePath);
				FromClause.List.Add(source);
				return source;
			}

			var parent = GetSource(tablePath.Substring(0, i), true);
			source = QueryBuilder.Sources.Add(QueryBuilder.Tables[tablePath.Substring(i + 1)], tablePath);
			var condition = JoinCondition(parent, source);
			for (var n = 0; n < FromClause.Count; n++)
			{
				if (FromClause[n].Contains(parent))
				{
					var join = FromClause[n].Join(source, condition);
					FromClause[n] = join;
					FromClause.Changed(Action.AddJoin, join, "Add Join");
					break;
				}
			}
			return source;
		}

		/// <summary>
		/// Matches the foreign key columns of one table with the primary key columns of the other,
		/// e.g. child.ParentRef = parent.ID; several key columns are joined with AND.
		/// </summary>
		private static Term JoinCondition(Source parent, Source child)
		{
			Source keySource = parent, primarySource = child;
			var key = parent.Table.FindKey(child.Table);
			if (key == null)
			{
				keySource = child;
				primarySource = parent;
				key = child.Table.FindKey(parent.Table);
			}
			if (key == null)
				throw new KeyNotFoundException(string.Format("No foreign key joins {0} and {1}.", parent.TablePath, child.TablePath));

			Term condition = null;
			for (var i = 0; i < key.ColumnNames.Count; i++)
			{
				Term keyTerm = new ColumnTerm(keySource, key.ColumnNames[i]);
				Term primaryTerm = new ColumnTerm(primarySource, primarySource.Table.PrimaryKey[i]);
				// The joined table's column is written first.
				var equal = keySource == child ? new Expression(keyTerm, Operator.Equal, primaryTerm) : new Expression(primaryTerm, Operator.Equal, keyTerm);
				condition = condition == null ? equal : condition & equal;
			}
			return condition;
		}
	}
}
