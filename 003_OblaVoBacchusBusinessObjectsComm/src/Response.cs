/*
 * Decision state: none yet (0), accepted (1) or rejected (2).
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum Response
	{
		NoDecision = 0,
		Accepted = 1,
		Rejected = 2
	}
}
