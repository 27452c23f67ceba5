using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for the UserAccount type.
    /// </summary>
    public class UserAccount : SecurityPoco
    {
        /// <summary>
        /// Both collections start empty, but the setters can replace them with any IEnumerable,
        /// including null.
        /// </summary>
        public UserAccount()
        {
            // These are the same UserStaticRole link type that StaticRole.Users holds. Each side
            // must be populated separately.
            this.StaticRoles = new List<UserStaticRole>();
            // Permissions granted directly to the account, kept apart from those reached through
            // static roles.
            this.Permissions = new List<Permission>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this UserAccount is actually a user.
        /// </summary>
        /// <value><c>true</c> if this is user; otherwise, <c>false</c>.</value>
        public Boolean IsUser { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this UserAccount is deleted.
        /// </summary>
        /// <value><c>true</c> if this is deleted; otherwise, <c>false</c>.</value>
        public Boolean IsDeleted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this user account is locked out.
        /// </summary>
        /// <value><c>true</c> if this user account is locked out; otherwise, <c>false</c>.</value>
        public Boolean IsLockedOut { get; set; }

        /// <summary>
        /// Gets or sets the department ID for this UserAccount.
        /// </summary>
        /// <value>The user's department ID.</value>
        public Int32 DepartmentID { get; set; }
        /// <summary>
        /// Gets or sets the active directory alias.
        /// </summary>
        /// <value>The user's active directory alias.</value>
        public String ActiveDirectoryAlias { get; set; }
        /// <summary>
        /// Gets or sets the collection of StaticRoles for which this UserAccout
        /// is a member.
        /// </summary>
        /// <value>The static roles.</value>
        public IEnumerable<UserStaticRole> StaticRoles { get; set; }
        /// <summary>
        /// Gets or sets the collection of Permissions for which this user is granted.
        /// </summary>
        /// <value>The collection of Permissions.</value>
        public IEnumerable<Permission> Permissions { get; set; }
    }
}
