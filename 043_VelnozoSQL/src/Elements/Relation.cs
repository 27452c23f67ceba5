using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 关系类。
	/// </summary>
	public abstract class Relation : Element
	{
		/// <summary>
		/// 获取 第一个连接的数据源。
		/// </summary>
		public abstract Source FirstSource { get; }

		/// <summary>
		/// 判断是否包含指定的源。
		/// </summary>
		/// <param name="source">源。</param>
		/// <returns>如果包含指定的源返回true，否则返回false。</returns>
		protected internal abstract bool Contains(Source source);

		/// <summary>
		/// 查找指定表路径的源。
		/// </summary>
		/// <param name="tablePath">表路径。</param>
		/// <returns>返回表源。</returns>
		protected internal abstract Source FindSource(string tablePath);

		/// <summary>
		/// 加入。
		/// </summary>
		/// <param name="leftTerm">左边的项。</param>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="rightTerm">右边的项。</param>
		/// <returns>返回一个两边带有关系的连接类。</returns>
		public Join Join(Term leftTerm, Relation rightRelation, Term rightTerm)
		{
			// The new join uses this relation as its left side, with the condition right = left.
			return new Join(this, leftTerm, rightRelation, rightTerm);
		}

		/// <summary>
		/// 加入。
		/// </summary>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="condition">条件。</param>
		/// <returns>返回一个两边带有关系的连接类。</returns>
		public Join Join(Relation rightRelation, Term condition)
		{
			// Without an explicit kind, this overload produces an inner join.
			return new Join(this, rightRelation, condition);
		}

		/// <summary>
		/// 加入。
		/// </summary>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="condition">条件。</param>
		/// <param name="joinKind">连接类型。</param>
		/// <returns>返回一个两边带有关系的连接类。</returns>
		public Join Join(Relation rightRelation, Term condition, JoinKind joinKind)
		{
			// The result wraps this relation; it does not change it. The caller has to keep the
			// returned join.
			return new Join(this, rightRelation, condition, joinKind);
		}
	}
}
