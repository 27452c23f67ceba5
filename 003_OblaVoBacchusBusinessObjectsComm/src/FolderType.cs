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
        MyInformation = Virtual,

        // The names the modules give their own (non-search) folders.
        Private = Virtual,
        Personal = Virtual,
        PersonalFolder = Virtual,
        User = Virtual,
        Static = Virtual,
        RelatedObject = Virtual,
        RelatedObjects = Virtual,
        ReadOnly = Virtual,
        Public = Virtual,
        Normal = Virtual,
        All = Virtual,
        Equipment = Virtual,
        DynamicFolder = Virtual,
        DynamicSharedFolder = Virtual,
        DocumentVirtualFolder = Virtual,
        Distribution = Virtual,
        Document = Virtual
    }
}
