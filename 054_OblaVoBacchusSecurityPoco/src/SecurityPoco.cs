using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides a base for all security POCOs. All POCOs have an integer ID.
    /// </summary>
    /// <remarks>
    /// All POCOs have an integer ID value, which is a unique key within the 
    /// SecurityPoco's object type (i.e. DynamicRoles never have the same ID
    /// as StaticRoles).
    /// </remarks>
    public class SecurityPoco
    {
        /// <summary>
        /// Gets or sets the POCO's ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID { get; set; }
    }
}
