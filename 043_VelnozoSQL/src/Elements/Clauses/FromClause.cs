using System.Linq;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// The relations of a query: sources and joins of sources. A source that a join in the list
	/// already holds is not written again on its own.
	/// </summary>
	public class FromClause : ListClause
	{
		public FromClause(Query query)
			: base(query, "FROM")
		{ }

		public Relation this[int index]
		{
			get { return (Relation)List[index]; }
			set { List[index] = value; }
		}

		public int Count { get { return List.Count; } }

		public Source FindSource(string tablePath)
		{
			foreach (Relation relation in List)
			{
				var source = relation.FindSource(tablePath);
				if (source != null)
					return source;
			}
			return null;
		}

		protected override SqlBuilder Write(SqlBuilder s)
		{
			var relations = List.Cast<Relation>().Where(r => !(r is Source && List.Any(o => o is Join && ((Join)o).Contains((Source)r)))).ToList();
			s.Add("FROM ");
			for (int i = 0; i < relations.Count; i++)
			{
				if (i > 0)
					s.Add(", ");
				relations[i].WriteSQL(s);
			}
			return s;
		}
	}
}
