namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// A risk assessment as handed between modules when one is raised or edited.
	/// </summary>
	public interface IRiskAssessmentCommon
	{
	}
}
