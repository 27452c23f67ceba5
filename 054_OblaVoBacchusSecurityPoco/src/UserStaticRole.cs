namespace OblaVo.Bacchus.Security.Poco
{
    /// <summary>
    /// Provides data structure support for a UserAccount's StaticRole's.
    /// </summary>
    /// <remarks>
    /// The UserStaticRole type is used to provide additional parameters
    /// to a simple StaticRole object identifer (in relation to a given
    /// UserAccount).
    /// </remarks>
    public class UserStaticRole
    {
        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public UserAccount User { get; set; }
        /// <summary>
        /// Gets or sets the static role.
        /// </summary>
        /// <value>The static role.</value>
        public StaticRole StaticRole { get; set; }
    }
}
