using System;
using System.Linq;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Enum that defines the supported modes of authentication
    /// </summary>
    public enum AuthenticationMode
    {
        /// <summary>
        /// No authentication mode has been selected.
        /// </summary>
        None,
        /// <summary>
        /// Authenticate using LorbeLia managed username and password
        /// </summary>
        LorbeLiaUserAndPassword,

        /// <summary>
        /// Authenticate using single sign on from windows domain username
        /// </summary>
        WindowsUser,

        /// <summary>
        /// Authenticate using Windows domain user and password
        /// </summary>
        WindowsUserAndPassword,

        /// <summary>
        /// Authenticate using external single sign on facilities
        /// </summary>
        ExternalSSO,

        /// <summary>
        /// Authenticate using user identity token that needs no password
        /// </summary>
        UserIdentityToken
    }
}
