/*
 * Checks whether the current user's session has a given permission that does not depend on a
 * particular object instance.
 */
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class SecurityUtils
	{
		public static bool HasStaticPermission(SecurableCommandID permissionToCheck)
		{
			// The permission list is fetched from the security client on every call and scanned
			// until the first match.
			foreach (SecurableCommandID permission in SecurityClient.GetInstance().GetNonInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID()))
			{
				if (permission == permissionToCheck)
				{
					return true;
				}
			}

			return false;
		}
	}
}
