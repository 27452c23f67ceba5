using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// ORDER BY is the keyword passed to ListClause, which writes the listed terms.
	/// </summary>
	public class OrderByClause : ListClause
	{
		public OrderByClause(Query query)
			: base(query, "ORDER BY")
		{ }
	}
}
