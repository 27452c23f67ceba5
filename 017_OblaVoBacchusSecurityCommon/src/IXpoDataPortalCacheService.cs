namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Interface that defines the operations provided by the data portal cache service
    /// </summary>
    public interface IXpoDataPortalCacheService
    {
        /// <summary>
        /// Loads the security details for the specified user
        /// </summary>
        /// <param name="connectionInfo">The database connection</param>
        /// <param name="userId">The user id</param>
        void LoadUserSecurity(ServicedConnectionInfo connectionInfo, int userId);

        /// <summary>
        /// Refreshes security details for the specified user
        /// </summary>
        /// <param name="connectionInfo">The database connection</param>
        /// <param name="userId">The user id</param>
        void RefreshUserSecurity(ServicedConnectionInfo connectionInfo, int userId);

        /// <summary>
        /// Removes the user security
        /// </summary>
        /// <param name="connectionInfo">The database connection</param>
        /// <param name="userId">The user id</param>
        void RemoveUserSecurity(ServicedConnectionInfo connectionInfo, int userId);

        /// <summary>
        /// Removes all security entries
        /// </summary>
        void ClearSecurity(ServicedConnectionInfo connectionInfo);

        /// <summary>
        /// Adds a new dynamic field to cache
        /// </summary>
        /// <param name="connectionInfo">Database connection</param>
        /// <param name="id">Field Id</param>
        void AddDynamicField(ServicedConnectionInfo connectionInfo, int id);

        /// <summary>
        /// Cleans up the cache service for garbage collection
        /// </summary>
        void CleanUp();
    }
}
