/*
 * Refers to one static role held by a user, by the inherited ID.
 */
namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class UserStaticRoleDTO : SecurityDTO
    {
        #region Constructors
        public UserStaticRoleDTO()
        {
        }
        #endregion
    }
}
