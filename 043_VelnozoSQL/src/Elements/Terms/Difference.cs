/*
 * Builds an Expression joining terms with Minus; a single term becomes Negative instead.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Difference: Expression {
		public Difference(params Term[] terms): base(Operator.Minus, terms) { }
	}
}
