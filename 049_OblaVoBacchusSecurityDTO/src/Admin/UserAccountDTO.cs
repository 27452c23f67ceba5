/*
 * Describes a user account: archive and user flags, a directory alias, a department, and the
 * account's static roles, direct permissions and deputies.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class UserAccountDTO : SecurityDTO
    {
        #region Properties
        public bool IsArchived { get; set; }
        public bool IsUser { get; set; }
        public string ActiveDirectoryAlias { get; set; }
        /// <summary>
        /// Stays 0, the int default, until a department ID is assigned.
        /// </summary>
        public int DepartmentID { get; set; }
        public List<UserStaticRoleDTO> StaticRoles { get;  set; }
        public List<PermissionDTO> Permissions { get; set; }
        public List<DeputyDTO> Deputies { get; set; }
        #endregion
        #region Constructors
        public UserAccountDTO()
        {
            // All three lists start empty, so a new account can be filled without null checks.
            StaticRoles = new List<UserStaticRoleDTO>();
            Permissions = new List<PermissionDTO>();
            Deputies = new List<DeputyDTO>();
        }
        #endregion
    }
}
