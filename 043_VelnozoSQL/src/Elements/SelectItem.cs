using System;
using System.Collections.Generic;
using Velnozo.SQL.Elements.Clauses;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 选择项。
	/// </summary>
	public class SelectItem : Element
	{
		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="selectClause">Select子句。</param>
		/// <param name="term">项。</param>
		public SelectItem(SelectClause selectClause, Term term)
			: this(selectClause, term, string.Empty)
		{ }

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="selectClause">Select子句。</param>
		/// <param name="term">项。</param>
		/// <param name="columnAlias">列别名。</param>
		public SelectItem(SelectClause selectClause, Term term, string columnAlias)
		{
			SelectClause = selectClause;
			Term = term;
			ColumnAlias = columnAlias;
		}

		private string mColumnAlias = string.Empty;

		/// <summary>
		/// 查询项的列别名。
		/// </summary>
		public string ColumnAlias
		{
			get
			{
				// The alias is taken from the query builder the first time it is read, so reading
				// it in a different order changes the numbering.
				if (mColumnAlias == string.Empty)
				{
					mColumnAlias = QueryBuilder.NewColumnAlias;
				}
				return mColumnAlias;
			}
			set
			{
				mColumnAlias = value;
			}
		}

		/// <summary>
		/// 数据类型。
		/// </summary>
		public Type DataType
		{
			get
			{
				// A null term gives a null type instead of throwing.
				return Term == null ? null : Term.DataType;
			}
		}

		/// <summary>
		/// 查询。
		/// </summary>
		public Query Query { get { return SelectClause.Query; } }

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder { get { return Query.QueryBuilder; } }

		/// <summary>
		/// 获取 Select子句。
		/// </summary>
		public SelectClause SelectClause { get; private set; }

		/// <summary>
		/// 获取 项。
		/// </summary>
		public Term Term { get; private set; }

		/// <summary>
		/// 获取With项。
		/// </summary>
		/// <param name="withItems">with项的辅助集合。</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
			// A null term contributes no WITH items.
			if (Term != null)
			{
				Term.GetWithItems(withItems);
			}
		}

		/// <summary>
		/// 写入数据。
		/// </summary>
		/// <param name="s">SQL构建器。</param>
		/// <returns>SQL构建器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			if (Term != null)
			{
				Term.WriteSQL(s);
			}
			else
			{
				// A null term is written as a NULL literal, so the column still exists and takes
				// the alias.
				s.Add("NULL");
			}

			// Reading ColumnAlias here can allocate a new alias while the SQL is being written.
			return s.Spc().AddRes("SelectItemFormat", ColumnAlias);
		}
	}
}
