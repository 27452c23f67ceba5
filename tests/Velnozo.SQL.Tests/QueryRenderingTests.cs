using System;
using System.Collections.Generic;
using OblaVo.Utilities;
using Velnozo.SQL;
using Velnozo.SQL.Elements;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Metadata;
using Xunit;

namespace Velnozo.SQL.Tests
{
	public class QueryRenderingTests
	{
		static string Sql(Element element)
		{
			return element.ToSQL("\n", ' ', 2);
		}

		/// <summary>
		/// Incident (ID, Title, Raised, Flags, Status, DeptID -> Dept), Dept (ID, Name, ParentID).
		/// </summary>
		static QueryBuilder IncidentBuilder()
		{
			var qb = new QueryBuilder();
			var incident = qb.AddTable("Incident", "ID", "Title", "Raised", "Flags", "Status", "DeptID");
			incident.AddPrimaryKey("ID");
			incident["Title"].SqlType = "nvarchar";
			incident["Raised"].SqlType = "datetime";
			incident["Flags"].SqlType = "int";
			incident["Status"].DataKind = DataKind.SysCode;
			qb.AddTable("Dept", "ID", "Name", "ParentID").AddPrimaryKey("ID");
			incident.AddForeignKey("Dept", "DeptID");
			return qb;
		}

		static string Where(Func<SelectQuery, Term> condition)
		{
			var q = new SelectQuery(IncidentBuilder());
			return Sql(condition(q));
		}

		[Fact]
		public void PathQuery_JoinsThroughForeignKeys_AndRendersEveryClause()
		{
			// The catalog query of MetadataBase.QueryForeignKeys, with a condition added.
			var qb = new QueryBuilder('/');
			qb.AddTable("sys.foreign_keys", "name", "object_id", "parent_object_id").AddPrimaryKey("object_id");
			qb.AddTable("sys.foreign_key_columns", "constraint_object_id", "parent_object_id", "parent_column_id")
				.AddForeignKey("sys.foreign_keys", "constraint_object_id");
			var q = new SelectQuery(qb);
			Term tableName = Function.ObjectName(q["sys.foreign_keys/parent_object_id"]);
			Term columnName = Function.ColName(q["sys.foreign_keys/sys.foreign_key_columns/parent_object_id"], q["sys.foreign_keys/sys.foreign_key_columns/parent_column_id"]);
			q.SelectAs(q["sys.foreign_keys/name"], "Foreign Key");
			q.SelectAs(tableName, "Table Name");
			q.SelectAs(columnName, "Column Name");
			q.Where = new Expression(q["sys.foreign_keys/name"], Operator.Like, "FK%") & (q["sys.foreign_keys/object_id"] > 5 | q["sys.foreign_keys/object_id"] < 2);
			q.OrderBy(tableName, columnName);

			Assert.Equal(
				"SELECT T1.[name] AS [Foreign Key], OBJECT_NAME(T1.[parent_object_id]) AS [Table Name], COL_NAME(T2.[parent_object_id], T2.[parent_column_id]) AS [Column Name]\n" +
				"FROM [sys].[foreign_keys] T1 INNER JOIN\n" +
				"[sys].[foreign_key_columns] T2 ON T2.[constraint_object_id] = T1.[object_id]\n" +
				"WHERE (T1.[name] LIKE 'FK%') AND (T1.[object_id] > 5 OR T1.[object_id] < 2)\n" +
				"ORDER BY OBJECT_NAME(T1.[parent_object_id]) ASC, COL_NAME(T2.[parent_object_id], T2.[parent_column_id]) ASC",
				Sql(q));
		}

		class Metadata : MetadataBase
		{
			public Union ReferenceCheck(string entity, params int[] ids) { return GetUnionRefCheck(entity, ids); }
		}

		[Fact]
		public void ReferenceCheck_CountsReferencesPerTable_InOneUnion()
		{
			var md = new Metadata();
			md.Tables.AddNewTable("Dept", "Dept", "ID", "Name").AddPrimaryKey("ID");
			md.Tables.AddNewTable("Incident", "Incident", "ID", "DeptID").AddForeignKey("Dept", "DeptID");
			md.Tables.AddNewTable("Audit", "Audit", "ID", "Depts").AddForeignKey("Dept", "Depts");
			md.Tables["Incident"]["DeptID"].DataKind = DataKind.Int;
			md.Tables["Audit"]["Depts"].DataKind = DataKind.Text;
			md.Tables["Audit"].AddNewColumn("Extra", "xml", true, 0, 0, 0).XmlNamespace = "urn:audit";

			Assert.Equal(
				"WITH XMLNAMESPACES ('urn:audit' AS NS)\n" +
				"SELECT 'Audit' AS [Entity], COUNT(*) AS [ReferenceCount]\n" +
				"FROM [Audit] T1\n" +
				"WHERE (',' + T1.[Depts] + ',' LIKE '%,' + '3' + ',%') OR (',' + T1.[Depts] + ',' LIKE '%,' + '9' + ',%')\n" +
				"UNION ALL\n" +
				"SELECT 'Incident' AS [Entity], COUNT(*) AS [ReferenceCount]\n" +
				"FROM [Incident] T2\n" +
				"WHERE (T2.[DeptID] IN (3, 9))",
				Sql(md.ReferenceCheck("Dept", 3, 9)));
			Assert.Null(md.ReferenceCheck("Dept"));
		}

		[Fact]
		public void UndoAndRedo_RevertAndReapplyQueryEdits()
		{
			var q = new SelectQuery(IncidentBuilder());
			q.SelectPath("Incident.Title");
			q.Where = q["Incident.Dept.Name"] > "M";
			var before = Sql(q);
			q.Where = q["Incident.Flags"] > 1;
			q.OrderBy(q["Incident.Title"]);
			var after = Sql(q);

			q.QueryBuilder.CommandStack.Undo();
			q.QueryBuilder.CommandStack.Undo();
			Assert.Equal(before, Sql(q));
			q.QueryBuilder.CommandStack.Redo();
			q.QueryBuilder.CommandStack.Redo();
			Assert.Equal(after, Sql(q));
			Assert.False(q.QueryBuilder.CommandStack.CanRedo);
		}

		[Fact]
		public void WithinHierarchicalLookup_WalksTheTreeInARecursiveCte()
		{
			var q = new SelectQuery(IncidentBuilder());
			q.SelectPath("Incident.Title");
			q.Where = new Expression(q["Incident.DeptID"], Operator.Within, 7);

			Assert.Equal(
				"WITH CTE1 (ID)\n" +
				"AS ( /* Dept CTE */ (SELECT 7 AS [C1]) UNION ALL\n" +
				"  (SELECT T1.[ID] AS [C2]\n" +
				"    FROM [CTE1] T2 INNER JOIN\n" +
				"    [Dept] T1 ON T1.[ParentID] = T2.[ID]))\n" +
				"SELECT T1.[Title] AS [C1]\n" +
				"FROM [Incident] T1\n" +
				"WHERE T1.[DeptID] IN (SELECT T1.[ID] AS [C1]\n" +
				"  FROM [CTE1] T1)",
				Sql(q));
		}

		[Fact]
		public void Conditions_AreRewrittenIntoPlainSql()
		{
			// A date without time means the whole day.
			Assert.Equal("T1.[Raised] >= '20240305' AND T1.[Raised] < '20240306'",
				Where(q => new Expression(q["Incident.Raised"], Operator.Equal, new DateTime(2024, 3, 5))));
			Assert.Equal("T1.[Raised] > '20240305 10:30:00'",
				Where(q => q["Incident.Raised"] > new DateTime(2024, 3, 5, 10, 30, 0)));
			// A calendar period from the database, here period 5 (the first quarter).
			Assert.Equal("T1.[Raised] >= '20240101' AND T1.[Raised] < '20240401'", Where(q =>
			{
				q.QueryBuilder.PeriodRanges = new Dictionary<int, DateTimeRange> { { 5, new DateTimeRange(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)) } };
				return new Expression(q["Incident.Raised"], Operator.Equal, new Constant(new Period(Period.ThisEra, 5)));
			}));
			Assert.Equal("T1.[Flags] IN (1, 2)", Where(q => new Expression(q["Incident.Flags"], Operator.Within, 1, 2)));
			// An enum constant is written as its number, whatever its underlying type.
			Assert.Equal("T1.[Flags] = 3", Where(q => Eq(q["Incident.Flags"], new Constant(Level.High))));
			// Keywords: every word or quoted phrase must occur.
			Assert.Equal("(T1.[Status] LIKE '%fire%') AND (T1.[Status] LIKE '%gas leak%')",
				Where(q => new Expression(q["Incident.Status"], Operator.Containing, "fire \"gas leak\"")));
			// An int column contains flag bits.
			Assert.Equal("T1.[Flags] & 4 = 4", Where(q => new Expression(q["Incident.Flags"], Operator.Containing, 4)));
			Assert.Equal("T1.[Title] LIKE 'O''Brien' + '%'", Where(q => new Expression(q["Incident.Title"], Operator.StartingWith, "O'Brien")));
			Assert.Equal("T1.[Title] IS NULL", Where(q => new Expression(q["Incident.Title"], Operator.Empty)));
			Assert.Equal("T1.[Flags] NOT IN (1, 2)", Where(q => !new Expression(q["Incident.Flags"], Operator.In, Function.List(new[] { 1, 2 }))));
			Assert.Equal("NOT CONTAINS(T1.[Title], 'fire')", Where(q => !Function.Contains(q["Incident.Title"], "fire")));
			Assert.Equal("T1.[Flags] NOT BETWEEN 1 AND 9", Where(q => !new Expression(q["Incident.Flags"], Operator.Between, 1, 9)));
		}

		[Fact]
		public void NullConstant_IsWrittenAsNull()
		{
			Assert.Equal("T1.[Flags] + NULL", Where(q => new Sum(q["Incident.Flags"], new Constant(null))));
		}

		[Fact]
		public void DateBetweenADayAndAPeriod_RunsToThePeriodsEnd()
		{
			Assert.Equal("T1.[Raised] >= '20230101' AND T1.[Raised] < '20240401'", Where(q =>
			{
				q.QueryBuilder.PeriodRanges = new Dictionary<int, DateTimeRange> { { 5, new DateTimeRange(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)) } };
				return new Expression(q["Incident.Raised"], Operator.Between, new DateTime(2023, 1, 1), new Constant(new Period(Period.ThisEra, 5)));
			}));
		}

		[Fact]
		public void DateUpToADayOrAPeriod_RunsToTheEndOfIt()
		{
			Assert.Equal("T1.[Raised] < '20240306'", Where(q => new Expression(q["Incident.Raised"], Operator.UpTo, new DateTime(2024, 3, 5))));
			Assert.Equal("T1.[Raised] < '20240401'", Where(q =>
			{
				q.QueryBuilder.PeriodRanges = new Dictionary<int, DateTimeRange> { { 5, new DateTimeRange(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)) } };
				return new Expression(q["Incident.Raised"], Operator.UpTo, new Constant(new Period(Period.ThisEra, 5)));
			}));
		}

		/// <summary>
		/// A condition on a column of the subquery of a root query over Incident IDs, as quantified conditions need.
		/// </summary>
		static string SubqueryWhere(Func<SelectQuery, Term> condition)
		{
			var root = new SelectQuery(IncidentBuilder());
			var inner = new SelectQuery(root.QueryBuilder);
			inner.SelectPath("Incident.ID");
			root.Where = new Expression(root["Incident.ID"], Operator.In, inner);
			return Sql(condition(inner));
		}

		[Fact]
		public void QuantifiedEmptySysCode_KeepsItsQuantifier()
		{
			Assert.Equal(
				SubqueryWhere(q => new Expression(q["Incident.Status"], Operator.Null) { Quantifier = Quantifier.All } | new Expression(q["Incident.Status"], Operator.Like, string.Empty) { Quantifier = Quantifier.All }),
				SubqueryWhere(q => new Expression(q["Incident.Status"], Operator.Empty) { Quantifier = Quantifier.All }));
		}

		enum Level : short { High = 3 }

		static Expression Eq(Term lhs, Term rhs)
		{
			return new Expression(lhs, Operator.Equal, rhs);
		}

		[Fact]
		public void Operands_AreParenthesisedOnlyWhereTheOperatorsRequireIt()
		{
			Assert.Equal("T1.[Flags] = 1 AND T1.[ID] = 2 OR T1.[ID] = 3",
				Where(q => Eq(q["Incident.Flags"], 1) & Eq(q["Incident.ID"], 2) | Eq(q["Incident.ID"], 3)));
			Assert.Equal("T1.[Flags] = 1 AND (T1.[ID] = 2 OR T1.[ID] = 3)",
				Where(q => Eq(q["Incident.Flags"], 1) & (Eq(q["Incident.ID"], 2) | Eq(q["Incident.ID"], 3))));
			Assert.Equal("T1.[Flags] - (T1.[ID] + 1)", Where(q => new Difference(q["Incident.Flags"], new Sum(q["Incident.ID"], 1))));
			Assert.Equal("T1.[Flags] + T1.[ID] - 1", Where(q => new Sum(q["Incident.Flags"], new Difference(q["Incident.ID"], 1))));
			Assert.Equal("-T1.[Flags]", Where(q => new Difference(q["Incident.Flags"])));
			// Subtraction, division and modulo neither associate nor drop below multiplication.
			Assert.Equal("T1.[Flags] - (T1.[ID] - 1)", Where(q => new Difference(q["Incident.Flags"], new Difference(q["Incident.ID"], 1))));
			Assert.Equal("(T1.[Flags] - 1) * 2", Where(q => new Product(new Difference(q["Incident.Flags"], 1), 2)));
			Assert.Equal("T1.[Flags] * (T1.[ID] / 2)", Where(q => new Product(q["Incident.Flags"], new Quotient(q["Incident.ID"], 2))));
			Assert.Equal("T1.[Flags] % (T1.[ID] % 3)", Where(q => new Expression(q["Incident.Flags"], Operator.Modulo, new Expression(q["Incident.ID"], Operator.Modulo, 3))));
		}

		[Fact]
		public void Joins_NestOuterJoinsInParentheses()
		{
			var qb = IncidentBuilder();
			var incident = qb.Sources.Add(qb.Tables["Incident"], "Incident");
			var dept = qb.Sources.Add(qb.Tables["Dept"], "Dept");
			var parent = qb.Sources.Add(qb.Tables["Dept"], "Parent");

			var join = incident.Join(dept.Join(parent, Eq(parent["ID"], dept["ParentID"]), JoinKind.Left), Eq(dept["ID"], incident["DeptID"]));

			Assert.Equal(
				"[Incident] T1 INNER JOIN (\n" +
				"  [Dept] T2 LEFT OUTER JOIN\n" +
				"  [Dept] T3 ON T3.[ID] = T2.[ParentID]) ON T2.[ID] = T1.[DeptID]",
				Sql(join));
		}

		[Fact]
		public void Functions_Aggregates_GroupingAndOrdering()
		{
			var q = new SelectQuery(IncidentBuilder());
			var title = q["Incident.Title"];
			q.SelectAs(title, "Title");
			q.SelectAs(Aggregate.Count(q["Incident.ID"], Selectivity.DISTINCT), "Count");
			q.SelectAs(Aggregate.Max(Function.DateAdd(Datepart.day, 1, q["Incident.Raised"])), "Due");
			q.GroupBy(title);
			q.OrderByClause.List.Add(new OrderByItem(title, Order.DESC));

			Assert.Equal(
				"SELECT T1.[Title] AS [Title], COUNT(DISTINCT T1.[ID]) AS [Count], MAX(DATEADD(day, 1, T1.[Raised])) AS [Due]\n" +
				"FROM [Incident] T1\n" +
				"GROUP BY T1.[Title]\n" +
				"ORDER BY T1.[Title] DESC",
				Sql(q));
		}
	}
}
