/*
 * Store of dynamic permission arrays keyed by object ID, with lookup and a single-permission
 * check.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface ISecurityCache
	{
		void AddSecurity(int id, SecurableCommandID[] dynamicPermissions);
		SecurableCommandID[] GetSecurity(int id);
		bool HasPermission(int id, SecurableCommandID secCommand);
	}
}
