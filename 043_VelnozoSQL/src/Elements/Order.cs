namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// Sort order; the names are written into ORDER BY as they stand.
	/// </summary>
	public enum Order
	{
		ASC,
		DESC
	}
}
