namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// SQL operators. Alt marks the negated form of an operator (see OperatorExtensions); Null is
	/// another name of IsNull. Empty, True, StartingWith, EndingWith, Containing, Within, UpTo and
	/// Since are rewritten into plain SQL when an expression is normalized.
	/// </summary>
	public enum Operator
	{
		Nop = 0,
		Equal,
		LessThan,
		GreaterThan,
		Between,
		In,
		Like,
		Match,
		IsNull,
		Null = IsNull,
		Exists,
		All,
		Any,
		Not,
		And,
		Or,
		Plus,
		Minus,
		Multiply,
		Divide,
		Modulo,
		BitwiseAnd,
		BitwiseOr,
		BitwiseXor,
		BitwiseNot,
		Negative,
		Positive,
		Concat,
		Collate,
		Cast,
		Period,
		Arrow,
		Index,
		Union,
		UnionAll,
		Assign,
		Empty,
		True,
		StartingWith,
		EndingWith,
		Containing,
		Within,
		UpTo,
		Since,
		XmlFieldExists,

		Alt = 0x100,
		NotEqual = Equal | Alt,
		NotLessThan = LessThan | Alt,
		NotGreaterThan = GreaterThan | Alt,
		NotBetween = Between | Alt,
		NotIn = In | Alt,
		NotLike = Like | Alt,
		NotNull = IsNull | Alt,
		NotExists = Exists | Alt
	}
}
