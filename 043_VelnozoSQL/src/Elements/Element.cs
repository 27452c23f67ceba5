using System;
using System.Collections.Generic;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 所有SQL元素的抽象基类。
	/// </summary>
	public abstract class Element
	{
		/// <summary>
		/// 评论。
		/// </summary>
		string mComment;

		/// <summary>
		/// 查询生成器。。
		/// </summary>
		public abstract QueryBuilder QueryBuilder { get; }

		/// <summary>
		/// 写。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected abstract SqlBuilder Write(SqlBuilder s);

		/// <summary>
		/// 设置评论。
		/// </summary>
		public string Comment
		{
			get
			{
				return mComment;
			}
			set
			{
				mComment = string.Format(" /* {0} */ ", value.Replace("*/", "* /"));
			}
		}

		/// <summary>
		/// 说什么。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected virtual SqlBuilder DoSay(SqlBuilder s)
		{
			return Write(s);
		}

		/// <summary>
		/// 获取With项。
		/// </summary>
		/// <param name="withItems">with项的辅助集合。</param>
		protected internal virtual void GetWithItems(List<WithItem> withItems)
		{
		}

		/// <summary>
		/// 运行。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		public SqlBuilder Say(SqlBuilder s)
		{
			// The comment, if any, is written before the element's own text.
			return DoSay(s.Add(Comment ?? string.Empty));
		}

		/// <summary>
		/// 转为SQL字符串。
		/// </summary>
		/// <returns>返回SQL字符串。</returns>
		public string ToSQL()
		{
			return ToSQL(Environment.NewLine, ' ', 2);
		}

		/// <summary>
		/// 转为SQL字符串。
		/// </summary>
		/// <param name="newline">换行符。</param>
		/// <param name="tabChar">Tab字符。</param>
		/// <param name="tabCount">Tab计数。</param>
		/// <returns>返回SQL字符串。</returns>
		public string ToSQL(string newline, char tabChar, int tabCount)
		{
			// ToSQL goes through Build, while ToString(newline, ...) goes through Say, so the two
			// overloads may produce different output.
			return new SqlBuilder(newline, tabChar, tabCount).Build(this).ToString();
		}

		/// <summary>
		/// 转为SQL字符串。
		/// </summary>
		/// <returns>返回SQL字符串。</returns>
		public override string ToString()
		{
			// This uses the same defaults as ToSQL(): the platform newline and two spaces per
			// indent.
			return ToSQL(Environment.NewLine, ' ', 2);
		}

		/// <summary>
		/// 转为SQL字符串。
		/// </summary>
		/// <param name="newline">换行符。</param>
		/// <param name="tabChar">Tab字符。</param>
		/// <param name="tabCount">Tab计数。</param>
		/// <returns>返回SQL字符串。</returns>
		public string ToString(string newline, char tabChar, int tabCount)
		{
			return new SqlBuilder(newline, tabChar, tabCount).Say(this).ToString();
		}

		/// <summary>
		/// 写SQL。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		public SqlBuilder WriteSQL(SqlBuilder s)
		{
			// WriteSQL skips DoSay, so overrides of DoSay do not take effect when an element is
			// written as part of another.
			return Write(s.Add(Comment ?? string.Empty));
		}
	}
}
