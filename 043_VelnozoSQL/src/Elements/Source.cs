using System;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Metadata;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 表示一个源。
	/// </summary>
	public class Source : Relation
	{
		private string mTableAlias = string.Empty;

		/// <summary>
		/// 初始化一个新实例。
		/// </summary>
		/// <param name="sourceList">源列表。</param>
		/// <param name="table">表。</param>
		/// <param name="tablePath">表路径。</param>
		public Source(SourceList sourceList, Table table, string tablePath)
		{
			SourceList = sourceList;
			Table = table;
			TablePath = tablePath;
		}

		/// <summary>
		/// 返回数据列，为使用者提供的列的名称。
		/// </summary>
		/// <param name="propertyName">列属性。</param>
		/// <returns>返回列的数据项。</returns>
		public ColumnTerm this[string propertyName]
		{
			get
			{
				// Unknown columns are handed to the builder's resolve hook first. The indexer
				// below still throws if the hook does not add the column.
				if (!Table.Columns.ContainsKey(propertyName))
				{
					QueryBuilder.OnResolveTableColumn(Table, propertyName);
				}
				// The name is mapped from the property name to the actual column name.
				return new ColumnTerm(this, Table[propertyName].ColumnName);
			}
		}

		/// <summary>
		/// 获取 第一个连接的数据源。
		/// </summary>
		public override Source FirstSource { get { return this; } }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder { get { return SourceList.QueryBuilder; } }

		/// <summary>
		/// 源列表。
		/// </summary>
		public SourceList SourceList { get; private set; }

		/// <summary>
		/// 源标记。
		/// </summary>
		public string SourceTag { get; set; }

		/// <summary>
		/// 数据表。
		/// </summary>
		public Table Table { get; private set; }

		/// <summary>
		/// 表别名。如果不指定则查询生成器自动分配别名。
		/// </summary>
		public string TableAlias
		{
			get
			{
				if (mTableAlias == string.Empty)
				{
					// The alias is assigned lazily, so the first source whose alias is read gets
					// the first number.
					mTableAlias = QueryBuilder.NewTableAlias;
				}
				return mTableAlias;
			}
			set
			{
				mTableAlias = value;
			}
		}

		/// <summary>
		/// 获取 表名。
		/// </summary>
		public string TableName { get { return Table.TableName; } }

		/// <summary>
		/// 获取 表路径。
		/// </summary>
		public string TablePath { get; private set; }

		/// <summary>
		/// 判断是否包含指定的源。
		/// </summary>
		/// <param name="source">源。</param>
		/// <returns>如果包含指定的源返回true，否则返回false。</returns>
		protected internal override bool Contains(Source source)
		{
			// This compares references, so two sources over the same table remain distinct.
			return this == source;
		}

		/// <summary>
		/// 查找指定表路径的源。
		/// </summary>
		/// <param name="tablePath">表路径。</param>
		/// <returns>返回表源。</returns>
		protected internal override Source FindSource(string tablePath)
		{
			// Only an exact match on the path counts, and the comparison is case-sensitive.
			return TablePath == tablePath ? this : null;
		}

		/// <summary>
		/// 写入数据源。
		/// </summary>
		/// <param name="s">SQL构建器。</param>
		/// <returns>SQL构建器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// A dotted name like a.b is written as [a].[b], one bracket pair per part. Brackets
			// already in the name are not escaped.
			return s.Add("[{0}] {1}", TableName.Replace(".", "].["), TableAlias);
		}
	}
}
