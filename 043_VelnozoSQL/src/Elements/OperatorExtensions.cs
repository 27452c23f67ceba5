using System;
using System.Linq;
using System.Text;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// 运算符扩展
	/// </summary>
	public static class OperatorExtensions
	{
		/// <summary>
		/// 运算符的项计数。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>项计数</returns>
		public static int Arity(this Operator op)
		{
			// Any operator that is neither unary nor BETWEEN is treated as binary.
			return IsUnary(op) ? 1 : IsTernary(op) ? 3 : 2;
		}

		/// <summary>
		/// 转为SQL字符串。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>字符串。</returns>
		public static string ToSQL(this Operator op)
		{
			return SqlBuilder.GetString(op.ToString());
		}

		/// <summary>
		/// 去掉否定。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>基础运算符。</returns>
		public static Operator Base(this Operator op)
		{
			// This clears the Alt flag, which marks the negated form. For example, a negated In
			// gives In.
			return op & ~Operator.Alt;
		}

		/// <summary>
		/// 判断运算符是否具有否定性。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符具有否定性返回true，否则返回false。</returns>
		public static bool HasNegation(this Operator op)
		{
			var _op = Base(op);
			// Prefix operators cannot be negated. Postfix, comparison, period and string operators
			// can, and so can In.
			return _op == Operator.In || IsPostfix(op) || IsComparison(op) || IsPeriod(op) || IsString(op);
		}

		/// <summary>
		/// 判断运算符是否具有结合性。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符具有结合性返回true，否则返回false。</returns>
		public static bool IsAssociative(this Operator op)
		{
			// The switch tests op itself, not Base(op), so a negated form is never associative.
			switch (op)
			{
				case Operator.Multiply:
				case Operator.Plus:
				case Operator.BitwiseAnd:
				case Operator.BitwiseOr:
				case Operator.BitwiseXor:
					{
						return true;
					}

				case Operator.Modulo:
				case Operator.Minus:
				default:
					{
						return false;
					}
			}
		}

		/// <summary>
		/// 判断运算符是否为二目运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是二目运算符返回true，否则返回false。</returns>
		public static bool IsBinary(this Operator op)
		{
			return !IsUnary(op) && !IsTernary(op);
		}

		/// <summary>
		/// 判断运算符是否返回布尔值。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符返回布尔值返回true，否则返回false。</returns>
		public static bool IsBoolean(this Operator op)
		{
			var _op = Base(op);
			// Every operator that can be negated also counts as returning a boolean, including the
			// period and string operators.
			return _op == Operator.Not || _op == Operator.And || _op == Operator.Or || op.HasNegation();
		}

		/// <summary>
		/// 判断运算符是否具有交换性。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符具有交换性返回true，否则返回false。</returns>
		public static bool IsCommutative(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.Equal || op.IsAssociative();
		}

		/// <summary>
		/// 判断运算符是否具有比较性。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是比较符返回true，否则返回false。</returns>
		public static bool IsComparison(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.Equal || _op == Operator.LessThan || _op == Operator.GreaterThan || _op == Operator.Between;
		}

		/// <summary>
		/// 判断是否为中缀运算符。
		/// </summary>
		/// <param name="op">操作符。</param>
		/// <returns>如果运算符是中缀返回true，否则返回false。</returns>
		public static bool IsInfix(this Operator op)
		{
			// BETWEEN counts as infix as well.
			return !op.IsUnary();
		}

		/// <summary>
		/// 判断运算符是否为否定式。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是否定式返回true，否则返回false。</returns>
		public static bool IsNegation(this Operator op)
		{
			// An operator is a negation only when it can be negated and the Alt flag is actually
			// set.
			return (op.HasNegation() && op != Base(op));
		}

		/// <summary>
		/// 判断运算符是否访问列的一个段。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符访问列的一个段返回true，否则返回false。</returns>
		public static bool IsPeriod(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.Period || _op == Operator.Arrow || _op == Operator.Index;
		}

		/// <summary>
		/// 判断是否为后缀运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是后缀运算符返回true，否则返回false。</returns>
		public static bool IsPostfix(this Operator op)
		{
			var _op = Base(op);
			// Collate is both postfix and a string operator. Postfix is checked first in
			// Precedence, giving 4.
			return _op == Operator.Cast || _op == Operator.Collate || _op == Operator.IsNull;
		}

		/// <summary>
		/// 判断是否为前缀运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是前缀运算符返回true，否则返回false。</returns>
		public static bool IsPrefix(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.BitwiseNot || _op == Operator.Not || _op == Operator.Negative || _op == Operator.Positive || _op == Operator.Exists || _op == Operator.All;
		}

		/// <summary>
		/// 判断运算符是否处理字符串。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符处理字符串返回true，否则返回false。</returns>
		public static bool IsString(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.Like || _op == Operator.Match || _op == Operator.Collate || _op == Operator.Concat;
		}

		/// <summary>
		/// 判断是否为三目运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>如果运算符是三目运算符返回true，否则返回false。</returns>
		public static bool IsTernary(this Operator op)
		{
			var _op = Base(op);
			return _op == Operator.Between;
		}

		/// <summary>
		/// 判断是否为一目运算符。
		/// </summary>
		/// <param name="op">操作符。</param>
		/// <returns>如果运算符是一目运算符返回true，否则返回false。</returns>
		public static bool IsUnary(this Operator op)
		{
			return op.IsPrefix() || op.IsPostfix();
		}

		/// <summary>
		/// 取反运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>取反运算符。</returns>
		public static Operator Negation(this Operator op)
		{
			// XOR toggles Alt, so applying it twice returns the original operator.
			return op ^ Operator.Alt;
		}

		/// <summary>
		/// 得到计算优先级。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>优先级，1是最高的优先级，9是最低的优先级。</returns>
		public static int Precedence(this Operator op)
		{
			// The lookup uses the base operator, so a negated form has the same precedence as its
			// positive form.
			switch (Base(op))
			{
				case Operator.BitwiseNot: return 1;
				case Operator.Multiply:
				case Operator.Divide:
				case Operator.Modulo: return 2;
				case Operator.Nop:
				case Operator.Positive:
				case Operator.Plus:
				case Operator.Minus:
				case Operator.Negative:
				case Operator.BitwiseAnd: return 3;
				case Operator.Equal:
				case Operator.LessThan:
				case Operator.GreaterThan: return 4;
				case Operator.BitwiseOr:
				case Operator.BitwiseXor: return 5;
				case Operator.Not: return 6;
				case Operator.And: return 7;
				case Operator.All:
				case Operator.Or:
				case Operator.In:
				case Operator.Between: return 8;
				case Operator.Union:
				case Operator.UnionAll:
				case Operator.Assign: return 9;
			}

			// Anything not matched falls back by category; an unknown operator gets 0, which ranks
			// above every listed level.
			return op.IsPeriod() || op.IsPostfix() ? 4 : op.IsString() ? 8 : 0;
		}

		/// <summary>
		/// 取反向运算符。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <returns>反向运算符。</returns>
		public static Operator Reverse(this Operator op)
		{
			if (op.IsNegation())
			{
				// The flag is removed, the base is reversed, and the flag is put back. For
				// example, not-less-than becomes not-greater-than.
				return op.Negation().Reverse().Negation();
			}

			switch (op)
			{
				// Swapping the operands of less-than means the operator must flip to greater-than.
				case Operator.LessThan:
					{
						return Operator.GreaterThan;
					}

				case Operator.GreaterThan:
					{
						return Operator.LessThan;
					}

				default:
					{
						return op;
					}
			}
		}

		/// <summary>
		/// 判断所有运算是否具有结合性。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <param name="op2">另一个运算符。</param>
		/// <returns>如果具有结合性返回true，否则返回false。</returns>
		public static bool AssociatesWith(this Operator op, Operator op2)
		{
			// a + (b - c) may drop its parentheses, but a - (b + c) may not, because the rule only
			// goes one way.
			return ((op == op2) ? op.IsAssociative() : (op == Operator.Plus) && (op2 == Operator.Minus));
		}

		/// <summary>
		/// 写SQL片段。
		/// </summary>
		/// <param name="op">运算符。</param>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		public static SqlBuilder Write(this Operator op, SqlBuilder s)
		{
			s.Add(op.ToSQL());

			var _op = Base(op);
			// Each union operator is followed by a newline so that every member SELECT starts on
			// its own line.
			if (_op == Operator.Union || _op == Operator.UnionAll)
			{
				s.Newline();
			}

			return s;
		}
	}
}
