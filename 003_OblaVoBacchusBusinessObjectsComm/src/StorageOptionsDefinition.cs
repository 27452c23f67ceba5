/*
 * How storage options were set: not set (0), by an administrator, or by the user.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum StorageOptionsDefinition
    {
        NotSet = 0,
        AdminSpecified = 1,
        UserSpecified = 2
	}
}
