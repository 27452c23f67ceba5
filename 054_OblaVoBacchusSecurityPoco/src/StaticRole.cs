using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for the StaticRole type.
    /// </summary>
    public class StaticRole : SecurityPoco
    {
        /// <summary>
        /// All three collections start empty, so a new role can be enumerated safely. The setters
        /// accept any IEnumerable, including null.
        /// </summary>
        public StaticRole()
        {
            // Users and the user's StaticRoles both hold UserStaticRole links, and nothing here
            // keeps the two sides in step.
            this.Users = new List<UserStaticRole>();
            this.Permissions = new List<Permission>();
            this.ParentStaticRoles = new List<ParentStaticRole>();
        }

        /// <summary>
        /// Gets or sets the AD group which this StaticRole maps to.
        /// </summary>
        /// <value>The name of the ad group.</value>
        public String MapsToADGroup { get; set; }
        /// <summary>
        /// Gets or sets the Users UserAccounts which are members of this StaticRole.
        /// </summary>
        /// <value>The users.</value>
        public IEnumerable<UserStaticRole> Users { get; set; }
        /// <summary>
        /// Gets or sets the Permissions granted to this StaticRole.
        /// </summary>
        /// <value>The permissions.</value>
        public IEnumerable<Permission> Permissions { get; set; }
        /// <summary>
        /// Gets or sets the parent static roles.
        /// </summary>
        /// <value>The parent static roles.</value>
        public IEnumerable<ParentStaticRole> ParentStaticRoles { get; set; }
    }
}
