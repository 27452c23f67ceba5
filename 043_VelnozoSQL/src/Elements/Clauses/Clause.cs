using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// One clause of a query; it tells its query of every edit so the edit can be undone.
	/// </summary>
	public abstract class Clause : Element
	{
		protected Clause(Query query)
		{
			Query = query;
		}

		public virtual bool IsEmpty { get { return false; } }

		public Query Query { get; private set; }

		public override QueryBuilder QueryBuilder { get { return Query.QueryBuilder; } }

		protected internal void Changed(Action action, object data, string description)
		{
			Query.OnChange(this, action, data, description);
		}
	}
}
