/*
 * Maps an integer id to the array of command ids granted for it, and AddSecurity replaces any
 * earlier array for that id. For an unknown id, GetSecurity returns null and HasPermission returns
 * false.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System.Collections.Generic;
	using System.Linq;

	using OblaVo.Bacchus.Xpo.Common;
	using OblaVo.Bacchus.Security.Common;

	public class SecurityCache : ISecurityCache
	{
		private readonly Dictionary<int, SecurableCommandID[]> _securityCache = new Dictionary<int, SecurableCommandID[]>();

		public void AddSecurity(int id, SecurableCommandID[] dynamicPermissions)
		{
			if (_securityCache.ContainsKey(id))
			{
				_securityCache[id] = dynamicPermissions;
			}
			else
			{
				_securityCache.Add(id, dynamicPermissions);
			}
		}

		public SecurableCommandID[] GetSecurity(int id)
		{
			return _securityCache.ContainsKey(id) ? _securityCache[id] : null;
		}

		public bool HasPermission(int id, SecurableCommandID secCommand)
		{
			// Example: if id 5 is stored with [A, B], the check is true for B and false for C.
			return _securityCache.ContainsKey(id) && _securityCache[id].Any(s => s == secCommand);
		}
	}
}
