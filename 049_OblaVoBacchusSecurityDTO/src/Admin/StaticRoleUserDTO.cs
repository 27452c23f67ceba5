/*
 * Refers to a user of a static role by the inherited ID.
 */
namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class StaticRoleUserDTO : SecurityDTO
    {
        #region Constructors
        public StaticRoleUserDTO()
        {
        }
        #endregion
    }
}
