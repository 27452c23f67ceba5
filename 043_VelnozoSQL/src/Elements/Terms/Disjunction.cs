/*
 * Builds an Expression that joins all the given terms with Or.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Disjunction: Expression {
		public Disjunction(params Term[] terms): base(Operator.Or, terms) { }
	}
}
