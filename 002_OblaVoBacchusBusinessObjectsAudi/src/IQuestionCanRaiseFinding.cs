namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Holds methods every question that it can raise a finding must hold
	/// </summary>
	public interface IQuestionCanRaiseFinding
	{
        /// <summary>
        /// Test if the question raised a finding
        /// </summary>
        /// <param name="checkChildren">If check the children</param>
        /// <returns></returns>
		bool HasRaisedFinding(bool checkChildren);
	}
}
