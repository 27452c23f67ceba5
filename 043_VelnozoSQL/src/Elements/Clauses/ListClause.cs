using System.Collections.Generic;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// A clause holding a list of elements, written after its keyword and separated by commas.
	/// </summary>
	public abstract class ListClause : Clause
	{
		readonly string mKeyword;

		protected ListClause(Query query, string keyword)
			: base(query)
		{
			mKeyword = keyword;
			List = new ElementList(this);
		}

		public override bool IsEmpty { get { return List.Count == 0; } }

		public ElementList List { get; private set; }

		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			foreach (var element in List)
				element.GetWithItems(withItems);
		}

		protected override SqlBuilder Write(SqlBuilder s)
		{
			s.Add(mKeyword).Spc();
			for (int i = 0; i < List.Count; i++)
			{
				if (i > 0)
					s.Add(", ");
				List[i].WriteSQL(s);
			}
			return s;
		}
	}
}
