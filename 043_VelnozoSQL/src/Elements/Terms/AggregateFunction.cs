namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// The names are written into the query as the function name.
	/// </summary>
	public enum AggregateFunction
	{
		AVG,
		CHECKSUM_AGG,
		COUNT,
		COUNT_BIG,
		GROUPING,
		MAX,
		MIN,
		STDEV,
		STDEVP,
		SUM,
		VAR,
		VARP
	}
}
