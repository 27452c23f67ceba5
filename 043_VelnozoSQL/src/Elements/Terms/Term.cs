using System;
using System.Globalization;
using OblaVo.Utilities;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// A value in a query: a column, constant, function, expression or subquery. Plain .NET values
	/// convert to constants, and the C# operators build expressions, e.g. col &gt;= date.
	/// </summary>
	public abstract class Term : Element
	{
		/// <summary>
		/// The * of COUNT(*) or SELECT *.
		/// </summary>
		public static Term Star { get { return new StarTerm(); } }

		public abstract DataKind DataKind { get; }

		public virtual Type DataType { get { return Utils.ToType(DataKind); } }

		/// <summary>
		/// A constant string with the LIKE wildcards [, % and _ taken literally; other terms are
		/// returned as they are.
		/// </summary>
		public Term Escape()
		{
			var constant = this as Constant;
			var text = constant == null ? null : constant.Value as string;
			if (text == null)
				return this;
			return new Constant(text.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]"));
		}

		/// <summary>
		/// The term as text, for matching a number inside a text column.
		/// </summary>
		public Term IntStr
		{
			get
			{
				var constant = this as Constant;
				if (constant != null)
					return new Constant(Convert.ToString(constant.Value, CultureInfo.InvariantCulture));
				return new Formula("CONVERT(varchar(20), {0})", this);
			}
		}

		protected internal virtual bool IsBoolean { get { return DataKind == DataKind.Boolean; } }

		public virtual Term Negation { get { return new Expression(Operator.Not, this); } }

		/// <summary>
		/// The term rewritten into plain SQL operators; most terms are already plain.
		/// </summary>
		protected internal virtual Term Norm { get { return this; } }

		public static implicit operator Term(string value) { return new Constant(value); }
		public static implicit operator Term(char value) { return new Constant(value); }
		public static implicit operator Term(int value) { return new Constant(value); }
		public static implicit operator Term(double value) { return new Constant(value); }
		public static implicit operator Term(DateTime value) { return new Constant(value); }

		public static Expression operator +(Term lhs, Term rhs) { return new Expression(lhs, Operator.Plus, rhs); }
		public static Expression operator &(Term lhs, Term rhs) { return new Expression(lhs, Operator.And, rhs); }
		public static Expression operator |(Term lhs, Term rhs) { return new Expression(lhs, Operator.Or, rhs); }
		public static Term operator !(Term term) { return term.Negation; }
		public static Expression operator <(Term lhs, Term rhs) { return new Expression(lhs, Operator.LessThan, rhs); }
		public static Expression operator >(Term lhs, Term rhs) { return new Expression(lhs, Operator.GreaterThan, rhs); }
		public static Expression operator <=(Term lhs, Term rhs) { return new Expression(lhs, Operator.NotGreaterThan, rhs); }
		public static Expression operator >=(Term lhs, Term rhs) { return new Expression(lhs, Operator.NotLessThan, rhs); }
	}
}
