/*
 * Builds an Expression that joins all the given terms with And.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Conjunction: Expression {
		public Conjunction(params Term[] terms): base(Operator.And, terms) { }
	}
}
