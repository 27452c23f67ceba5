/*
 * Contract pairing an integer object ID with its array of dynamic permission command IDs.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IDynamicSecurityInfo
	{
		int ID { get; set; }
		SecurableCommandID[] DynamicPermissions { get; set; }
	}
}
