using System;
using System.Linq;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Enum that defines whether a drop sessioned request is normal (user log out) or forced
    /// </summary>
    public enum DropSessionReason
    {
        /// <summary>
        /// The user is logging themselves out from the system
        /// </summary>
        NormalLogOut = 0,
        /// <summary>
        /// System has forced a log out (possible license expiration)
        /// </summary>
        SystemForced = 1,
        /// <summary>
        /// Forced by administrator
        /// </summary>
        ForcedByUser = 2,
        /// <summary>
        /// Forced by Signature failure count exceed
        /// </summary>
        SignatureFailureCountExceeded = 3,

        // Members that other parts use, numbered after the existing ones.
        Exception = 4,
        LoggedOutByAdmin = 5
    }
}
