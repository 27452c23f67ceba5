using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// Group By项。
	/// </summary>
	public class GroupByItem : Element
	{
		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="term">项。</param>
		public GroupByItem(Term term)
		{
			Term = term;
		}

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder { get { return Term.QueryBuilder; } }

		/// <summary>
		/// 项。
		/// </summary>
		public Term Term { get; set; }

		/// <summary>
		/// 写。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// Only the term is written. Grouping items carry no suffix of their own.
			return Term.WriteSQL(s);
		}
	}
}
