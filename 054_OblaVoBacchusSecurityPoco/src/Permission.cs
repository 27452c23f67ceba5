using System;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for the Permission type.
    /// </summary>
    public class Permission : SecurityPoco
    {
        /// <summary>
        /// Gets or sets the CommandID for which this Permission
        /// grants access.
        /// </summary>
        /// <value>The command ID.</value>
        public SecurableCommandID CommandID { get; set; }
        /// <summary>
        /// Gets or sets the Condition string, which describes 
        /// the qualifying Condition clauses which must be satisfied.
        /// </summary>
        /// <value>The condition.</value>
        public String Condition { get; set; }
    }
}
