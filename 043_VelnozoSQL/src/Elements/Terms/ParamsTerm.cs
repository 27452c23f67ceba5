/*
 * Base for terms built from a template and a variable list of parameter objects. Elements among
 * the parameters supply the query builder and WITH items; other objects are skipped by both
 * members.
 */
using System.Collections.Generic;
using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// 参数项基类，当方法的参数数量不固定时，定义自定义功能使用这个项来控制参数数量。
	/// </summary>
	public abstract class ParamsTerm : Term
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <param name="template">参数模板。</param>
		/// <param name="parameters">参数集合。</param>
		protected ParamsTerm(string template, params object[] parameters)
		{
			Template = template;
			Parameters = parameters;
		}

		/// <summary>
		/// 获取/设置参数集合。
		/// </summary>
		public object[] Parameters { get; set; }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder
		{
			get
			{
				// Returns the builder of the first Element parameter whose builder is not null, or
				// null if there is none.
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
		/// 参数模板。
		/// </summary>
		protected string Template { get; private set; }

		/// <summary>
		/// 获取with列表。
		/// </summary>
		/// <param name="withItems">集合。</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			// Non-Element parameters become null here and are skipped.
			foreach (var _param in Parameters)
			{
				(_param as Element)?.GetWithItems(withItems);
			}
		}
	}
}
