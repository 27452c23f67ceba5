using System.Collections.Generic;
using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// A condition after its keyword (WHERE); setting the condition records an undoable edit
	/// holding the condition it replaced.
	/// </summary>
	public class SearchClause : Clause
	{
		readonly string mKeyword;
		Term mCondition;

		public SearchClause(Query query, string keyword)
			: base(query)
		{
			mKeyword = keyword;
		}

		public Term Condition
		{
			get { return mCondition; }
			set
			{
				var oldCondition = mCondition;
				mCondition = value;
				Changed(Action.EditCondition, oldCondition, "Edit Condition");
			}
		}

		public override bool IsEmpty { get { return Condition == null; } }

		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			if (Condition != null)
				Condition.GetWithItems(withItems);
		}

		protected override SqlBuilder Write(SqlBuilder s)
		{
			return Condition.WriteSQL(s.Add(mKeyword).Spc());
		}
	}
}
