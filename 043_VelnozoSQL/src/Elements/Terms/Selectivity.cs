namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// ALL is the value 0 and so is the default selectivity.
	/// </summary>
	public enum Selectivity
	{
		ALL,
		DISTINCT
	}
}
