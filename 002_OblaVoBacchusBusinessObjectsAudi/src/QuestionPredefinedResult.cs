namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Holds the predined possible result types for an audit question
	/// </summary>
	public enum QuestionPredefinedResult
	{
		/// <summary>None. No predefined value, just comment (to answer) is enabled</summary>
		None = 0,

		/// <summary>Yes</summary>
		Yes = 1,

		/// <summary>No</summary>
		No = 2,

		/// <summary>Partial</summary>
		Partial = 3
	}
}
