using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Interface that defines the details of an active directory user
    /// </summary>
    public interface IActiveDirectoryUserInfo
    {
        /// <summary>
        /// Returns the account name for the directory user.
        /// </summary>
        string AccountName { get; }
        /// <summary>
        /// Returns the common name for the directory user.
        /// </summary>
        string CommonName { get; }
        /// <summary>
        /// Returns the ID for the directory user.
        /// </summary>
        Guid ObjectID { get; }
        /// <summary>
        /// Returns a collection of strings representing this directory user's direct group memberships
        /// </summary>
        ICollection<string> Groups { get; }
        /// <summary>
        /// Returns a string form of this directory entry, used to represent the record in the Bacchus user table.
        /// </summary>
        /// <returns></returns>
        string ToString();
    }
}
