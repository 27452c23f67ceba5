using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// 通配符项。
	/// </summary>
	public class StarTerm : Term
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		internal StarTerm()
		{ }

		/// <summary>
		/// 判断是否为布尔值。
		/// </summary>
		public override DataKind DataKind { get { return DataKind.None; } }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder
		{
			get
			{
				// A star carries no builder, so callers must be ready for null.
				return null;
			}
		}

		/// <summary>
		/// 写入SQL。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// A bare star is written with no table qualifier.
			return s.Add('*');
		}
	}
}
