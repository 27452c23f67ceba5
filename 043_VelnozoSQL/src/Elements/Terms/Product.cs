/*
 * Builds an Expression that multiplies all the given terms together.
 */
namespace Velnozo.SQL.Elements.Terms {
	public class Product: Expression {
		public Product(params Term[] terms): base(Operator.Multiply, terms) { }
	}
}
