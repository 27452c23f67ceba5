using System;
using System.Collections.Generic;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for the DynamicRole type.
    /// </summary>
    public class DynamicRole : SecurityPoco
    {
        /// <summary>
        /// Starts with an empty Permissions list, so a new role can be enumerated without a null
        /// check until the property is replaced.
        /// </summary>
        public DynamicRole()
        {
            this.Permissions = new List<Permission>();
        }

        /// <summary>
        /// Gets or sets the SecurableObjectType for which this DynamicRole
        /// will be filtered.
        /// </summary>
        /// <value>The type of the securable object.</value>
        public SecurableObjectType SecurableObjectType { get; set; }
        /// <summary>
        /// Gets or sets the Condition string, which describes the qualifying
        /// Condition clauses which must be satisfied
        /// </summary>
        /// <value>The condition.</value>
        public String Condition { get; set; }
        /// <summary>
        /// Gets or sets the Permissions available as part of this DynamicRole.
        /// </summary>
        /// <value>The permissions.</value>
        public IEnumerable<Permission> Permissions { get; set; }
    }
}
