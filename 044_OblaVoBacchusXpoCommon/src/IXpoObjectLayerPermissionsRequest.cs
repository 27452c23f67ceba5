/*
 * The same two permission queries as the client request contract, but each result comes wrapped in
 * OperationResult, matching the permissions service.
 */
using System.ServiceModel;
using DevExpress.Xpo.DB;

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoObjectLayerPermissionsRequest
	{
		OperationResult<SecurableCommandID[]> GetStaticPermissions();
		OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds);
	}
}
