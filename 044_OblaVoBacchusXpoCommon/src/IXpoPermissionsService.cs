/*
 * WCF contract that serves static permissions and per-object dynamic permissions, each wrapped in
 * OperationResult. It uses XML serialization and registers DynamicSecurityInfo as a known type.
 */
using System.ServiceModel;
using OblaVo.Bacchus.Security.Common;
using DevExpress.Xpo.DB;

namespace OblaVo.Bacchus.Xpo.Common
{
	[XmlSerializerFormat]
	[ServiceKnownType(typeof(DynamicSecurityInfo))]
	[ServiceContract]
	public interface IXpoPermissionsService
	{
		[OperationContract]
		OperationResult<SecurableCommandID[]> GetStaticPermissions();
		[OperationContract]
		OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds);
	}
}
