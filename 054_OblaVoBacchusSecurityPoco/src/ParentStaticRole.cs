using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for a StaticRole's parent.
    /// </summary>
    /// <remarks>
    /// The ParentStaticRole type is used to provide additional parameters
    /// to a simple StaticRole object identifer.
    /// </remarks>
    public class ParentStaticRole
    {
        /// <summary>
        /// Gets or sets the StaticRole.
        /// </summary>
        /// <value>The StaticRole.</value>
        public StaticRole StaticRole { get; set; }
    }
}
