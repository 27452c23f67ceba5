/*
 * Records an invalidation of a permission set, optionally scoped by a person id or a record id.
 */
namespace OblaVo.Bacchus.Security.Configuration
{
    public interface ISecurityInvalidationRepository
    {
        void AddSecurityInvalidation(PermissionSet permissionSet,
            PermissionInvalidationType invalidationType, int? invalidatePersonId, int? invlaidatedRecordId);
    }
}
