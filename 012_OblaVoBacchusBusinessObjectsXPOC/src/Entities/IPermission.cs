/*
 * Shape of a permission: a function ID, a role type, three optional target IDs and state text.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public interface IPermission
    {
        int ObjectFunctionID { get; set; }
        int RoleType { get; set; }
        int? AppliesToDynamicRoleID { get; set; }
        int? AppliesToPersonID { get; set; }
        int? AppliesToStaticRoleID { get; set; }
        string StateDef { get; set; }
    }
}
