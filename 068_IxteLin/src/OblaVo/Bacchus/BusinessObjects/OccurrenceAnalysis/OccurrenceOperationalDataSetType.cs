namespace OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis
{
	/// <summary>
	/// How a data set splits a year: 12 months or 13 four-week periods. The values match the
	/// service contract's enum, which the translators cast to.
	/// </summary>
	public enum OccurrenceOperationalDataSetType
	{
		Months = 0,
		Periods = 1
	}
}
