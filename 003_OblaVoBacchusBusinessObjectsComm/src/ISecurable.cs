/*
 * Object-level security: the securable command IDs an object carries, a check for one command, and
 * a view flag.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISecurable
	{
		SecurableCommandID[] ExtendedSecurityInfo { get; set; }
		bool HasSecurableCommand(SecurableCommandID cmd);
		bool CanView { get; }
	}
}
