using System.Linq;
using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// 操作符公式类。
	/// </summary>
	public class Formula : ParamsTerm
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <param name="format">格式。</param>
		/// <param name="parameters">参数集合。</param>
		public Formula(string format, params object[] parameters)
			: base(format, parameters)
		{ }

		/// <summary>
		/// 判断是否为布尔值。
		/// </summary>
		public override DataKind DataKind { get { return DataKind.None; } }

		/// <summary>
		/// 公式。
		/// </summary>
		public string Format { get { return Template; } }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder
		{
			get
			{
				// The first parameter that is an element and has a builder wins. If there is none,
				// this returns null. Null parameters are skipped.
				foreach (var _param in Parameters)
				{
					var _element = _param as Element;
					if (_element != null)
					{
						var _queryBuilder = _element.QueryBuilder;
						if (_queryBuilder != null)
						{
							return _queryBuilder;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// 将公式写入SQL。
		/// </summary>
		/// <param name="s">SQL构建器。</param>
		/// <returns>SQL构建器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// Element parameters are rendered on their own, with default formatting, and never
			// through s. A null non-element parameter throws.
			return s.Add(Format, Parameters.Select(p => p is Element ? ((Element)p).ToSQL() : p.ToString()).ToArray());
		}
	}
}
