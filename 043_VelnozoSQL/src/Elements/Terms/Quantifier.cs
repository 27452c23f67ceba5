namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// How a comparison over a multi-valued column applies: to all values or to some value.
	/// </summary>
	public enum Quantifier
	{
		Omitted,
		All,
		Some
	}
}
