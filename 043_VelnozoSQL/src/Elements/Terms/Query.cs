using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements.Clauses;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// A query made of clauses; as a term it stands for a subquery. Every edit made through its
	/// clauses is recorded on the builder's command stack so that it can be undone.
	/// </summary>
	public abstract class Query : Term
	{
		readonly QueryBuilder mQueryBuilder;

		protected Query(QueryBuilder queryBuilder)
			: this(queryBuilder, null)
		{ }

		protected Query(QueryBuilder queryBuilder, Query parentQuery)
		{
			mQueryBuilder = queryBuilder;
			ParentQuery = parentQuery;
			if (queryBuilder.RootQuery == null)
				queryBuilder.RootQuery = this;
		}

		/// <summary>
		/// The column at the given path; sources along the path are joined as needed.
		/// </summary>
		public ColumnTerm this[string columnPath] { get { return GetColumnTerm(columnPath, true); } }

		protected Clause[] Clauses { get; set; }

		public abstract bool IsEmpty { get; }

		public Query ParentQuery { get; private set; }

		public override QueryBuilder QueryBuilder { get { return mQueryBuilder; } }

		public SelectClause SelectClause { get { return GetSelectClause(); } }

		public abstract ColumnTerm GetColumnTerm(string columnPath, bool canJoin);

		/// <summary>
		/// Runs the query's SQL text on the connection.
		/// </summary>
		public DataTable GetDataTable(SqlConnection sqlConnection)
		{
			var dataTable = new DataTable();
			using (var adapter = new SqlDataAdapter(ToSQL(), sqlConnection))
				adapter.Fill(dataTable);
			return dataTable;
		}

		protected abstract SelectClause GetSelectClause();

		protected internal void OnChange(Clause clause, Action action, object data, string description)
		{
			QueryBuilder.CommandStack.Add(new QueryCommand(this, clause, action, data, description));
		}

		protected internal abstract void SetWithItems(List<WithItem> withItems);
	}
}
