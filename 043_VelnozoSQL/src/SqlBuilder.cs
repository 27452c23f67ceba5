using System;
using System.Collections.Generic;
using System.Text;
using Velnozo.SQL.Elements;
using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL
{
	/// <summary>
	/// Collects the SQL text of elements. Begin and End write parentheses and indent what lies
	/// between them; Newline starts a new line at the current indent.
	/// </summary>
	public class SqlBuilder
	{
		/// <summary>
		/// The texts written by AddRes and GetString: operators under their enum names (with the
		/// spaces around them), keywords and formats. A key with no entry stands for itself.
		/// </summary>
		static readonly Dictionary<string, string> Resources = new Dictionary<string, string>
		{
			{ "ColumnTermFormat", "{0}.[{1}]" },
			{ "SelectItemFormat", "AS [{0}]" },
			{ "Equal", " = " }, { "NotEqual", " <> " },
			{ "LessThan", " < " }, { "NotLessThan", " >= " },
			{ "GreaterThan", " > " }, { "NotGreaterThan", " <= " },
			{ "Between", " BETWEEN " }, { "NotBetween", " NOT BETWEEN " },
			{ "In", " IN " }, { "NotIn", " NOT IN " },
			{ "Like", " LIKE " }, { "NotLike", " NOT LIKE " },
			{ "IsNull", " IS NULL" }, { "Null", " IS NULL" }, { "NotNull", " IS NOT NULL" },
			{ "Exists", "EXISTS " }, { "NotExists", "NOT EXISTS " },
			{ "All", "ALL " }, { "Any", "ANY " }, { "Not", "NOT " },
			{ "And", " AND " }, { "Or", " OR " },
			{ "Plus", " + " }, { "Minus", " - " }, { "Multiply", " * " }, { "Divide", " / " }, { "Modulo", " % " },
			{ "BitwiseAnd", " & " }, { "BitwiseOr", " | " }, { "BitwiseXor", " ^ " }, { "BitwiseNot", "~" },
			{ "Negative", "-" }, { "Positive", "+" },
			{ "Concat", " + " }, { "Collate", " COLLATE " }, { "Period", "." },
			{ "Union", " UNION" }, { "UnionAll", " UNION ALL" }, { "Assign", " = " }
		};

		readonly StringBuilder mText = new StringBuilder();
		readonly string mNewline;
		readonly string mTab;
		int mLevel;

		public SqlBuilder(string newline, char tabChar, int tabCount)
		{
			mNewline = newline;
			mTab = new string(tabChar, tabCount);
		}

		public static string GetString(string name)
		{
			string text;
			return Resources.TryGetValue(name, out text) ? text : name;
		}

		public SqlBuilder Add(string text)
		{
			mText.Append(text);
			return this;
		}

		public SqlBuilder Add(char c)
		{
			mText.Append(c);
			return this;
		}

		public SqlBuilder Add(string format, params object[] args)
		{
			mText.AppendFormat(format, args);
			return this;
		}

		public SqlBuilder AddRes(string name, params object[] args)
		{
			return Add(GetString(name), args);
		}

		public SqlBuilder Spc()
		{
			return Add(' ');
		}

		public SqlBuilder Begin()
		{
			return Begin(true);
		}

		public SqlBuilder Begin(bool parenthesis)
		{
			if (parenthesis)
			{
				mLevel++;
				Add('(');
			}
			return this;
		}

		public SqlBuilder End()
		{
			return End(true);
		}

		/// <summary>
		/// White space left before the closing parenthesis (a clause's final newline) is dropped.
		/// </summary>
		public SqlBuilder End(bool parenthesis)
		{
			if (parenthesis)
			{
				mLevel--;
				TrimEnd();
				Add(')');
			}
			return this;
		}

		public SqlBuilder Newline()
		{
			TrimEnd();
			Add(mNewline);
			for (int i = 0; i < mLevel; i++)
				Add(mTab);
			return this;
		}

		/// <summary>
		/// Writes a whole statement: a query first gathers the WITH items its terms need (CTEs of
		/// recursive conditions, XML namespaces) into its WITH clause.
		/// </summary>
		public SqlBuilder Build(Element element)
		{
			var query = element as Query;
			if (query != null)
			{
				var withItems = new List<WithItem>();
				query.GetWithItems(withItems);
				if (withItems.Count > 0)
					query.SetWithItems(withItems);
			}
			return element.WriteSQL(this);
		}

		public SqlBuilder Say(Element element)
		{
			return element.Say(this);
		}

		public override string ToString()
		{
			return mText.ToString().TrimEnd();
		}

		void TrimEnd()
		{
			int n = mText.Length;
			while (n > 0 && char.IsWhiteSpace(mText[n - 1]))
				n--;
			mText.Length = n;
		}
	}
}
