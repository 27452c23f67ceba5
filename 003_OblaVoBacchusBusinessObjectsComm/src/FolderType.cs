namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Indicates the type of folder
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// Virtual (specified at design time)
        /// </summary>
        Virtual = 1,
        /// <summary>
        /// Search (specified at runtime)
        /// </summary>
        Search = 2,
        MyInformation = Virtual
    }
}
