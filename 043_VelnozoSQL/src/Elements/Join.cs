using System;
using System.Collections.Generic;
using System.Linq;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 连接类。
	/// </summary>
	public class Join : Relation
	{
		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="leftColumn">左列。</param>
		/// <param name="rightColumn">右列。</param>
		public Join(ColumnTerm leftColumn, ColumnTerm rightColumn)
			: this(leftColumn.Source, leftColumn, rightColumn.Source, rightColumn)
		{
		}

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="leftRelation">左边的连接元。</param>
		/// <param name="leftTerm">左边的项。</param>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="rightTerm">右边的项。</param>
		public Join(Relation leftRelation, Term leftTerm, Relation rightRelation, Term rightTerm)
			: this(leftRelation, rightRelation, new Expression(rightTerm, Operator.Equal, leftTerm))
		{ }

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="leftRelation">左边的连接元。</param>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="condition">条件。</param>
		public Join(Relation leftRelation, Relation rightRelation, Term condition)
			: this(leftRelation, rightRelation, condition, JoinKind.Inner)
		{ }

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="leftRelation">左边的连接元。</param>
		/// <param name="rightRelation">右边的连接元。</param>
		/// <param name="condition">条件。</param>
		/// <param name="joinKind">连接类型。</param>
		public Join(Relation leftRelation, Relation rightRelation, Term condition, JoinKind joinKind)
		{
			LeftRelation = leftRelation;
			RightRelation = rightRelation;
			Condition = condition;
			JoinKind = joinKind;
		}

		/// <summary>
		/// 条件项。
		/// </summary>
		public Term Condition { get; private set; }

		/// <summary>
		/// 获取 第一个连接的数据源。
		/// </summary>
		public override Source FirstSource { get { return LeftRelation.FirstSource; } }

		/// <summary>
		/// 获取连接字符串。
		/// </summary>
		string JoinString
		{
			get
			{
				switch (JoinKind)
				{
					case JoinKind.Inner:
						return "INNER JOIN";
					case JoinKind.Left:
						return "LEFT OUTER JOIN";
					case JoinKind.Right:
						return "RIGHT OUTER JOIN";
					case JoinKind.Full:
						return "FULL OUTER JOIN";
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// 连接类型。
		/// </summary>
		public JoinKind JoinKind { get; private set; }

		/// <summary>
		/// 左连接元。
		/// </summary>
		public Relation LeftRelation { get; private set; }

		/// <summary>
		/// 右连接元。
		/// </summary>
		public Relation RightRelation { get; private set; }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder { get { return LeftRelation.QueryBuilder; } }

		/// <summary>
		/// 判断此级是否关系。
		/// </summary>
		/// <param name="joinKind">连接类型。</param>
		/// <returns>如果这是一个关系，返回true，否则返回false。</returns>
		private bool AssociatesWith(JoinKind joinKind)
		{
			// Only an inner join nested inside another inner join counts as associative, so it
			// needs no parentheses.
			return JoinKind == joinKind && joinKind == JoinKind.Inner;
		}

		/// <summary>
		/// 判断是否包含指定的源。
		/// </summary>
		/// <param name="source">源。</param>
		/// <returns>如果包含指定的源返回true，否则返回false。</returns>
		protected internal override bool Contains(Source source)
		{
			return LeftRelation.Contains(source) || RightRelation.Contains(source);
		}

		/// <summary>
		/// 查找指定表路径的源。
		/// </summary>
		/// <param name="tablePath">表路径。</param>
		/// <returns>返回表源。</returns>
		protected internal override Source FindSource(string tablePath)
		{
			return LeftRelation.FindSource(tablePath) ?? RightRelation.FindSource(tablePath);
		}

		/// <summary>
		/// 获取With项。
		/// </summary>
		/// <param name="withItems">with项的辅助集合。</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			// WITH items are gathered in left, condition, right order, which sets the order in
			// which the CTEs are listed.
			LeftRelation.GetWithItems(withItems);
			Condition.GetWithItems(withItems);
			RightRelation.GetWithItems(withItems);
		}

		/// <summary>
		/// 写入SQL。
		/// </summary>
		/// <param name="s">SQL构建器。</param>
		/// <returns>SQL构建器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			var _join = RightRelation as Join;
			// A nested right-hand join is parenthesised unless both joins are inner. The Begin/End
			// pair wraps the right relation's text.
			var _parenthesise = _join != null && !AssociatesWith(_join.JoinKind);
			// The output order is: left side, join keyword, right side, ON, condition.
			return Condition.WriteSQL(
				RightRelation.WriteSQL(
					LeftRelation.WriteSQL(s)
						.Spc()
						.AddRes(JoinString)
						.Spc()
						.Begin(_parenthesise)
						.Newline()
				).End(_parenthesise).Spc().AddRes("ON").Spc()
			);
		}
	}
}
