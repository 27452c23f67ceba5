namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment
{
    /// <summary>
    /// Storage types that are supported for attachments
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Server is the only supported storage type.
        /// </summary>
        Server = 1,
        DatabaseAndFileSystem = 2,
    }
}
