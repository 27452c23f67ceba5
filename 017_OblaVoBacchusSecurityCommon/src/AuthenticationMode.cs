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
        UserIdentityToken,

        // Members that other parts use, numbered after the existing ones.
        ActiveDirectory = 6,
        Basic = 7,
        ClientSideSSO = 8,
        Codebase = 9,
        Custom = 10,
        Database = 11,
        DomainSync = 12,
        IdentityToken = 13,
        Ldap = 14,
        OktaSso = 15,
        SingleSignOn = 16,
        Sso = 17,
        UserOrWindowsUser = 18,
        Username = 19,
        Windows = 20,
        WindowsPrompted = 21,
    }
}
