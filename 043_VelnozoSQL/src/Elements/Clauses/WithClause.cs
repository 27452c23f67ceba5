using System.Collections.Generic;
using System.Linq;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements.Clauses
{
	/// <summary>
	/// WITH XMLNAMESPACES (...) and the common table expressions a query needs, written before
	/// it on their own lines.
	/// </summary>
	public class WithClause : Clause
	{
		readonly List<WithItem> mWithItems = new List<WithItem>();

		public WithClause(Query query)
			: base(query)
		{ }

		public override bool IsEmpty { get { return mWithItems.Count == 0; } }

		public void SetWithItems(List<WithItem> withItems)
		{
			mWithItems.Clear();
			mWithItems.AddRange(withItems);
		}

		protected override SqlBuilder Write(SqlBuilder s)
		{
			if (IsEmpty)
				return s;
			// All namespaces are written first as one group, wherever they sit in the list,
			// because SQL Server requires XMLNAMESPACES to come first.
			var namespaces = mWithItems.OfType<XmlNamespace>().ToList();
			s.Add("WITH ");
			if (namespaces.Count > 0)
			{
				s.Add("XMLNAMESPACES ").Begin();
				for (int i = 0; i < namespaces.Count; i++)
					namespaces[i].WriteSQL(i > 0 ? s.Add(", ") : s);
				s.End();
			}
			// When namespaces were written, the first common table expression also needs a leading
			// comma.
			var first = namespaces.Count == 0;
			foreach (var item in mWithItems.Where(i => !(i is XmlNamespace)))
			{
				if (!first)
					s.Add(",").Newline();
				first = false;
				item.WriteSQL(s);
			}
			// The trailing newline starts the query itself on a fresh line.
			return s.Newline();
		}
	}
}
