/*
 * Describes one permission: the securable command it covers and a condition kept as a plain
 * string.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.DTO.Admin
{
    public class PermissionDTO : SecurityDTO
    {
        #region Properties
        public string Condition { get; set; }
        public SecurableCommandID CommandID { get; set; }
        #endregion
        #region Constructors
        public PermissionDTO()
        {
        }
        #endregion
    }
}
