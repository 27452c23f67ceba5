namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// A list that works out the value of a calculated column for a client: the client calls
	/// BeginCalc once, Calculate for each cell with the row's data, then EndCalc.
	/// </summary>
	public interface ICalculateColumnData
	{
		bool BeginCalc(object client);

		object Calculate(object client, params object[] data);

		void EndCalc(object client);
	}
}
