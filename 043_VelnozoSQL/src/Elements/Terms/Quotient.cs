/*
 * Builds an Expression joining the given terms with the Divide operator.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Quotient: Expression {
		public Quotient(params Term[] terms): base(Operator.Divide, terms) { }
	}
}
