/*
 * Builds a common table expression from an expression's term list, where term 0 is the related
 * column and later terms are follow-up steps. Init creates a one-column "ID" table named by the
 * CTE alias, then sets Term to a UNION ALL whose members are a SELECT of each term from index 1
 * onward, followed by a SELECT of the referenced table's first primary key column joined where
 * ParentID equals the CTE's ID. SelectQuery then reads ID back from that table through a separate
 * builder.
 */
using System.Collections.Generic;
using System.Linq;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Metadata;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// Produces the recursive definition for a tree.
	/// </summary>
	public class Recursion : CommonTableExpression
	{
		/// <summary>
		/// Initializes a recursion.
		/// </summary>
		/// <remarks>
		/// Expression.Terms[i] 
		///		0:相关列
		///		1:后续操作
		/// </remarks>
		/// <param name="expression">SQL片段</param>
		public Recursion(Expression expression)
		{
			Terms = expression.Terms;
			// Terms must be set first, because Init reaches the query builder through ColumnTerm,
			// which reads Terms[0].
			Init();
		}

		/// <summary>
		/// 相关列
		/// </summary>
		public ColumnTerm ColumnTerm { get { return Terms[0] as ColumnTerm; } }

		private string mCteAlias = string.Empty;

		/// <summary>
		/// CTE的别名。
		/// </summary>
		public string CteAlias
		{
			get
			{
				// The alias is taken from the builder on first read, so assigning an empty string
				// makes the next read allocate a fresh one.
				if (mCteAlias == string.Empty)
				{
					mCteAlias = QueryBuilder.NewCteAlias;
				}
				return mCteAlias;
			}
			set
			{
				mCteAlias = value;
			}
		}

		/// <summary>
		/// 查询生成器。
		/// </summary>
		public override QueryBuilder QueryBuilder { get { return ColumnTerm.QueryBuilder; } }

		/// <summary>
		/// 表达式序列
		/// </summary>
		List<Term> Terms { get; set; }

		/// <summary>
		/// 获取表和查询。
		/// </summary>
		public SelectQuery SelectQuery
		{
			// Each read builds a new query and builder in which only the CTE table is registered.
			get
			{
				// select c.ID from cte c
				var _qb = new QueryBuilder();
				_qb.Tables.Add(Table.TableName, Table);
				var _sq = new SelectQuery(_qb);
				var _idPath = _qb.MakePath(Table.TableName, "ID");
				_sq.SelectPath(_idPath);
				return _sq;
			}
		}

		/// <summary>
		/// 获取with列表。
		/// </summary>
		/// <param name="withItems">集合</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
		}

		/// <summary>
		/// 初始化。
		/// </summary>
		private void Init()
		{
			var _alias = CteAlias;
			Table = new Table(_alias, new string[] { "ID" });
			var _columnTerm = ColumnTerm;
			// The second builder takes its Tables from the column's builder so that GetKey and
			// MakePath resolve the referenced table.
			var _qb2 = new QueryBuilder() { Tables = QueryBuilder.Tables };
			var _col = _columnTerm.Column;
			var _refTable = _col.ReferenceTable;
			var _tableKey = _qb2.Tables.GetKey(_refTable);
			var _count = Terms.Count;
			var _members = new Term[_count];
			var _sq = new SelectQuery(_qb2);
			var _cteSource = new Source(_qb2.Sources, Table, _alias);
			var _cteId = new ColumnTerm(_cteSource, "ID");
			var _parentId = _sq[_qb2.MakePath(_tableKey, "ParentID")];
			_sq.FromClause.List.Add(new Join(_cteId, _parentId));
			_sq.SelectPath(_qb2.MakePath(_tableKey, _refTable.PrimaryKey[0]));
			// The recursive member goes in the last slot; the loop below fills slots 0 to count-2.
			// For example, with two terms, slot 0 selects Terms[1] and slot 1 is this join.
			_members[_count - 1] = _sq;
			for (var _x = 1; _x < _count; _x++)
			{
				_sq = new SelectQuery(_qb2);
				_sq.Select(Terms[_x]);
				_members[_x - 1] = _sq;
			}
			// The Comment setter wraps the table key in a SQL block comment that is written before
			// the union.
			Term = new Expression(Operator.UnionAll, _members) { Comment = string.Format("{0} CTE", _tableKey) };
		}
	}
}
