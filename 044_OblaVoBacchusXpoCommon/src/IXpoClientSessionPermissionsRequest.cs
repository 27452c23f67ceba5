/*
 * Client-facing permission queries that return plain arrays: static permissions, and dynamic
 * permissions for a securable type and a list of object IDs.
 */
using System.ServiceModel;

using OblaVo.Bacchus.Security.Common;
using DevExpress.Xpo.DB;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoClientSessionPermissionsRequest
	{
		SecurableCommandID[] GetStaticPermissions();
		DynamicSecurityInfo[] GetObjectPermissions(SecurableObjectType securableType, int[] objectIds);
	}
}
