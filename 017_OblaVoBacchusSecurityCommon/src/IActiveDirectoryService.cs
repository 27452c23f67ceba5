using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Defines the actions that can be performed on and active dirwectory
    /// </summary>
    public interface IActiveDirectoryService
    {
        /// <summary>
        /// Gets the directory details of the specified account.
        /// </summary>
        /// <param name="accountName">Account name to look up.</param>
        /// <returns>The directory user details.</returns>
        IActiveDirectoryUserInfo GetADUserInfo(String accountName);
        /// <summary>
        /// Attempts to authenticate the specified username and password against the active directory.
        /// </summary>
        /// <param name="username">Username of the person to authenticate.</param>
        /// <param name="password">Password to authenticate with.</param>
        /// <returns>True, if the user was authenticated, or false otherwise.</returns>
        bool Authenticate(string username, string password);
    } 
}
