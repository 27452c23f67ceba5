/*
 * Swaps All and Some when an expression is negated; any other quantifier becomes Omitted.
 */
namespace Velnozo.SQL.Elements.Terms {
	public static class ExpressionExtensionMethods {
		public static Quantifier Dual(this Quantifier quantifier) {
			switch (quantifier) {
				case Quantifier.All: return Quantifier.Some;
				case Quantifier.Some: return Quantifier.All;
			}
			return Quantifier.Omitted;
		}
	}
}
