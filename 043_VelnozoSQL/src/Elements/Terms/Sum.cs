/*
 * Builds an Expression joining terms with Plus; a single term becomes Positive instead.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Sum: Expression {
		public Sum(params Term[] terms): base(Operator.Plus, terms) { }
	}
}
