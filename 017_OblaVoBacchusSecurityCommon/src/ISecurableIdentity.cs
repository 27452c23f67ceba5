namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Provides an inteface for getting the secure path of an object
    /// </summary>
    public interface ISecurableIdentity
    {
        /// <summary>
        /// Gets the user ID of the securable item if relevent.
        /// </summary>
        /// <returns></returns>
        int GetUserID();

        /// <summary>
        /// Gets the department path of the securable item, if relevent
        /// </summary>
        /// <returns></returns>
        string GetDepartmentPath();

        /// <summary>
        /// Gets the ID of the department path for the securable item if relevent.
        /// </summary>
        /// <returns></returns>
        int GetDepartmentID();
    }
}
