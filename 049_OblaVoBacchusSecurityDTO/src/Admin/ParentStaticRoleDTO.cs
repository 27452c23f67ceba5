/*
 * Refers to a parent static role by the inherited ID alone.
 */
namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class ParentStaticRoleDTO:SecurityDTO
    {
        #region Constructors
        public ParentStaticRoleDTO()
        {
        }
        #endregion
    }
}
