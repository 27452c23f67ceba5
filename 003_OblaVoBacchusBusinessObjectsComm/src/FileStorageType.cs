namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Indicates the type of file storage intended for a folder
    /// </summary>
    public enum FileStorageType
    {
        /// <summary>
        /// Linked (to a file in the file system)
        /// </summary>
        Linked = 1,

        /// <summary>
        /// Embedded managed by MDS
        /// </summary>
        SystemManagedEmbed = 2,

        /// <summary>
        /// Linked and managed by MDS
        /// </summary>
        SystemManagedLinked = 3,

        /// <summary>
        /// The name Attachment uses for the system-managed linked storage.
        /// </summary>
        Archived = SystemManagedLinked,
        FileStreaming = SystemManagedEmbed,
        ManagedFolder = SystemManagedLinked
    }
}
