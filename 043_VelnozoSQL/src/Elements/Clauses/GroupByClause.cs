using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// GROUP BY is the keyword passed to ListClause, which writes the listed terms.
	/// </summary>
	public class GroupByClause : ListClause
	{
		public GroupByClause(Query query)
			: base(query, "GROUP BY")
		{ }
	}
}
