using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	public class SelectClause : ListClause
	{
		public SelectClause(Query query)
			: base(query, "SELECT")
		{ }

		public SelectItem Add(Term term)
		{
			return AddAs(term, string.Empty);
		}

		/// <summary>
		/// An empty alias is replaced by a new one from the query builder when it is first read.
		/// </summary>
		public SelectItem AddAs(Term term, string columnAlias)
		{
			var item = new SelectItem(this, term, columnAlias);
			List.Add(item);
			return item;
		}
	}
}
