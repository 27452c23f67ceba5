namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Indicates the status of the folder
    /// </summary>
    public enum FolderStatus
    {
        /// <summary>
        /// Private (available only to members)
        /// </summary>
        Private = 1,

        /// <summary>
        /// Published (available to all)
        /// </summary>
        Published = 2
    }
}
