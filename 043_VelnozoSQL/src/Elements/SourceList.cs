using System.Collections.Generic;
using Velnozo.SQL.Metadata;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 源列表。
	/// </summary>
	public class SourceList : List<Source>
	{
		/// <summary>
		/// 初始化一个新实例。
		/// </summary>
		/// <param name="queryBuilder">查询生成器。</param>
		public SourceList(QueryBuilder queryBuilder)
		{
			QueryBuilder = queryBuilder;
		}

		/// <summary>
		/// 查询生成器。
		/// </summary>
		protected internal QueryBuilder QueryBuilder { get; private set; }

		/// <summary>
		/// 添加一个源。
		/// </summary>
		/// <param name="table">表。</param>
		/// <param name="tablePath">表路径。</param>
		/// <returns>返回新创建的源。</returns>
		public Source Add(Table table, string tablePath)
		{
			// The new source is tied to this list, so it resolves aliases through the list's query
			// builder.
			var _source = new Source(this, table, tablePath);
			base.Add(_source);
			return _source;
		}
	}
}
