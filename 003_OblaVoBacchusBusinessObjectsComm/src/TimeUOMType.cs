namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Unit of a stored time span such as the incident reaction time: 1 hours, 2 days.
	/// </summary>
	public enum TimeUOMType
	{
		Hours = 1,
		Days = 2
	}
}
