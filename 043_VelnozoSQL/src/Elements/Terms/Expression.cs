/*
 * Represents an operator applied to an ordered list of terms and emits it as SQL in two stages.
 * Norm rewrites the tree into plainer SQL shapes: negations are pushed down, operators such as
 * Empty, Containing, StartingWith, UpTo and Since become Like, comparison or bitwise forms chosen
 * by the first term's DataKind, midnight dates and periods become ranges, and quantified
 * comparisons become Exists subqueries. Write then emits the normalized tree, letting the query
 * builder found among the terms write each operand and adding parentheses by precedence. A
 * hierarchical Within becomes an In over a recursive query only if GetWithItems has set Recursion
 * before normalization.
 */
using System;
using System.Collections.Generic;
using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms {

	public class Expression: Term {
		public Expression(Term LHS, Operator op): this(op, new[] {LHS})
		{ }

		public Expression(Term LHS, Operator op, Term RHS): this(op, new[] {LHS, RHS})
		{ }

		public Expression(Term LHS, Operator op, Term RHS1, Term RHS2): this(op, new[] {LHS, RHS1, RHS2})
		{ }

		/// <summary>
		/// With a single term, Plus and Minus become the unary Positive and Negative, so a one-term
		/// Sum or Difference renders as a sign. The array is copied into a new list, so later Add
		/// or Insert calls leave the caller's array untouched.
		/// </summary>
		public Expression(Operator op, params Term[] terms) {
			if (terms.Length == 1) {
				if (op == Operator.Plus)
					op = Operator.Positive;
				else if (op == Operator.Minus)
					op = Operator.Negative;
			}
			Operator = op;
			Terms = new List<Term>(terms);
		}

		public Term this[int index] { get { return Terms[index]; } set { Terms[index] = value; } }

		public int Count { get { return Terms.Count; } }

		/// <summary>
		/// Boolean operators always yield Boolean; otherwise the result is the term kind with the
		/// highest enum value, e.g. kinds valued 2 and 5 give 5. An empty term list throws on
		/// Terms[0].
		/// </summary>
		public override DataKind DataKind {
			get {
				if (IsBoolean) return DataKind.Boolean;
				var max = Terms[0].DataKind;
				for (int i = 1; i < Count; i++) {
					var newDataKind = Terms[i].DataKind;
					if ((int)max < (int)newDataKind)
						max = newDataKind;
				}
				return max;
			}
		}

		protected internal override bool IsBoolean { get { return Operator.IsBoolean(); } }

		/// <summary>
		/// Decides in GetWithItems whether a recursive with item is needed: the operator's base
		/// must be Within and the first term's kind must satisfy IsHierLookup.
		/// </summary>
		private bool IsRecursive { get { return Operator.Base() == Operator.Within && Terms[0].DataKind.IsHierLookup(); } }

		/// <summary>
		/// And and Or swap, with every term negated; any other operator is replaced by its
		/// Negation() over the same terms. The quantifier becomes its dual, Recursion is carried
		/// over, and each direct child expression with operator All or Any is flipped to the other.
		/// </summary>
		public override Term Negation {
			get {
				Expression result;
				Operator op;
				var and = (op = Operator) == Operator.And;
				var or = op == Operator.Or;
				if (and | or) {
					var terms = new Term[Count];
					for (var i = 0; i < Count; i++)
						terms[i] = !Terms[i];
					result = new Expression(and ? Operator.Or : Operator.And, terms);
				} else
					result = new Expression(Operator.Negation(), Terms.ToArray());
				result.Quantifier = Quantifier.Dual();
				result.Recursion = Recursion;
				foreach (var term in result.Terms)
					if (term is Expression exp)
						switch (exp.Operator) {
							case Operator.All: exp.Operator = Operator.Any; break;
							case Operator.Any: exp.Operator = Operator.All; break;
						}
				return result;
			}
		}

		/// <summary>
		/// Recomputed on every read, and each read also rewrites Terms in place with their
		/// normalized forms.
		/// </summary>
		protected internal override Term Norm { get { return Normalize(); } }

		public Operator Operator { get; set; }

		public Quantifier Quantifier { get; set; }

		/// <summary>
		/// Returns the first non-null QueryBuilder reported by the terms, in order, or null if none
		/// has one.
		/// </summary>
		public override QueryBuilder QueryBuilder {
			get {
				foreach (var term in Terms) {
					var qb = term.QueryBuilder;
					if (qb != null) return qb;
				}
				return null;
			}
		}

		/// <summary>
		/// Set by GetWithItems and read by DoNormalize.
		/// </summary>
		internal Recursion Recursion { get; set; }
		public List<Term> Terms { get; private set; }

		/// <summary>
		/// Appends without normalizing; NormKeywords uses it to fill an empty Conjunction.
		/// </summary>
		public void Add(params Term[] terms) { Terms.AddRange(terms); }

		/// <summary>
		/// Widens a comparison whose last operand (index Arity()-1) is a Period or a midnight
		/// DateTime d: GreaterThan d becomes &gt;= d+1 day, Equal d becomes &gt;= d and &lt; d+1,
		/// Between a and d becomes &gt;= a and &lt; d+1. A Period is first resolved to bounds and
		/// the result converted again; other operators or dates with a time of day stay unchanged.
		/// </summary>
		private Expression ConvertDates() {
			if (!(Terms[Operator.Arity() - 1] is Constant term))
				return this;
			var value = term.Value;
			if (value is Period)
				return ConvertPeriod((Period) value).ConvertDates();
			var dateVal = value as DateTime?;
			if (dateVal == null || dateVal.Value.TimeOfDay != TimeSpan.Zero)
				return this;
			var col = Terms[0];
			var newDate = dateVal.Value.AddDays(1.0);
			switch (Operator) {
				case Operator.GreaterThan: {
					var res = col >= newDate;
					res.Quantifier = Quantifier;
					return res;
				}
				case Operator.Between:
				case Operator.Equal: {
					var res1 = col >= Terms[1];
					res1.Quantifier = Quantifier;
					var res2 = col < newDate;
					res2.Quantifier = Quantifier;
					var res = res1.Norm & res2.Norm;
					return res;
				}
			}
			return this;
		}


		private Expression ConvertPeriod(Period period) {
			var res = ConvertPeriod2(period);
			res.Quantifier = Quantifier;
			return res;
		}

		/// <summary>
		/// Resolves the period against the current time and the builder's PeriodRanges, then maps
		/// the operator onto the range's Start and End; Between keeps its lower bound and takes
		/// only its upper bound from the period. Operators not listed give null.
		/// </summary>
		private Expression ConvertPeriod2(Period period) {
			var col = Terms[0];
			var range = period.GetDateRange(DateTime.Now, QueryBuilder.PeriodRanges);
			switch (Operator) {
				case Operator.LessThan: return col < range.Start;
				case Operator.GreaterThan: return col > range.End;
				case Operator.Equal:
				case Operator.Within: return new Expression(col, Operator.Between, range.Start, range.End);
				case Operator.Between: return new Expression(col, Operator.Between, Terms[1], range.End);
				case Operator.UpTo: return col <= range.End;
				case Operator.Since: return col >= range.Start;
			}
			return null;
		}

		/// <summary>
		/// Subqueries always get parentheses and non-expression terms never do. A nested
		/// expression, judged by its normalized operator, needs them when that operator has a
		/// higher Precedence value than this one, or an equal value without associating; unary
		/// operators never need them.
		/// </summary>
		private bool DoesTermRequireParentheses(Term term) {
			if (term is Query) return true;
			var expression = term as Expression;
			if (expression == null) return false;
			var op = ((Expression)expression.Norm).Operator;
			if (op.IsUnary()) return false;
			int opPrec = Operator.Precedence(), termOpPrec = op.Precedence();
			return opPrec < termOpPrec || opPrec == termOpPrec && !Operator.AssociatesWith(op);
		}

		protected override SqlBuilder DoSay(SqlBuilder s) { return WriteInternal(s); }

		/// <summary>
		/// Collects with items from all terms first, then clears Recursion and adds a new one only
		/// for a recursive Within whose first term is a ColumnTerm with UsesRecursion.
		/// </summary>
		protected internal override void GetWithItems(List<WithItem> withItems) {
			foreach (var term in Terms)
				term.GetWithItems(withItems);
			Recursion = null;
			if (!IsRecursive) return;
			var firstChild = Terms[0] as ColumnTerm;
			if (firstChild == null || !firstChild.UsesRecursion) return;
			Recursion = new Recursion(this);
			withItems.Add(Recursion);
		}

		public void Insert(int index, params Term[] terms) { Terms.InsertRange(index, terms); }

		private Term Normalize() { return DoNormalize(); }

		private void NormalizeAllTerms() {
			for (int i = 0; i < Terms.Count; i++)
				Terms[i] = Terms[i].Norm;
		}

		/// <summary>
		/// The terms are normalized in place first, so every rule below sees normalized operands;
		/// the local DataKind is the first term's kind and hides the property.
		/// </summary>
		private Term DoNormalize() {
			NormalizeAllTerms();
			var DataKind = Terms[0].DataKind;

			// A negated operator is handled through its positive form, normalized and negated
			// back, so the rules below deal only with positive operators.
			if (Operator.IsNegation())
				return !(!this).Norm;

			if (Recursion != null)
				return new Expression(Terms[0], Operator.In, Recursion.SelectQuery);

			Operator.HasNegation();

			switch (Operator) {
				// Empty means Null for most kinds; SysCode kinds also match an empty string and
				// Choice also matches "-1", joined with Or.
				case Operator.Empty:
					var term = Terms[0];
					Expression isNull = new Expression(term, Operator.Null) { Quantifier = Quantifier };
					switch (DataKind) {
						case global::OblaVo.Utilities.DataKind.SysCodeKey:
						case global::OblaVo.Utilities.DataKind.SysCode:
							return isNull.Norm | new Expression(term, Operator.Like, string.Empty) { Quantifier = Quantifier }.Norm;
						case global::OblaVo.Utilities.DataKind.Choice:
							return isNull.Norm | new Expression(term, Operator.Like, string.Empty) { Quantifier = Quantifier }.Norm |
							       new Expression(term, Operator.Like, "-1") { Quantifier = Quantifier }.Norm;
						default:
							return isNull.Norm;
					}
				case Operator.True: return new Expression(Terms[0], Operator.NotEqual, 0);
				case Operator.Equal:
					if (DataKind == global::OblaVo.Utilities.DataKind.SysCode ||
					    Terms[1].DataKind == global::OblaVo.Utilities.DataKind.SysCode)
						return NormLike(Terms[1]);
					// A BigInt compared with a Hierarchy column is compared through its IntStr
					// form instead.
					if (DataKind == global::OblaVo.Utilities.DataKind.Hierarchy &&
					    Terms[1].DataKind == global::OblaVo.Utilities.DataKind.BigInt)
						return new Expression(Terms[0], Operator, Terms[1].IntStr).Norm;
					if (DataKind == global::OblaVo.Utilities.DataKind.FreetextQuery)
						return NormFreetext();
					break;
				case Operator.StartingWith:
					// StartingWith and EndingWith become Like with a % appended or prepended to
					// the operand.
					return DataKind == global::OblaVo.Utilities.DataKind.FreetextQuery ? NormFreetext() : NormLike(Terms[1] + '%');
				case Operator.EndingWith:
					return DataKind == global::OblaVo.Utilities.DataKind.FreetextQuery ? NormFreetext() : NormLike('%' + Terms[1]);
				case Operator.Containing:
					switch (DataKind) {
						case global::OblaVo.Utilities.DataKind.BigInt:
							// BigInt Containing is a bit-mask test (a & b) = b, e.g. a = 6, b = 2
							// gives 6 & 2 = 2, a match.
							return new Expression(new Expression(Terms[0], Operator.BitwiseAnd, Terms[1]), Operator.Equal, Terms[1]).Norm;
						case global::OblaVo.Utilities.DataKind.SysCodeKey:
						case global::OblaVo.Utilities.DataKind.SysCode:
							return NormKeywords();
						case global::OblaVo.Utilities.DataKind.Choice:
							return NormContaining(Terms[1].Escape());
						case global::OblaVo.Utilities.DataKind.Text:
						case global::OblaVo.Utilities.DataKind.Hierarchy:
							return NormContaining(Terms[1]);
						case global::OblaVo.Utilities.DataKind.FreetextQuery:
							return NormFreetext();
					}

					break;
				case Operator.Within:
					// Non-date Within goes to the query builder; a DateTime Within falls through
					// to the period conversion below.
					if (DataKind != global::OblaVo.Utilities.DataKind.DateTime)
						return QueryBuilder.NormWithin(this);
					break;
				// Up to and since include their bound, so they take the <= and >= paths, which
				// widen a day or a period to its end.
				case Operator.UpTo: return new Expression(Operator.NotGreaterThan, Terms.ToArray()) { Quantifier = Quantifier }.Norm;
				case Operator.Since: return new Expression(Operator.NotLessThan, Terms.ToArray()) { Quantifier = Quantifier }.Norm;
			}
			var normalized = this;

			// Only Boolean comparisons whose first term is a DateTime are widened to whole days or
			// period ranges.
			if (DataKind == global::OblaVo.Utilities.DataKind.DateTime && IsBoolean)
				normalized = normalized.ConvertDates();

			// A quantified Null test is recast as NotGreaterThan a floor chosen by the column's
			// kind (minimum int or double, zero, empty string or an early date); other kinds get
			// no second term.
			if (normalized.Quantifier != 0) {
				if (normalized.Operator == Operator.Null) {
					normalized.Operator = Operator.NotGreaterThan;
					switch (normalized.Terms[0].DataKind) {
						case global::OblaVo.Utilities.DataKind.BigInt: Terms.Add(int.MinValue); break;
						case global::OblaVo.Utilities.DataKind.Money:
						case global::OblaVo.Utilities.DataKind.FloatingPoint: Terms.Add(double.MinValue); break;
						case global::OblaVo.Utilities.DataKind.FixedInt:
						case global::OblaVo.Utilities.DataKind.CountList: Terms.Add(0); break;
						case global::OblaVo.Utilities.DataKind.SysCodeKey:
						case global::OblaVo.Utilities.DataKind.SysCode:
						case global::OblaVo.Utilities.DataKind.NodePathKey: Terms.Add(string.Empty); break;
						case global::OblaVo.Utilities.DataKind.DateTime:
							Terms.Add(new Constant(new DateTime(1753, 1, 1)));
							break;
					}
				}
				normalized = normalized.NormQuantifiedExpression();
			}
			return normalized.NormTerms();
		}

		/// <summary>
		/// Tests membership in a comma-separated list by wrapping the column in commas, e.g.
		/// ',a,b,c,' against '%,b,%', so an item like bb does not match b.
		/// </summary>
		private Term NormContaining(Term RHS) {
			return new Expression(',' + Terms[0] + ',', Operator.Like, "%," + RHS.IntStr + ",%").Norm;
		}

		private Term NormFreetext() { return Function.Freetext(Terms[0], Terms[1].Norm); }

		/// <summary>
		/// Splits a constant operand at spaces, commas and semicolons, keeping double-quoted
		/// phrases whole, and turns each keyword into a %keyword% Like test, with several joined by
		/// And, e.g. red "dark blue" gives %red% and %dark blue%. A null, non-constant or
		/// separator-only operand becomes one %operand% Like.
		/// </summary>
		private Term NormKeywords() {
			if (Terms[1] is Constant constant && constant.Value != null) {
				var terms = constant.Value.ToString();
				var matches = System.Text.RegularExpressions.Regex.Matches(terms, @"([^\"" ,;]+|\""([^\""]|\""\"")*\"")");
				if (matches.Count > 0) {
					var keywords = new string[matches.Count];
					for (var i = 0; i < matches.Count; i++) {
						var match = matches[i];
						var keyword = match.ToString();
						var len = keyword.Length;
						if (keyword.StartsWith("\"") && len > 1)
							keyword = keyword.Substring(1, len - 2).Replace("\"\"", "\"");
						keywords[i] = keyword;
					}
					if (matches.Count == 1)
						return NormLike("%" + keywords[0] + "%");
					Conjunction result = new Conjunction();
					for (var i = 0; i < matches.Count; i++)
						result.Add(NormLike("%" + keywords[i] + "%"));
					return result;
				}
			}

			return NormLike('%' + Terms[1] + '%');
		}

		private Term NormLike(Term RHS) { return new Expression(Terms[0], Operator.Like, RHS).Norm; }

		/// <summary>
		/// Builds a subquery over the first term's column path, correlated by equal ID columns with
		/// the source of the SelectQuery in the second term of the root query's Where. The operand
		/// is compared, with the reversed operator, to Exists for All or NotExists otherwise;
		/// Between becomes two comparisons. The first term must be a ColumnTerm.
		/// </summary>
		private Expression NormQuantifiedExpression() {
			var parent = QueryBuilder.RootQuery;
			var childQuery = new SelectQuery(parent);
			var term = Terms[0] as ColumnTerm;
			var path = term.Path;
			childQuery.SelectPath(path);
			var source = childQuery.FromClause[0].FirstSource;
			var idTerm = new ColumnTerm(source, "ID");
			var parentSource = ((SelectQuery) ((Expression) ((SelectQuery) parent).Where).Terms[1]).FromClause[0].FirstSource;
			var idParentTerm = new ColumnTerm(parentSource, "ID");
			childQuery.Where = new Expression(idTerm, Operator.Equal, idParentTerm);

			Expression result = new Expression(Quantifier == Quantifier.All ? Operator.Exists : Operator.NotExists, childQuery);
			if (Operator != Operator.Between)
				return new Expression(Terms[1], Operator.Reverse(), result);
			return (Terms[1] <= result) & (Terms[2] >= result);
		}

		/// <summary>
		/// The flag stays true only while every normalized term is the same object; a new
		/// Expression with this operator and quantifier is built only when one differs, otherwise
		/// this is returned.
		/// </summary>
		private Expression NormTerms() {
			var terms = new Term[Count];
			bool changed = true;
			for (int i = 0; i < Count; i++) {
				var term = Terms[i];
				terms[i] = term.Norm;
				changed &= ReferenceEquals(terms[i], term);
			}
			if (!changed)
				return new Expression(Operator, terms) { Quantifier = Quantifier };
			return this;
		}

		/// <summary>
		/// Output always comes from the normalized form, so the rewrites above decide the emitted
		/// SQL.
		/// </summary>
		protected override SqlBuilder Write(SqlBuilder s) { return ((Expression)Norm).WriteInternal(s); }

		/// <summary>
		/// The operator is written before the first term only when prefix, between terms otherwise,
		/// and after each term when postfix; at arity above two the third term is preceded by AND,
		/// as in x BETWEEN a AND b.
		/// </summary>
		private SqlBuilder WriteInternal(SqlBuilder s) {

			var qb = QueryBuilder;

			for (int i = 0; i < Count; i++) {
				if (Operator.Arity() > 2 && i == 2)
					Operator.And.Write(s);
				else if (Operator.IsPrefix() || i > 0)
					Operator.Write(s);
				var term = Terms[i];
				var requiresParentheses = DoesTermRequireParentheses(term);
				s.Begin(requiresParentheses);
				if (qb != null)
					qb.WriteExpressionTerm(s, this, term);
				else
					WriteTerm(s, term);
				s.End(requiresParentheses);
				if (Operator.IsPostfix())
					Operator.Write(s);
			}
			return s;
		}

		/// <summary>
		/// A null term is written as the SQL literal NULL.
		/// </summary>
		internal static void WriteTerm(SqlBuilder s, Term term) {
			if (term == null)
				s.Add("NULL");
			else
				term.WriteSQL(s);
		}

		/// <summary>
		/// For XmlFieldExists on a column, writes the column, or its parent column if it has one,
		/// through the ColumnTermFormat resource; a parent column is followed by an .exist() test
		/// on the child column name under prefix NS, compared to 1.
		/// </summary>
		internal static void WriteTerm(SqlBuilder s, Term term, Expression expression) {
			if (expression.Operator == Operator.XmlFieldExists && term is ColumnTerm) {
				var column = term as ColumnTerm;
				var hasParent = column.HasParentColumn;
				var sColumn = hasParent ? column.Column.ParentColumn.ColumnName : column.ColumnName;
				s.AddRes("ColumnTermFormat", column.TableAlias, sColumn);
				if (hasParent)
					s.Add(".exist").Add(@"('/{0}:{1}[1]') =1 ", "NS", column.ColumnName);
			} else
				WriteTerm(s, term);
		}
	}
}
