/*
 * A grid view carries an authorisation manager, which answers whether a command is allowed for an
 * object ID and exposes a security cache.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common.Security
{
    public interface IXpoGridViewAuthorisationSupport
    {
        IXpoAuthorisationManager XpoAuthorisationManager { get; set; }
    }

    public interface IXpoAuthorisationManager
    {
        bool IsAllowed(SecurableCommandID cmdID, int objID);
        ISecurityCache SecurityCache { get; }
    }
}
