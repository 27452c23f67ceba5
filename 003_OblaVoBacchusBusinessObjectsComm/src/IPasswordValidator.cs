/*
 * Decides whether the password of the given identity is valid.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IPasswordValidator
	{
		bool PasswordValid( IBacchusIdentity identity );
	}
}
