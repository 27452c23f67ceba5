/*
 * Describes a dynamic role tied to one securable object type, together with the permissions that
 * role grants.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class DynamicRoleDTO : SecurityDTO
    {
        #region Properties
        public SecurableObjectType ObjectType { get; set; }
        public List<PermissionDTO> Permissions { get; set; }
        #endregion
        #region Constructors
        public DynamicRoleDTO()
        {
            // Starts empty so callers can add permissions straight after construction.
            Permissions = new List<PermissionDTO>();
        }
        #endregion
    }
}
