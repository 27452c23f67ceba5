namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Indicates the duration unit
	/// </summary>
	public enum DurationUnit
	{
		/// <summary>
		/// The values start at one, so zero is not a valid unit.
		/// </summary>
		Hours = 1,
		Days = 2,
		Months = 3,
		Years = 4
	}
}
