using System;
using System.Collections.Generic;
using System.Linq;
using Velnozo.SQL.Elements.Clauses;
using Velnozo.SQL.Metadata;
using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// 联盟，一个在操作上和查询一样的项。
	/// 用于代表一个复合的查询SQL，一般情况下是多个SELECT语句使用UNION ALL操作符连接起来形成的集合。
	/// </summary>
	public class Union : Query
	{
		/// <summary>
		/// SELECT查询。
		/// </summary>
		readonly List<SelectQuery> mSelectQueries = new List<SelectQuery>();

		/// <summary>
		/// 初始化一个新实例。
		/// </summary>
		/// <param name="queryBuilder">查询生成器。</param>
		public Union(QueryBuilder queryBuilder)
			: base(queryBuilder)
		{
			// The WITH clause must be at index 0 because WithClause casts Clauses[0].
			Clauses = new Clause[]
			{
				new WithClause(this)
			};
		}

		/// <summary>
		/// 判断是否为布尔值。
		/// </summary>
		public override DataKind DataKind { get { return DataKind.None; } }

		/// <summary>
		/// 获取 是否为空。当操作集为空，或者Select子句为空，或者源集为空，都将返回为空，即true。
		/// </summary>
		public override bool IsEmpty { get { return SelectQueries.Count < 1; } }

		/// <summary>
		/// 获取 SELECT查询。
		/// </summary>
		public List<SelectQuery> SelectQueries { get { return mSelectQueries; } }

		/// <summary>
		/// 获取WITH子句。
		/// </summary>
		public WithClause WithClause { get { return (WithClause)Clauses[0]; } }

		/// <summary>
		/// 添加SELECT查询。
		/// </summary>
		/// <param name="selectQuery">SELECT查询。</param>
		public void Add(SelectQuery selectQuery)
		{
			SelectQueries.Add(selectQuery);
			// The change is raised with no clause, because the query list is not a clause.
			OnChange(null, Commands.Action.AddElement, selectQuery, "");
		}

		/// <summary>
		/// 得到列。
		/// </summary>
		/// <param name="columnPath">列的路径。</param>
		/// <param name="canJoin">
		/// true 表示可以附加源，false 表示不能附加新源。默认为true。
		/// <para>插入项的时候禁用此功能。</para>
		/// </param>
		/// <returns>返回一个列的项。</returns>
		public override ColumnTerm GetColumnTerm(string columnPath, bool canJoin)
		{
			// Lookup stops at the first member query that resolves the path. When canJoin is true,
			// that query may gain a new source.
			foreach (var _selectQuery in SelectQueries)
			{
				var _ct = _selectQuery.GetColumnTerm(columnPath, canJoin);
				if (_ct != null)
				{
					return _ct;
				}
			}
			return null;
		}

		/// <summary>
		/// 获取 Select子句。
		/// </summary>
		/// <returns>返回Select子句。</returns>
		protected override SelectClause GetSelectClause()
		{
			if (SelectQueries.Count <= 0)
			{
				return null;
			}
			// The first member query's SELECT list stands for the whole union, so later members
			// must match its columns.
			return SelectQueries[0].SelectClause;
		}

		/// <summary>
		/// 获取With列表。
		/// </summary>
		/// <param name="withItems">集合。</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			foreach (var selectQuery in SelectQueries)
			{
				selectQuery.GetWithItems(withItems);
			}
		}

		/// <summary>
		/// 只是为了保持SQL对称性而创建的WITH项集合。
		/// </summary>
		/// <param name="withItems">集合。</param>
		protected internal override void SetWithItems(List<WithItem> withItems)
		{
			// The collected items go into this union's own WITH clause, once, ahead of all
			// members.
			WithClause.SetWithItems(withItems);
		}

		/// <summary>
		/// 写入SQL。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// The WITH clause is written first, then the members, joined only by UNION ALL. An
			// empty union writes just the WITH clause.
			WithClause.WriteSQL(s);
			var _first = true;
			foreach (var selectQuery in SelectQueries)
			{
				if (_first)
				{
					_first = false;
				}
				else
				{
					s.Add("UNION ALL").Newline();
				}
				selectQuery.WriteSQL(s);
			}
			return s;
		}
	}
}
