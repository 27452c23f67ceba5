/*
 * Describes a static role: the directory group name it maps to, plus its user accounts,
 * permissions and parent static roles.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class StaticRoleDTO : SecurityDTO
    {
        #region Properties
        public string MapsToADGroup { get; set; }
        public List<StaticRoleUserDTO> UserAccounts { get; set; }
        public List<PermissionDTO> Permissions { get; set; }
        public List<ParentStaticRoleDTO> ParentStaticRoles { get; set; }

        #endregion
        #region Constructors
        public StaticRoleDTO()
        {
            // All three lists are created empty here, so a new role can be filled without null
            // checks.
            UserAccounts = new List<StaticRoleUserDTO>();
            Permissions = new List<PermissionDTO>();
            ParentStaticRoles = new List<ParentStaticRoleDTO>();
        }
        #endregion
    }
}
