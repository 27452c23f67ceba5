namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// The names are written into DATEADD, DATEPART etc. as they stand.
	/// </summary>
	public enum Datepart
	{
		year,
		quarter,
		month,
		dayofyear,
		day,
		week,
		weekday,
		hour,
		minute,
		second,
		millisecond
	}
}
