using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// Order By项。
	/// </summary>
	public class OrderByItem : Element
	{
		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="term">项。</param>
		public OrderByItem(Term term)
			: this(term, Order.ASC)
		{ }

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="term">项。</param>
		/// <param name="order">顺序。</param>
		public OrderByItem(Term term, Order order)
		{
			Term = term;
			// The single-argument constructor defaults to ascending order.
			Order = order;
		}

		/// <summary>
		/// 顺序。
		/// </summary>
		public Order Order { get; set; }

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
			// The Order enum name is written as it stands, so the enum members must be valid SQL
			// keywords.
			return Term.WriteSQL(s).Add(" {0}", Order);
		}
	}
}
